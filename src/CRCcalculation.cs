/*
 * Computes the standard reflected CRC-32 over a slice of a byte buffer and returns it as four
 * bytes, most significant first. GetCrc builds the 256-entry lookup table on its first call.
 */
using System;

namespace SquawkBox {

	/// <summary>
	/// CRC-32 calculation.
	/// </summary>
    public class CRCcalculation {
        static uint[] CrcTable = new uint[256];
        static bool IsTableCreated = false;

        static void CreateCrcTable() {
            uint cVal;
            int cCount;

            for (int i = 0; i < 256; ++i) {
                cVal = (uint)i;

                for (cCount = 0; cCount < 8; ++cCount) {
                    if ((cVal & 1) == 1) {
                        // Reflected form: a set low bit shifts out and the polynomial is folded
                        // in.
                        cVal = 0xEDB88320 ^ (cVal >> 1);
                    }
                    else {
                        cVal = cVal >> 1;
                    }
                }

                CrcTable[i] = cVal;
            }

            IsTableCreated = true;
        }





        /// <summary>
        /// Computes the CRC value
        /// </summary>
        /// <returns>4 byte CRC code</returns>
        public static byte[] GetCrc(byte[] buffer, int startIndex, int dataLength) {
            uint crcVal = 0xFFFFFFFF;

            if (!IsTableCreated) {
                CreateCrcTable();
            }

            for (int i = 0; i < dataLength; ++i) {
                // Each input byte is XORed into the low byte of the running value to index the
                // table, and the result is merged with the remaining 24 bits.
                crcVal = CrcTable[(crcVal & 0xFF) ^ buffer[startIndex + i]] ^ (crcVal >> 8);
            }

            crcVal = crcVal ^ 0xFFFFFFFF;

            byte B3 = Convert.ToByte(crcVal >> 24);
            // XOR with B3 shifted back clears the top byte of crcVal >> 16, leaving bits 16-23.
            // The same shift pairs isolate B1 and B0, so each value fits Convert.ToByte.
            byte B2 = Convert.ToByte((B3 << 8) ^ (crcVal >> 16));

            byte B1 = Convert.ToByte(((crcVal >> 16 << 16) ^ (crcVal >> 8 << 8)) >> 8);
            byte B0 = Convert.ToByte((crcVal >> 8 << 8) ^ crcVal);

            byte[] ret = new byte[4];
            ret[0] = B3;
            ret[1] = B2;
            ret[2] = B1;
            ret[3] = B0;

            return ret;
        }




	}
}
