/*
 * Two FIFO queues, one of TpNetMessage and one of XYNetPacket, where every post, take and removal
 * runs under a single lock so one thread can post while another takes. The Get methods return null
 * when their queue is empty, which is how HandleMessage's drain loop ends. ClearMsgBySocket
 * discards the pending messages of one socket.
 */
using System.Collections.Generic;
using System.Net.Sockets;

namespace ZalveFen
{
    public class TpNetMessageQueue
    {
        LinkedList<TpNetMessage> mMessageList;
        LinkedList<XYNetPacket> mPacketList;

        object mLock;

        public TpNetMessageQueue()
        {
            this.mMessageList = new LinkedList<TpNetMessage>();
            this.mPacketList = new LinkedList<XYNetPacket>();
            this.mLock = new object();
        }

        public void PostPacket(XYNetPacket msg)
        {
            lock (this.mLock)
            {
                this.mPacketList.AddLast(msg);
            }
        }

        public XYNetPacket GetPacket()
        {
            XYNetPacket item = null;
            lock (this.mLock)
            {
                if (this.mPacketList.Count > 0)
                {
                    item = this.mPacketList.First.Value;
                    this.mPacketList.RemoveFirst();
                }
            }
            return item;
        }

        public void PostMsg(TpNetMessage msg)
        {
            lock (this.mLock)
            {
                this.mMessageList.AddLast(msg);
            }
        }

        public TpNetMessage GetMsg()
        {
            TpNetMessage item = null;
            lock (this.mLock)
            {
                if (this.mMessageList.Count > 0)
                {
                    item = this.mMessageList.First.Value;
                    this.mMessageList.RemoveFirst();
                }
            }
            return item;
        }

        /// <summary>
        /// Sockets are compared by reference. The next node is saved before Remove because a
        /// removed node's Next becomes null, which would end the walk early.
        /// </summary>
        public void ClearMsgBySocket(Socket s)
        {
            lock (this .mLock)
            {
                LinkedListNode<TpNetMessage> node = this.mMessageList.First;
                while (node != null)
                {
                    if (node.Value.socket == s)
                    {
                        LinkedListNode<TpNetMessage> tmpNode = node.Next;
                        this.mMessageList.Remove(node);
                        node = tmpNode;
                    }
                    else
                    {
                        node = node.Next;
                    }
                }
            }
        }

        public int Size()
        {
            return this.mMessageList.Count;
        }

        /// <summary>
        /// HandleMessage reads this to detect a backlog of more than 10 packets.
        /// </summary>
        public int PacketCount()
        {
            return this.mPacketList.Count;
        }
    }
}
