using System;
using System.IO;
using ProtoBuf.Meta;

namespace TpNetSpace
{
    /// <summary>
    /// Protobuf reader for the messages of the game socket; hands on to protobuf-net's default
    /// model, which reads the [ProtoContract] classes.
    /// </summary>
    public class PBMessageSerializer
    {
        /// <summary>
        /// Reads the rest of the stream as one message of the given type, merged into value when
        /// value is not null.
        /// </summary>
        public object Deserialize(Stream source, object value, Type type)
        {
            return RuntimeTypeModel.Default.Deserialize(source, value, type);
        }
    }
}
