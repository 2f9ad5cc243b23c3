/*
 * Computes a 32-bit cyclic redundancy check, either through the HashAlgorithm pipeline
 * (Initialize, HashCore per block, HashFinal) or in one call through the public CalculateCRC
 * overloads. Every instance uses one static 256-entry lookup table. The running value starts at
 * all ones and is complemented at the end.
 */
using System;
using System.Security.Cryptography;

namespace DRARORO
{
    /// <summary>Implements a 32-bit CRC.</summary>
    public class CRC32 : HashAlgorithm
    {
        public CRC32()
        {
            // Only the first instance builds the shared table.
            if (mTable == null)
                InitializeTable(DefaultPolynomial);
            Initialize();
        }

        public override void Initialize()
        {
            mCurrentHash = DefaultSeed;
        }

        #region HashAlgorithm Overrides

        public override int HashSize
        {
            get { return 32; }
        }

        protected override void HashCore(byte[] buffer, int offset, int count)
        {
            mCurrentHash = CalculateCRC(mCurrentHash, buffer, offset, count);
        }

        protected override byte[] HashFinal()
        {
            byte[] out4 = new byte[4];
            // Complement the running value, then emit its least significant byte first, so
            // 0x12345678 becomes 78 56 34 12.
            UInt32 current = ~mCurrentHash;
            out4[0] = (byte)((current >> 0) & 0xFF);
            out4[1] = (byte)((current >> 8) & 0xFF);
            out4[2] = (byte)((current >> 16) & 0xFF);
            out4[3] = (byte)((current >> 24) & 0xFF);

            return out4;
        }

        #endregion

        private static void InitializeTable(UInt32 polynomial)
        {
            UInt32[] table = new UInt32[256];

            for (UInt32 i = 0; i < 256; i++)
            {
                UInt32 v = i;
                // Eight right shifts, with the polynomial XORed in whenever the bit shifted out is
                // 1, process the byte least significant bit first.
                for (int j = 8; j > 0; j--)
                {
                    if ((v & 1) == 1)
                        v = (v >> 1) ^ polynomial;
                    else
                        v >>= 1;
                }

                table[i] = v;
            }

            System.Threading.Thread.MemoryBarrier();
            mTable = table;
        }

        private UInt32 CalculateCRC(UInt32 seed, byte[] buffer, int offset, int count)
        {
            UInt32 crc = seed;
            // & binds tighter than ^, so the index is buffer[i] XOR the low byte of crc, which
            // always falls in 0 to 255.
            for (int i = offset; i < offset + count; i++)
                crc = (crc >> 8) ^ mTable[buffer[i] ^ crc & 0xFF];

            return crc;
        }

        /// <summary>
        /// Starts from the seed and returns the complemented result without touching mCurrentHash.
        /// </summary>
        public UInt32 CalculateCRC(byte[] buffer)
        {
            return ~CalculateCRC(DefaultSeed, buffer, 0, buffer.Length);
        }

        public UInt32 CalculateCRC(byte[] buffer, int offset, int count)
        {
            return ~CalculateCRC(DefaultSeed, buffer, offset, count);
        }

        private const UInt32 DefaultSeed = 0xFFFFFFFF;
        private const UInt32 DefaultPolynomial = 0xEDB88320;

        UInt32 mCurrentHash;

        private static UInt32[] mTable;
    }
}
