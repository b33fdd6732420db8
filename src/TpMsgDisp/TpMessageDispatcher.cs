/*
 * Owns the client's TpSocket connections and drives them from Unity callbacks. InitSocket creates
 * a socket, wires its callbacks and makes it the main one. Update advances every socket and turns
 * a recorded connect result into a notification, while FixedUpdate drains each socket's received
 * packets and routes them by protoId through the shared TpProtoDelegate table, dropping list-type
 * packets when a backlog builds. CloseAllSocket and application quit close every socket and empty
 * the list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using TpNetSpace;
/*
综合系统: 协议接收统一处理
*/
namespace TpMsgDisp
{

    public class MsgData
    {
        public MemoryStream stream;
        public Int16 ProtoId;
    }

    public class TpMessageDispatcher : MonoBehaviour
    {
        TpProtoDelegate mTpProtoDelegate = null;
        TpSocket mMainSocket = null;
        List<TpSocket> mListSocket = new List<TpSocket>();

        /// <summary>
        /// Connect result waiting to be reported: 0 none, 1 failed, 2 succeeded. OnConnectBack sets
        /// it, and Update posts the notification and resets it to 0, so each result is announced
        /// once.
        /// </summary>
        int mConnectSocketState = 0;

        public TpSocket GetMainSocket()
        {
            return mMainSocket;
        }

        void OnApplicationFocus(bool focus)
        {
            if (mListSocket != null && mListSocket.Count > 0)
            {
                for (int i = 0; i < mListSocket.Count; i++)
                {
                    TpSocket Socket = mListSocket[i];
                    if (Socket != null)
                    {
                        Socket.isfocus = focus;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the shared TpProtoDelegate on first use and installs the force-offline callback;
        /// a later call replaces the callback.
        /// </summary>
        void InitProtoDelegate(ForceOffDelegate forceOffDelegate)
        {
            if (mTpProtoDelegate == null)
            {
                mTpProtoDelegate = TpProtoDelegate.GetInstance();
            }

            if (mTpProtoDelegate != null)
            {
                mTpProtoDelegate.SetForceOffDelegate(forceOffDelegate);
            }
        }

        /// <summary>
        /// A port that does not parse leaves gatePort at 0. Each call adds a new socket and makes
        /// it the main one; sockets from earlier calls stay in the list and keep being updated and
        /// drained until CloseAllSocket.
        /// </summary>
        public void InitSocket(string ip, string port, string phpId, ForceOffDelegate forceOffDelegate)
        {
            mConnectSocketState = 0;

            InitProtoDelegate(forceOffDelegate);

            int gatePort = 0;
            int.TryParse(port, out gatePort);

            TpSocket socket = new TpSocket();
            if (socket != null)
            {
                socket.InitCallBack(OnConnectBack, OnPhpDoneBack, OnPluginDoneBack, null);
                socket.InitConnect(ip, gatePort);
                socket.InitPhp(phpId);
                mListSocket.Add(socket);
                mMainSocket = socket;
            }
        }

        /// <summary>
        /// Only records the outcome; the notification is posted later from Update.
        /// </summary>
        void OnConnectBack(bool result)
        {
            if (result)
            {
                mConnectSocketState = 2;
            }
            else
            {
                mConnectSocketState = 1;
            }

            Debug.Log("TpMessageDispatcher:OnConnectBack=" + result);
        }

        void OnPhpDoneBack(bool result)
        {

        }

        void OnPluginDoneBack(bool result)
        {

        }

        /// <summary>
        /// Posts ProcessLeaveOffLineBack with true whatever result is; HandleMessage calls it with
        /// true when a socket raises its leave-off flag.
        /// </summary>
        void OnLeaveOffBack(bool result)
        {
            Debug.Log(string.Format("OnLeaveOffBack={0}",result.ToString()));
            NotificationCenter.DefaultCenter().PostNotification(this, "ProcessLeaveOffLineBack", true);
        }

        public void CloseAllSocket()
        {
            if (mListSocket != null && mListSocket.Count > 0)
            {
                for (int i = 0; i < mListSocket.Count; i++)
                {
                    TpSocket Socket = mListSocket[i];
                    if (Socket != null)
                    {
                        Socket.Closed("CloseAllSocket");
                    }
                }

                // Clearing the list stops Update and HandleMessage from touching the closed
                // sockets; mMainSocket still refers to the last main socket.
                mListSocket.Clear();
            }
        }

        /// <summary>
        /// Drains the received-packet queue of each socket and hands each packet to the handler
        /// registered for its protoId; a packet with no handler is taken off the queue and dropped.
        /// </summary>
        void HandleMessage()
        {
            TpProtoDelegate tpProdeleg = TpProtoDelegate.GetInstance();

            if (mListSocket != null && mListSocket.Count > 0)
            {
                for (int i = 0; i < mListSocket.Count; i++)
                {
                    TpSocket Socket = mListSocket[i];
                    if (Socket != null)
                    {
                        // A leave-off flag is consumed once and reported, and that socket's queue
                        // is left for the next FixedUpdate.
                        if (Socket.GetLeaveOffFlag())
                        {
                            Socket.ClearLeaveOffFlag();
                            OnLeaveOffBack(true);
                            continue;
                        }

                        // While a socket reports its kill-thread flag, its queue is not drained.
                        if (Socket.GetKillThread() == false)
                        {
                            XYNetPacket item;
                            while ((item = Socket.GetMsgQueueRecv().GetPacket()) != null)
                            {
                                // The count is taken after the current packet was removed.
                                // Example: with 12 queued, the first packet leaves 11 behind, 11 >
                                // 10, so a list-type packet is skipped; once 10 or fewer remain,
                                // every packet is dispatched.
                                if (Socket.GetMsgQueueRecv().PacketCount() > 10)
                                {
                                    //处理消息过多问题
                                    if (TpNetMessageFilter.ListExceedsNoNeedPackege(item))
                                    {
                                        continue;
                                    }
                                }

                                try
                                {
                                    // protoId 10000 is registered by TpProtoDelegate itself and
                                    // reaches DealPhpDelegate as text; other ids reach whatever
                                    // RegisterPluginCb installed.
                                    using (MemoryStream stream = new MemoryStream(item.proto))
                                    {
                                        if (tpProdeleg.m_dicPluginDelegateCommon.ContainsKey(item.protoId))
                                        {
                                                tpProdeleg.m_dicPluginDelegateCommon[item.protoId].DeSerializable(stream);
                                        }   
                                    }
                                }
                                catch (Exception e)
                                {
                                    // The exception is logged and the loop moves on to the next
                                    // packet, so one bad packet does not stall the queue.
                                    Debug.Log(string.Format("HandleMessage/Message={0}/Source={1}/Exception={2}", e.Message, e.Source, e.InnerException));
                                }
                            }
                        }
                    }

                }
            }
        }

        void FixedUpdate()
        {
            // Packets are dispatched on the fixed timestep, so the drain rate follows the physics
            // step rather than the frame rate.
            HandleMessage();
        }

        void Update()
        {
            if (mConnectSocketState == 1)
            {
                mConnectSocketState = 0;
                NotificationCenter.DefaultCenter().PostNotification(this, "ProcessConnectServerBack", false);
            }
            else if (mConnectSocketState == 2)
            {
                mConnectSocketState = 0;
                NotificationCenter.DefaultCenter().PostNotification(this, "ProcessConnectServerBack", true);
            }

            if (mListSocket != null && mListSocket.Count > 0)
            {
                for (int i = 0; i < mListSocket.Count; i++)
                {
                    TpSocket Socket = mListSocket[i];
                    if (Socket != null)
                    {
                        Socket.Update();
                    }
                }
            }
        }

        void OnApplicationQuit()
        {
            if (mListSocket != null && mListSocket.Count > 0)
            {
                for (int i = 0; i < mListSocket.Count; i++)
                {
                    TpSocket Socket = mListSocket[i];
                    if (Socket != null)
                    {
                        Socket.Closed("ApplicationQuit");
                    }
                }

                mListSocket.Clear();
            }

            Time.timeScale = 1.0f;
        }
    }
}
