/*
 * Encodes a token as uppercase hex: the token is left-padded with eight spaces, each character is
 * XORed with its right neighbour and a repeating mask character, and the last character with the
 * mask alone.
 */
using System;

namespace ModelBridgeInterfaceDotNet
{
    class OemTokenEncryption
    {
        private static string MASK = "<OEM_TOKEN_MASK>";
        /// <summary>
        /// Yields two hex digits per padded character, so id "ab" (10 padded characters) gives 20
        /// digits; null gives the empty string.
        /// </summary>
        public static string encryptOemToken(string id)
        {
            String v = "";
            if (id != null)
            {
                int i = 0;
                string tstr = "        " + id;
                string mask2 = MASK;

                for (i = 1; i < tstr.Length; i++)
                {
                    // Convert.ToByte throws OverflowException for any character above 255.
                    byte b = Convert.ToByte(tstr[i - 1]);
                    byte c = Convert.ToByte(tstr[i]);
                    byte m = Convert.ToByte(mask2[(i - 1) % mask2.Length]);
                    v += string.Format("{0:X2}", (byte)(b ^ c ^ m));
                }

                // last char
                {
                    byte b = Convert.ToByte(tstr[i - 1]);
                    byte m = Convert.ToByte(mask2[(i - 1) % mask2.Length]);
                    v += string.Format("{0:X2}", (byte)(b ^ m));
                }
            }
            return v;
        }

    }
}
