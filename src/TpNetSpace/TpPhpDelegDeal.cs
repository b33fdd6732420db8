/*
 * Adapts a plain string handler to the TpProDeleg interface: the whole stream, whatever its
 * Position, is decoded as UTF-8 and passed to the delegate, and 0 is always returned.
 */
using System.IO;
using System.Text;
using ProtoBuf;

namespace TpNetSpace
{
     public class TpPhpDelegDeal : TpProDeleg
    {
        private PhpDelegate m_PhpDelegate;
        public TpPhpDelegDeal(PhpDelegate deleg)
        {
            this.m_PhpDelegate = deleg;
        }


		public override int DeSerializable(MemoryStream stream)
        {
            {
                string info = Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
                this.m_PhpDelegate(info);
            }
            return 0;
        }
    }
}
