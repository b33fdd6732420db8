/*
 * Defines the handler type stored in TpProtoDelegate's protoId table, plus a generic
 * implementation that deserializes the payload into T with PBMessageSerializer before calling a
 * typed delegate.
 */
using System;
using System.IO;
using ProtoBuf;

namespace TpNetSpace
{
    /// <summary>
    /// delegate
    /// </summary>
    public abstract class TpProDeleg
    {
		public abstract int DeSerializable(MemoryStream stream);
    }

    public class TpProDelegDeal<T> : TpProDeleg
    {
        private PluginDelegate<T> m_PluginDelegate;
        public TpProDelegDeal(PluginDelegate<T> deleg)
        {
            m_PluginDelegate = deleg;
        }

		/// <summary>
		/// Deserialization or delegate errors are logged rather than thrown, and 0 is returned
		/// either way, so the caller cannot tell success from failure.
		/// </summary>
		public override int DeSerializable(MemoryStream stream)
        {
            try
            {
                PBMessageSerializer serializer = new PBMessageSerializer();
                T t;

                t = (T)serializer.Deserialize(stream, null, typeof(T));
                m_PluginDelegate(t);
            }
            catch (Exception e)
            {
				UnityEngine.Debug.LogError("Error=" + e.Data + "/Message=" + e.Message + "/Source=" + e.Source + "/stream" + stream + "/T=" + typeof(T).ToString());
            }
            return 0;
        }
    }
}
