/*
 * Holds the process-wide routing tables for incoming packets: protoId to TpProDeleg for binary
 * handlers and sid to PhpDelegate for JSON text messages. The single instance is made on the first
 * GetInstance call and registers its own handler for protoId 10000, which turns the payload into
 * text and passes it to DealPhpDelegate. DealPhpDelegate checks and parses that text, calls the
 * force-offline callback for bid 10, and otherwise dispatches on sid. Registering a key again
 * replaces its earlier handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using LitJson;

namespace TpNetSpace
{
    public class TpProtoDelegate
    {
        public Dictionary<int, TpProDeleg> m_dicPluginDelegateCommon;
        public Dictionary<string, PhpDelegate> m_dicPhpDelegateCommon;

        public Dictionary<int, TpProDeleg> m_dicPluginDelegateUI; //UI分支
        public Dictionary<string, PhpDelegate> m_dicPhpDelegateUI; //UI分支

        private PhpDelegate m_phpDelegate;

        private static TpProtoDelegate mInstance = null;

        private ForceOffDelegate OnForceOffFunction = null;

        private TpProtoDelegate()
        {
            this.m_dicPluginDelegateCommon = new Dictionary<int, TpProDeleg>();
            if (m_dicPluginDelegateCommon.ContainsKey(10000))
            {
                m_dicPluginDelegateCommon.Remove(10000);
            }
            m_dicPluginDelegateCommon.Add(10000, new TpPhpDelegDeal(DealPhpDelegate));

            this.m_dicPhpDelegateCommon = new Dictionary<string, PhpDelegate>();
        }

        public static TpProtoDelegate GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new TpProtoDelegate();
            }
            return mInstance;
        }

        public int RegisterPluginCb(int protoId, TpProDeleg prodeleg)
        {
            if (m_dicPluginDelegateCommon.ContainsKey(protoId))
            {
                m_dicPluginDelegateCommon.Remove(protoId);
            }
            m_dicPluginDelegateCommon.Add(protoId, prodeleg);
            return 0;
        }

        public int RegisterPhpCb(string sid, PhpDelegate phpdeleg)
        {
            if (m_dicPhpDelegateCommon.ContainsKey(sid))
            {
                m_dicPhpDelegateCommon.Remove(sid);
            }
            m_dicPhpDelegateCommon.Add(sid, phpdeleg);
            return 0;
        }

        /// <summary>
        /// Removing an id with no handler does nothing.
        /// </summary>
        public int UnRegisterPluginCb(int protoId)
        {
            if (m_dicPluginDelegateCommon.ContainsKey(protoId))
            {
                m_dicPluginDelegateCommon.Remove(protoId);
            }
            return 0;
        }

        public int UnRegisterPhpCb(string sid)
        {
            if (m_dicPhpDelegateCommon.ContainsKey(sid))
            {
                m_dicPhpDelegateCommon.Remove(sid);
            }
            return 0;
        }

        public int SetPhpDelegate(PhpDelegate de)
        {
            m_phpDelegate = de;
            return 0;
        }

        public void SetForceOffDelegate(ForceOffDelegate func)
        {
            OnForceOffFunction = func;
        }

        /// <summary>
        /// Returns -1 for empty text, -3 when it is not wrapped in braces, -2 after a
        /// forced-offline message, and 0 otherwise, including when parsing throws or no handler
        /// matches the sid.
        /// </summary>
        public int DealPhpDelegate(string strRequest)
        {
            {
                strRequest = strRequest.Trim();
                if (strRequest.Length == 0)
                {
                    Debug.Log("TpProtoDelegate:strRequest is empty");
                    return -1;
                }
                // Only a cheap shape check: text like "{a}" passes here and fails later in
                // JsonMapper.ToObject, which is caught below.
                if (strRequest.StartsWith("{") == false || strRequest.EndsWith("}") == false)
                {
                    Debug.Log(string.Format("TpProtoDelegate:strRequest format error={0}", strRequest));
                    return -3;
                }

                // Escape then unescape strips every occurrence of that byte sequence before
                // parsing; the handler receives this stripped text, not the original.
                string encode = WWW.EscapeURL(strRequest).Replace("%ef%bb%bf", string.Empty);
                string strCut = WWW.UnEscapeURL(encode);
                //10是顶号协议
                try
                {
                    TpJsonData jd = (TpJsonData)JsonMapper.ToObject(strCut);
                    string bid = (string)jd["bid"];
                    string sid = (string)jd["sid"];
                    // bid is checked before sid, so a forced-offline message never reaches a sid
                    // handler even if one is registered. A missing bid reads as the empty string.
                    if (bid.Equals("10"))
                    {
                        Debug.Log("Network:Force OffLine");

                        if (OnForceOffFunction != null)
                        {
                            OnForceOffFunction();
                        }
                    	return -2;
                    }

                    //背景处理php协议
                    if (m_dicPhpDelegateCommon.ContainsKey(sid))
                    {
                        // Handlers run inside this try, so an exception thrown by a handler is
                        // logged here like a parse failure and the method still returns 0.
                        m_dicPhpDelegateCommon[sid](strCut);
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(string.Format("DealPhpDelegate Exception={0}/strCut={1}",e.Message,strCut));
                }
            }
            return 0;
        }

        /// <summary>
        /// Uses the delegate set by SetPhpDelegate; calling this before one is set throws
        /// NullReferenceException.
        /// </summary>
        public void DealPhpRequest(MemoryStream stream)
        {
            {
                string info = Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
                this.m_phpDelegate(info);
            }
        }

        /// <summary>
        /// 认证服务器反馈.
        /// </summary>
        public void PhpRegSuccess(MemoryStream stream)
        {
        }
    }
}
