/*
 * Downloads one byte range of a URL with HttpWebRequest and reports the result through callbacks
 * that run on thread-pool threads. Request stores everything in a RequestState and starts the
 * response. RespCallback reads the Content-Range header and either asks again for the whole file
 * or begins reading. ReadCallBack pulls 4096-byte chunks until the stream ends. The completion
 * callback gets -1 as the size for a failed request, otherwise the byte count and the md5 given to
 * Request. The static requests list holds live states so ClearRequests can flag them to stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;


namespace ZalveFen {
	/// <summary>
	/// 文件下载器(断点续传下载)
	/// </summary>
    public class GTFileDownloader
    {
        public class RequestState
        {
            /// <summary>
            /// Only filled when no readCallback is set; otherwise chunks go straight to that
            /// callback.
            /// </summary>
            public List<byte> requestData;
            /// <summary>
            /// One buffer is reused by every read, so a readCallback must copy what it needs before
            /// returning, because the next BeginRead overwrites it.
            /// </summary>
            public byte[] bufferRead;
            public HttpWebRequest request;
            public HttpWebResponse response;
            public Stream streamResponse;
            public string url;
            public int rangeBegin;
            public int rangeEnd;
            public OnResponseRead readCallback;
            public OnDownloadComplete completeCallback;
            public string version;
            /// <summary>
            /// Checked only in ReadCallBack, after a chunk has been handled.
            /// </summary>
            public bool abort;
            /// <summary>
            /// Passed through untouched for the caller's callbacks.
            /// </summary>
            public object info;
            public string md5;

            public RequestState()
            {
                bufferRead = new byte[BUFFER_SIZE];
                requestData = new List<byte>();
                request = null;
                streamResponse = null;
                abort = false;
                md5 = string.Empty;
            }
        }

        /// <summary>
        /// A size of -1 means failure.
        /// </summary>
        public delegate void OnDownloadComplete(RequestState state, int size, string md5);
        public delegate void OnResponseRead(RequestState state, int size);

        const int BUFFER_SIZE = 4096;
        /// <summary>
        /// 120000 milliseconds, or two minutes, applied only to waiting for the response and not to
        /// reading its body.
        /// </summary>
        const int TIME_OUT = 120000;

        private static List<RequestState> requests = new List<RequestState>();
        public static void ClearRequests()
        {
            lock (requests)
            {
                // Requests still waiting for their response ignore the flag; a request that is
                // reading stops after its current chunk and reports -1.
                for (int i = 0, imax = requests.Count; i < imax; ++i)
                {
                    RequestState state = requests[i];
                    state.abort = true;
                    Debug.Log(string.Format("GTFileDownloader/ClearRequests/abort={0}", state.url));
                }

                requests.Clear();
            }
        }

        static void TimeoutCallback(object state, bool timedOut)
        {
            // timedOut is true only when the response has not arrived within TIME_OUT. Aborting
            // the request makes its pending EndGetResponse throw a WebException, so RespCallback
            // then reports -1.
            if (timedOut)
            {
                RequestState requestState = state as RequestState;
                if (requestState != null)
                {
                    Debug.LogWarning(string.Format("GTFileDownloader/TimeoutCallback/load file timeout={0}", requestState.url));
                    if (requestState.request != null)
                    {
                        requestState.request.Abort();
                    }
                    requests.Remove(requestState);
                }
            }
        }

        public static void Request(string url, int begin, int end, OnResponseRead readCallback, OnDownloadComplete completeCallback, string version, object info, string md5)
        {
            RequestState state = new RequestState();

            try
            {
                state.url = url;
                state.rangeBegin = begin;
                state.rangeEnd = end;
                state.readCallback = readCallback;
                state.completeCallback = completeCallback;
                state.version = version;
                state.info = info;
                state.md5 = md5;

                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                // AddRange sends an inclusive byte range: begin 0 and end 1023 ask for the first
                // 1024 bytes.
                request.AddRange(begin, end);

                state.request = request;

                // Start the asynchronous request.
                IAsyncResult result = request.BeginGetResponse(new AsyncCallback(RespCallback), state);
                // The wait fires once, either when the response arrives or when the timeout
                // elapses.
                ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, new WaitOrTimerCallback(TimeoutCallback), state, TIME_OUT, true);
            }
            catch (Exception exporc)
            {
                Debug.LogError(string.Format("GTFileDownloader/Request error/Source={0}/Message={1}/Url={2}", exporc.Source, exporc.Message, url));
                // A failure here reports -1 right away, and the state is never added to the list.
                if (state.completeCallback != null) { state.completeCallback(state, -1, string.Empty); }
                return;
            }

            requests.Add(state);
        }

        static void RespCallback(IAsyncResult asynchronousResult)
        {
            // State of request is asynchronous.
            RequestState myRequestState = (RequestState)asynchronousResult.AsyncState;
            bool requested = false;

            try
            {
                HttpWebRequest request = myRequestState.request;
                myRequestState.response = request.EndGetResponse(asynchronousResult) as HttpWebResponse;
                // Clearing the request lets TimeoutCallback skip the abort for a response that has
                // already arrived.
                myRequestState.request = null;

                string contentRange = myRequestState.response.Headers.Get("Content-Range");

                // Example: "bytes 0-1023/5000" gives beg 0, end 1023 and all 5000. A missing or
                // malformed header falls through to the end and is reported as a failure.
                if (!string.IsNullOrEmpty(contentRange) && contentRange.StartsWith("bytes"))
                {
                    int indexBeg = contentRange.IndexOf(' ');
                    int indexDash = contentRange.IndexOf('-');
                    int indexSlash = contentRange.IndexOf('/');

                    if (indexBeg >= 0 && indexDash >= 0 && indexSlash >= 0)
                    {
                        string bytesBeg = contentRange.Substring(indexBeg + 1, indexDash - indexBeg - 1);
                        string bytesEnd = contentRange.Substring(indexDash + 1, indexSlash - indexDash - 1);
                        string bytesAll = contentRange.Substring(indexSlash + 1);
                        int beg = Convert.ToInt32(bytesBeg);
                        int end = Convert.ToInt32(bytesEnd);
                        int all = Convert.ToInt32(bytesAll);

                        if (beg == 0 && end == 0)
                        {
                            //当beg = 0, end = all同时为0时，返回的数据不是File, 而是error string，需要重新请求
                            int len = all;
                            // requested stops the -1 report at the end, and the new request
                            // reports completion on its own state. Example: "bytes 0-0/5000" asks
                            // again for bytes 0 to 5000.
                            requested = true;
                            Request(myRequestState.url, 0, len, myRequestState.readCallback, myRequestState.completeCallback, myRequestState.version, myRequestState.info, myRequestState.md5);
                        }
                        else
                        {
                            Stream streamResponse = myRequestState.response.GetResponseStream();
                            myRequestState.streamResponse = streamResponse;

                            streamResponse.BeginRead(myRequestState.bufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), myRequestState);
                            // The response stays open here; ReadCallBack closes it once reading
                            // stops.
                            return;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null) { ex.Response.Close(); }
                if (myRequestState.response != null)
                {
                    myRequestState.response.Close();
                }
                RemoveRequest(myRequestState);
                Debug.LogError(string.Format("GTFileDownloader/RespCallback Exception raised={0}", ex.Message));
                if (myRequestState.completeCallback != null) { myRequestState.completeCallback(myRequestState, -1, string.Empty); }
                return;
            }

            // Reached for a missing or unparsed header and after a retry; the response is closed
            // and the state is dropped.
            if (myRequestState.response != null)
            {
                myRequestState.response.Close();
                RemoveRequest(myRequestState);
            }
            if (!requested && myRequestState.completeCallback != null) { myRequestState.completeCallback(myRequestState, -1, string.Empty); }
        }

        static void ReadCallBack(IAsyncResult asyncResult)
        {
            RequestState myRequestState = (RequestState)asyncResult.AsyncState;

            try
            {
                Stream streamResponse = myRequestState.streamResponse;
                int read = streamResponse.EndRead(asyncResult);

                if (read > 0)
                {
                    // The callback finds the read bytes at the front of bufferRead.
                    if (myRequestState.readCallback != null)
                    {
                        myRequestState.readCallback(myRequestState, read);
                    }
                    else
                    {
                        // A short chunk is copied to an array of exactly read bytes so unused
                        // buffer space is not appended; reading 1000 bytes adds 1000.
                        if (read < BUFFER_SIZE)
                        {
                            byte[] dataBytes = new byte[read];
                            System.Array.Copy(myRequestState.bufferRead, dataBytes, read);
                            myRequestState.requestData.AddRange(dataBytes);
                        }
                        else
                        {
                            myRequestState.requestData.AddRange(myRequestState.bufferRead);
                        }
                    }

                    if (myRequestState.abort)
                    {
                        // stop reading, close stream
                        streamResponse.Close();
                        RemoveRequest(myRequestState);

                        if (myRequestState.completeCallback != null) { myRequestState.completeCallback(myRequestState, -1, string.Empty); }
                        return;
                    }
                    else
                    {
                        streamResponse.BeginRead(myRequestState.bufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), myRequestState);
                        return;
                    }
                }
                else
                {
                    // read is zero at the end of the stream. With a readCallback, requestData
                    // stays empty, so the size reported is 0.
                    RemoveRequest(myRequestState);
                    streamResponse.Close();

                    if (myRequestState.completeCallback != null) { myRequestState.completeCallback(myRequestState, myRequestState.requestData.Count, myRequestState.md5); }
                }
            }
            catch (WebException ex)
            {
                Debug.LogError(string.Format("GTFileDownloader/RespCallback Exception raised={0}", ex.Message));
                if (myRequestState.response != null)
                {
                    myRequestState.response.Close();
                    RemoveRequest(myRequestState);
                }

                // A mid-read failure reports the bytes gathered so far and the md5, not -1.
                if (myRequestState.completeCallback != null) { myRequestState.completeCallback(myRequestState, myRequestState.requestData.Count, myRequestState.md5); }
                return;
            }

            // Reached after a normal end of stream; removing the state a second time does nothing.
            myRequestState.response.Close();
            RemoveRequest(myRequestState);
        }

        static void RemoveRequest(RequestState state)
        {
            // Takes the same lock as ClearRequests.
            lock (requests)
            {
                requests.Remove(state);
            }
        }
    }
}
