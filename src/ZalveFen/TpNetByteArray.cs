/*
 * Fixed-capacity byte buffer with one cursor, mPos, shared by writes and reads, so ResetPos must
 * be called between filling it with PushData and reading it back with GetData.
 */
using System;

namespace ZalveFen
{
    public class TpNetByteArray
    {
        byte[] mData;
        int mSize;
        int mPos;

        public TpNetByteArray(int size)
        {
            this.mData = new byte[size];
            this.mSize = size;
            this.mPos = 0;
        }

        public void PushData(byte[] data, int offset, int size)
        {
            // Out-of-range requests are ignored without error. Example: size 8, mPos 6, pushing 3
            // bytes gives 9 > 8, so nothing is copied and mPos stays 6.
            if (((offset + size) <= data.Length) && ((this.mPos + size) <= this.mSize))
            {
                Buffer.BlockCopy(data, offset, this.mData, this.mPos, size);
                this.mPos += size;
            }
        }

        public void GetData(byte[] data, int offset, int size)
        {
            if (((offset + size) <= data.Length) && ((this.mPos + size) <= this.mSize))
            {
                Buffer.BlockCopy(this.mData, this.mPos, data, offset, size);
                this.mPos += size;
            }
        }

        public void ResetPos()
        {
            this.mPos = 0;
        }

        public byte[] GetBuffer()
        {
            return this.mData;
        }

        public int GetSize()
        {
            return this.mSize;
        }

        public int GetPos()
        {
            return this.mPos;
        }
    }
}
