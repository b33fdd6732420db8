/*
 * Copies one received byte range into an exactly sized TpNetByteArray, whose cursor ends at size,
 * and tags it with its socket.
 */
using System.Net.Sockets;

namespace ZalveFen
{
    public class TpNetMessage
    {
        public Socket socket;

        public TpNetByteArray byteArray;

        public TpNetMessage(Socket s, byte[] data, int offset, int size)
        {
            this.socket = s;
            this.byteArray = new TpNetByteArray(size);
            this.byteArray.PushData(data, offset, size);
        }
    }
}
