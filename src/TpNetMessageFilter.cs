/*
 * Decides whether a received packet can be dropped under a poor network, returning true for
 * packets to skip. Both checks decode protoId 10000 payloads as JSON text and drop those whose sid
 * is in one fixed set; ListExceedsNoNeedPackege, which HandleMessage uses when the queue is backed
 * up, also drops protoIds 10, 11 and 14.
 */
using System;
using System.Text;
using UnityEngine;
/*
综合系统: 弱网络下接收筛选
*/
public class TpNetMessageFilter
{
    public TpNetMessageFilter()
    {
        
    }

    //如果玩家在后台收到服务器推送列表信息,那么将过滤掉（特殊协议除外）
    static public bool BackgroundNoNeedPackege(XYNetPacket packet)
    {
        try
        {
            if (packet.protoId == 10000) //php协议
            {
                string rspText = System.Text.Encoding.UTF8.GetString(packet.proto, 0, packet.proto.Length);
                // Escaping and then unescaping removes that byte sequence wherever it appears,
                // including at the start of the text, before JSON parsing.
                string temp = WWW.EscapeURL(rspText).Replace("%ef%bb%bf", string.Empty);
                string strCut = WWW.UnEscapeURL(temp);
                TpJsonData jd = (TpJsonData)LitJson.JsonMapper.ToObject(strCut);
                // A missing sid yields the empty string via TpJsonData, which matches no entry and
                // keeps the packet.
                string sid = (string)jd["sid"];
                if (sid.Equals("10001") || sid.Equals("10004") || sid.Equals("10009")
                    || sid.Equals("30004") || sid.Equals("30005") || sid.Equals("30006")
                    || sid.Equals("30020") || sid.Equals("30042"))
                {
                    return true;
                }
                
                return false;
            }
            else if(packet.protoId == 22) //世界怪列表
            {
                return false;
            }
        }
        catch (Exception e)
        {
            // A payload that fails to decode or parse counts as droppable here, as does every
            // protoId other than 10000 and 22.
            return true;
        }

        return true;
    }

    //消息过多时过滤掉列表信息
    static public bool ListExceedsNoNeedPackege(XYNetPacket packet)
    {
        try
        {
            if (packet.protoId == 10000) //php协议
            {
                string rspText = System.Text.Encoding.UTF8.GetString(packet.proto, 0, packet.proto.Length);
                string temp = WWW.EscapeURL(rspText).Replace("%ef%bb%bf", string.Empty);
                string strCut = WWW.UnEscapeURL(temp);
                TpJsonData jd = (TpJsonData)LitJson.JsonMapper.ToObject(strCut);
                string sid = (string)jd["sid"];
                if (sid.Equals("10001") || sid.Equals("10004") || sid.Equals("10009")
                    || sid.Equals("30004") || sid.Equals("30005") || sid.Equals("30006")
                    || sid.Equals("30020") || sid.Equals("30042"))
                {
                    return true;
                }
            }
            else if(packet.protoId == 10 || packet.protoId == 11 || packet.protoId == 14) //角色列表（攻击者、好友、邮件）
            {
                return true;
            }
            
            return false;
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("ListExceedsNoNeedPackege/Message={0}/Source={1}/Exception={2}", e.Message, e.Source, e.InnerException));
            // Here a failure keeps the packet, the opposite of BackgroundNoNeedPackege.
            return false;
        }
    }
}
