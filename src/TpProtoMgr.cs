/*
 * Provides a lazily created shared instance through GetInstance, with a public toPvPServer flag
 * and a generic SendProtobufToPlugin method that returns 0; the public constructor also allows
 * separate instances.
 */
using System;
using System.IO;
using UnityEngine;
using TpMsgDisp;
using ProtoBuf;
using TpNetSpace;

public class TpProtoMgr
{
    private static TpProtoMgr instance = null;
    public bool toPvPServer = false;

    public TpProtoMgr()
    {
    }

    public static TpProtoMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new TpProtoMgr();
        }
        return instance;
    }

	public int SendProtobufToPlugin<T>(T buf ,Int16 ProtoId)
    {
        using (MemoryStream msPacket = new MemoryStream())
        {

        }
        return 0;
    }
}
