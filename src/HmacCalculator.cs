/*
 * Computes the 32-bit MurmurHash3 (x86 variant, seed 0) of a string's UTF-8 bytes and returns it
 * widened to long: full 4-byte blocks are mixed first, then the 1–3 leftover bytes, then a
 * finalizer.
 */
using System.Text;

namespace JalneTec
{
    /// <summary>
    /// Hashes device-id values so that only the hashes are stored in the user record.
    /// </summary>
    internal static class HmacCalculator
    {
        /// <summary>
        /// MurmurHash3 x86 32-bit of the UTF-8 bytes of text, seed 0, as a non-negative long.
        /// </summary>
        internal static long murmurhash3_x86_32(string text)
        {
            const uint c1 = 0xcc9e2d51;
            const uint c2 = 0x1b873593;
            byte[] data = Encoding.UTF8.GetBytes(text);
            int length = data.Length;
            int blocks = length / 4;
            uint h1 = 0;

            for (int i = 0; i < blocks; i++)
            {
                // Bytes are read little-endian, so "abcd" gives 0x64636261.
                uint k1 = (uint)(data[i * 4] | data[i * 4 + 1] << 8 | data[i * 4 + 2] << 16 | data[i * 4 + 3] << 24);
                k1 *= c1;
                k1 = (k1 << 15) | (k1 >> 17);
                k1 *= c2;
                h1 ^= k1;
                h1 = (h1 << 13) | (h1 >> 19);
                h1 = h1 * 5 + 0xe6546b64;
            }

            uint tail = 0;
            // The remainder is length mod 4; a 7-byte input has one block and rest 3.
            int rest = length & 3;
            if (rest == 3)
            {
                tail ^= (uint)data[blocks * 4 + 2] << 16;
            }
            if (rest >= 2)
            {
                tail ^= (uint)data[blocks * 4 + 1] << 8;
            }
            if (rest >= 1)
            {
                // The tail is mixed into h1 only when at least one byte remains.
                tail ^= data[blocks * 4];
                tail *= c1;
                tail = (tail << 15) | (tail >> 17);
                tail *= c2;
                h1 ^= tail;
            }

            // Mixing in the length keeps inputs that differ only by trailing zero bytes apart.
            h1 ^= (uint)length;
            h1 ^= h1 >> 16;
            h1 *= 0x85ebca6b;
            h1 ^= h1 >> 13;
            h1 *= 0xc2b2ae35;
            h1 ^= h1 >> 16;
            // The uint widens to long, so the result is always 0 to 4294967295.
            return h1;
        }
    }
}
