using System;

/// <summary>
/// One packet received on the game socket: its protocol id and its body.
/// </summary>
public class XYNetPacket
{
    public Int16 protoId;
    public byte[] proto;

    public XYNetPacket(Int16 protoId, byte[] proto)
    {
        this.protoId = protoId;
        this.proto = proto;
    }
}
