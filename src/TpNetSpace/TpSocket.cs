/*
 * A client for one framed TCP connection. InitCallBack and then InitConnect start a background
 * thread that connects and reads frames into the receive queue until the link ends, while the main
 * thread calls Update each frame to write the register packet and then the queued sends. The two
 * threads share volatile flags, and mLock guards the moves between connected, killed and left-off,
 * so the connect result and a lost connection are each reported at most once. Closed ends
 * everything from the caller's side; a drop seen by either thread goes through LeaveOff.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using ZalveFen;

namespace TpNetSpace
{
    /*
    综合系统: 游戏长连接
    Framing, the same both ways; integers are big-endian:
      4 bytes   N, the length of what follows (2 + body length); 2 <= N <= 16 MiB
      2 bytes   protocol id (signed 16 bit, MsgData.ProtoId)
      N-2 bytes body
    Protocol ids:
      10000  "php" JSON. Client to server: the UTF-8 bytes of the string given to SendToPhp (the
             server's PhpLink followed by the request JSON, URI-escaped as a whole). Server to
             client: UTF-8 JSON {"bid":"..","sid":"<SERVERMESSAGE number>","json":{..}}, handed to
             TpProtoDelegate (bid "10" is a forced logout, otherwise dispatched by sid).
      10001  register. Client to server, once, from the first Update after the connection is up
             and before any other packet: the UTF-8 bytes of the id given to InitPhp
             ("serverIndex_accountId"). No reply is expected.
      other  protobuf messages from the server, decoded by the handler registered for the id.
    The receive thread frames packets into the receive queue; the dispatcher reads them on the
    main thread. Sends are queued and written by Update on the main thread.
    */
    public class TpSocket
    {
        private const Int16 PROTO_PHP = 10000;
        private const Int16 PROTO_REGISTER = 10001;
        /// <summary>
        /// 16 × 1024 × 1024 = 16,777,216; a header above this, or below 2, ends the connection
        /// instead of allocating.
        /// </summary>
        private const int MaxFrameLength = 16 * 1024 * 1024;
        /// <summary>
        /// The connect waits at most 10 s; a write that blocks for 10 s throws and counts as a lost
        /// connection.
        /// </summary>
        private const int ConnectTimeoutMs = 10000;
        private const int SendTimeoutMs = 10000;

        /// <summary>
        /// False while the app is in the background; packets TpNetMessageFilter marks as not needed
        /// then are dropped on arrival.
        /// </summary>
        public volatile bool isfocus = true;

        private Socket mSocket = null;
        private Thread mThread = null;
        private TpNetMessageQueue mMsgQueueRecv = new TpNetMessageQueue();
        private TpNetMessageQueue mMsgQueueSend = new TpNetMessageQueue();
        /// <summary>
        /// Held while mKillThread, mConnected and mLeaveOff change together, so Closed racing a
        /// connect or a drop cannot leave the socket both connected and killed.
        /// </summary>
        private object mLock = new object();

        private Action<bool> mConnectBack;
        private Action<bool> mPhpDoneBack;
        private Action<bool> mPluginDoneBack;
        private Action<bool> mLeaveOffBack;

        private string mIp;
        private int mPort;
        private string mPhpId = null;
        /// <summary>
        /// Set before the register write, so the register packet is attempted only once per
        /// TpSocket, even if that write fails.
        /// </summary>
        private bool mPhpSent = false;

        private volatile bool mConnected = false;
        /// <summary>
        /// Never cleared once set, so after Closed or a failed connect this object cannot connect
        /// again.
        /// </summary>
        private volatile bool mKillThread = false;
        private volatile bool mLeaveOff = false;

        /// <summary>
        /// connectBack gets the connect result; phpDoneBack and pluginDoneBack are told of each php
        /// (10000) or other packet received; leaveOffBack of a lost connection. All are called on the
        /// socket's thread; any may be null.
        /// </summary>
        public void InitCallBack(Action<bool> connectBack, Action<bool> phpDoneBack, Action<bool> pluginDoneBack, Action<bool> leaveOffBack)
        {
            mConnectBack = connectBack;
            mPhpDoneBack = phpDoneBack;
            mPluginDoneBack = pluginDoneBack;
            mLeaveOffBack = leaveOffBack;
        }

        /// <summary>
        /// Connects in the background; the result comes to the connect callback.
        /// </summary>
        public void InitConnect(string ip, int port)
        {
            mIp = ip;
            mPort = port;
            mSocket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            mThread = new Thread(Run);
            mThread.IsBackground = true;
            mThread.Name = "TpSocket";
            mThread.Start();
        }

        /// <summary>
        /// The id this connection registers with, sent by Update once connected.
        /// </summary>
        public void InitPhp(string phpId)
        {
            mPhpId = phpId;
        }

        /// <summary>
        /// Queues a php request; Update writes it.
        /// </summary>
        public void SendToPhp(string content)
        {
            byte[] frame = MakeFrame(PROTO_PHP, Encoding.UTF8.GetBytes(content));
            // The frame is built on the caller's thread. The message records mSocket so that
            // Closed can drop it by socket.
            mMsgQueueSend.PostMsg(new TpNetMessage(mSocket, frame, 0, frame.Length));
        }

        public bool GetConnected()
        {
            return mConnected;
        }

        public TpNetMessageQueue GetMsgQueueRecv()
        {
            return mMsgQueueRecv;
        }

        public bool GetKillThread()
        {
            return mKillThread;
        }

        /// <summary>
        /// True once the connection was lost (not closed by Closed) and every packet received
        /// before the loss has been taken from the queue.
        /// </summary>
        public bool GetLeaveOffFlag()
        {
            return mLeaveOff && mMsgQueueRecv.PacketCount() == 0;
        }

        public void ClearLeaveOffFlag()
        {
            mLeaveOff = false;
        }

        /// <summary>
        /// Main thread, every frame: registers first, then writes the queued sends. A failed write
        /// counts as a lost connection.
        /// </summary>
        public void Update()
        {
            // Nothing is written before the connection is up, so earlier sends wait in the queue;
            // Closed discards them.
            if (!mConnected || mKillThread)
            {
                return;
            }
            // Register must go first. If InitPhp is called only after the connection is up, queued
            // php packets are written ahead of it. If the register write fails, SendData has
            // already run LeaveOff.
            if (!mPhpSent && mPhpId != null)
            {
                mPhpSent = true;
                byte[] frame = MakeFrame(PROTO_REGISTER, Encoding.UTF8.GetBytes(mPhpId));
                if (!SendData(frame, frame.Length))
                {
                    return;
                }
            }
            TpNetMessage msg;
            // Re-checking mConnected stops the loop once a failed write has switched the socket to
            // left-off.
            while (mConnected && (msg = mMsgQueueSend.GetMsg()) != null)
            {
                if (!SendData(msg.byteArray.GetBuffer(), msg.byteArray.GetSize()))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Stops the thread and closes the connection for good; queued sends and packets not yet
        /// taken are dropped, and no leave-off is reported.
        /// </summary>
        public void Closed(string reason)
        {
            Debug.Log("TpSocket:Closed=" + reason);
            Socket socket;
            // With both flags set under mLock, a Run still connecting returns without reporting,
            // and LeaveOff does nothing.
            lock (mLock)
            {
                mKillThread = true;
                mConnected = false;
                socket = mSocket;
            }
            if (socket != null)
            {
                mMsgQueueSend.ClearMsgBySocket(socket);
                // Closing the socket makes a blocked Receive on the other thread throw, which ends
                // the receive loop.
                CloseSocket(socket);
            }
            // Empties the receive queue so the dispatcher sees none of the packets that arrived
            // before Closed.
            while (mMsgQueueRecv.GetPacket() != null)
            {
            }
        }

        private void Run()
        {
            Socket socket = mSocket;
            try
            {
                // BeginConnect with a wait handle adds the 10 s limit. On timeout, a TimedOut
                // SocketException takes the same failure path as a refused connect.
                IAsyncResult ar = socket.BeginConnect(mIp, mPort, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(ConnectTimeoutMs))
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
                socket.EndConnect(ar);
                socket.NoDelay = true;
                socket.SendTimeout = SendTimeoutMs;
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("TpSocket:Connect {0}:{1} failed={2}", mIp, mPort, e.Message));
                CloseSocket(socket);
                // A failure after Closed is not reported; in both cases mKillThread ends up true.
                bool report = !mKillThread;
                mKillThread = true;
                if (report && mConnectBack != null)
                {
                    mConnectBack(false);
                }
                return;
            }
            lock (mLock)
            {
                if (mKillThread)
                {
                    return;
                }
                mConnected = true;
            }
            if (mConnectBack != null)
            {
                mConnectBack(true);
            }
            // Receive returns on a peer close, a failed read, a bad length or a kill. LeaveOff
            // then reports the loss unless Closed caused it.
            Receive(socket);
            LeaveOff();
        }

        private void Receive(Socket socket)
        {
            byte[] head = new byte[4];
            while (!mKillThread)
            {
                if (!ReceiveAll(socket, head, head.Length))
                {
                    return;
                }
                // Example: bytes 00 00 00 0A give N = 10, that is, a 2-byte id and an 8-byte body.
                int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                if (length < 2 || length > MaxFrameLength)
                {
                    Debug.LogWarning("TpSocket:bad frame length=" + length);
                    return;
                }
                byte[] frame = new byte[length];
                if (!ReceiveAll(socket, frame, length))
                {
                    return;
                }
                // Example: bytes 27 10 give 0x2710 = 10000, PROTO_PHP. The Int16 cast makes ids of
                // 0x8000 and above negative.
                Int16 protoId = (Int16)((frame[0] << 8) | frame[1]);
                byte[] body = new byte[length - 2];
                Buffer.BlockCopy(frame, 2, body, 0, body.Length);
                XYNetPacket packet = new XYNetPacket(protoId, body);
                // A packet dropped in the background is gone for good and triggers no callback.
                if (!isfocus && TpNetMessageFilter.BackgroundNoNeedPackege(packet))
                {
                    continue;
                }
                if (mKillThread)
                {
                    return;
                }
                mMsgQueueRecv.PostPacket(packet);
                // Runs on this thread after the packet is queued, so the dispatcher may already
                // have it.
                Action<bool> back = protoId == PROTO_PHP ? mPhpDoneBack : mPluginDoneBack;
                if (back != null)
                {
                    back(true);
                }
            }
        }

        /// <summary>
        /// Loops because Receive can return fewer bytes than asked. A return of 0 means the peer
        /// closed, and any exception, including one from a socket closed by Closed, is read as end
        /// of stream.
        /// </summary>
        private static bool ReceiveAll(Socket socket, byte[] buffer, int size)
        {
            int offset = 0;
            try
            {
                while (offset < size)
                {
                    int n = socket.Receive(buffer, offset, size - offset, SocketFlags.None);
                    if (n <= 0)
                    {
                        return false;
                    }
                    offset += n;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Send may write only part of the buffer, so the loop continues from the count already
        /// written. On failure, LeaveOff runs on the main thread, and so does the leave-off
        /// callback.
        /// </summary>
        private bool SendData(byte[] data, int size)
        {
            try
            {
                int sent = 0;
                while (sent < size)
                {
                    sent += mSocket.Send(data, sent, size - sent, SocketFlags.None);
                }
                return true;
            }
            catch (Exception e)
            {
                Debug.Log("TpSocket:Send failed=" + e.Message);
                LeaveOff();
                return false;
            }
        }

        /// <summary>
        /// The connection dropped without Closed: reported once through the leave-off flag.
        /// </summary>
        private void LeaveOff()
        {
            lock (mLock)
            {
                // Only the first drop while connected gets past this check; a second call from the
                // other thread, or any call after Closed, returns here.
                if (mKillThread || mLeaveOff || !mConnected)
                {
                    return;
                }
                mConnected = false;
                mLeaveOff = true;
            }
            Debug.Log("TpSocket:LeaveOff");
            CloseSocket(mSocket);
            if (mLeaveOffBack != null)
            {
                mLeaveOffBack(true);
            }
        }

        private static void CloseSocket(Socket socket)
        {
            try
            {
                // Shutdown can throw on a socket that never connected or is already shut; that is
                // ignored so Close still runs.
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
        }

        /// <summary>
        /// Example: a 5-byte body gives N = 7 and an 11-byte frame: 00 00 00 07, then the id's high
        /// and low bytes, then the body.
        /// </summary>
        private static byte[] MakeFrame(Int16 protoId, byte[] body)
        {
            int length = body.Length + 2;
            byte[] frame = new byte[length + 4];
            frame[0] = (byte)(length >> 24);
            frame[1] = (byte)(length >> 16);
            frame[2] = (byte)(length >> 8);
            frame[3] = (byte)length;
            frame[4] = (byte)(protoId >> 8);
            frame[5] = (byte)protoId;
            Buffer.BlockCopy(body, 0, frame, 6, body.Length);
            return frame;
        }
    }
}
