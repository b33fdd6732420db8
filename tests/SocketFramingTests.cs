/*
 * TpSocket is exercised against a real loopback TcpListener, with the test acting as the game
 * server. Frame builds wire bytes both for what the server writes and for what the socket is
 * expected to send. Next polls the socket's receive queue until a packet arrives or five seconds
 * pass. ReadFull blocks until an exact byte count has been read from the server side. Each test
 * calls InitCallBack and then InitConnect before AcceptTcpClient, because AcceptTcpClient blocks
 * until the socket has connected to the listener's port.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TpNetSpace;
using Xunit;

namespace Tests
{
    // The game socket's framing: a 4-byte big-endian length of what follows, a 2-byte big-endian
    // protocol id, then the body.
    public class SocketFramingTests
    {
        /// <summary>
        /// Builds one frame. For example, body "ab" with protoId 22 gives 2 data bytes and a length
        /// of 4, so the frame is 8 bytes: 00 00 00 04 00 16 61 62. The length counts the two id
        /// bytes and the body, but not its own four bytes.
        /// </summary>
        internal static byte[] Frame(short protoId, string body)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            int length = data.Length + 2;
            byte[] frame = new byte[length + 4];
            // Each shift moves the next byte into the low eight bits and the cast keeps only
            // those, so the length goes out most significant byte first.
            frame[0] = (byte)(length >> 24);
            frame[1] = (byte)(length >> 16);
            frame[2] = (byte)(length >> 8);
            frame[3] = (byte)length;
            // The id is also written high byte first; a negative short keeps its sign bits in byte
            // 4.
            frame[4] = (byte)(protoId >> 8);
            frame[5] = (byte)protoId;
            data.CopyTo(frame, 6);
            return frame;
        }

        /// <summary>
        /// Checks the queue every 10 ms and returns the first packet it finds. On timeout it
        /// returns null, so the caller's next field access throws instead of the test hanging.
        /// </summary>
        static XYNetPacket Next(TpSocket socket)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 5000)
            {
                XYNetPacket packet = socket.GetMsgQueueRecv().GetPacket();
                if (packet != null)
                {
                    return packet;
                }
                Thread.Sleep(10);
            }
            return null;
        }

        /// <summary>
        /// One Read may return fewer bytes than asked for, so the loop continues until the buffer
        /// is full. A return of 0 means the peer closed the stream, and the assert turns that into
        /// a failure. ReadTimeout makes a silent socket throw after five seconds instead of
        /// blocking forever.
        /// </summary>
        static void ReadFull(NetworkStream stream, byte[] buffer)
        {
            stream.ReadTimeout = 5000;
            for (int offset = 0; offset < buffer.Length;)
            {
                int n = stream.Read(buffer, offset, buffer.Length - offset);
                Assert.True(n > 0);
                offset += n;
            }
        }

        [Fact]
        public void SplitAndJoinedPacketsComeOutWhole()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TpSocket socket = new TpSocket();
            socket.InitCallBack(null, null, null, null);
            socket.InitConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                NetworkStream stream = server.GetStream();
                string json = "{\"bid\":\"00\",\"sid\":\"10020\",\"json\":{}}";
                byte[] split = Frame(10000, json);
                // Only three bytes go first, less than the four-byte length prefix. The reader
                // therefore has to keep a partial header until the rest arrives.
                stream.Write(split, 0, 3);
                stream.Flush();
                // The flush and the pause make it likely that the three bytes arrive as their own
                // read before the remainder.
                Thread.Sleep(100);
                stream.Write(split, 3, split.Length - 3);
                // Two frames sent in one write must be split apart using their lengths. The second
                // frame has an empty body, so its length is 2 and it is only six bytes long.
                byte[] first = Frame(22, "ab");
                byte[] second = Frame(11, string.Empty);
                byte[] joined = new byte[first.Length + second.Length];
                first.CopyTo(joined, 0);
                second.CopyTo(joined, first.Length);
                stream.Write(joined, 0, joined.Length);

                XYNetPacket p1 = Next(socket);
                XYNetPacket p2 = Next(socket);
                XYNetPacket p3 = Next(socket);
                // The packets must come out whole and in the order they were written, with the
                // split frame first.
                Assert.Equal(10000, p1.protoId);
                Assert.Equal(json, Encoding.UTF8.GetString(p1.proto));
                Assert.Equal(22, p2.protoId);
                Assert.Equal("ab", Encoding.UTF8.GetString(p2.proto));
                Assert.Equal(11, p3.protoId);
                Assert.Empty(p3.proto);
                // Neither partial nor joined input should drop the connection.
                Assert.True(socket.GetConnected());
            }
            socket.Closed("test");
            listener.Stop();
        }

        [Fact]
        public void UpdateSendsTheRegistrationThenThePhpRequests()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TpSocket socket = new TpSocket();
            socket.InitCallBack(null, null, null, null);
            socket.InitConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // The registration string is expected on the wire before anything sent through
            // SendToPhp.
            socket.InitPhp("3_10025");
            using (TcpClient server = listener.AcceptTcpClient())
            {
                // Update is called only once, so the test first waits, for up to five seconds,
                // until the socket reports a connection. If it never connects, ReadFull later
                // times out.
                Stopwatch watch = Stopwatch.StartNew();
                while (!socket.GetConnected() && watch.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(10);
                }
                socket.SendToPhp("link{\"sid\":\"10020\"}");
                socket.Update();

                // Update is expected to send the registration as proto 10001, followed by the
                // queued request as proto 10000. Both are compared byte for byte against frames
                // built the same way.
                byte[] expected1 = Frame(10001, "3_10025");
                byte[] expected2 = Frame(10000, "link{\"sid\":\"10020\"}");
                byte[] got = new byte[expected1.Length + expected2.Length];
                ReadFull(server.GetStream(), got);
                Assert.Equal(expected1, got[..expected1.Length]);
                Assert.Equal(expected2, got[expected1.Length..]);
            }
            socket.Closed("test");
            listener.Stop();
        }
    }
}
