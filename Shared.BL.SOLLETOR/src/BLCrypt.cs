using System;
using System.Text;

namespace Shared.BL.SOLLETOR
{
    /// <summary>
    /// Verschlüsselung von gespeicherten Kennwörtern (Krypt) und der Lizenzdatei (Encrypt/Decrypt).
    /// </summary>
    public class BLCrypt
    {
        private const string KryptKey = "SOLLETOR";

        /// <summary>
        /// Ver- und entschlüsselt mit demselben Aufruf (Krypt(Krypt(s)) == s). Druckbare
        /// ASCII-Zeichen bleiben druckbar, alle anderen Zeichen bleiben unverändert; null bleibt null.
        /// </summary>
        public string Krypt(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            char[] c = s.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // Spiegelung x -> (k - x) mod 94 im Bereich '!'..'~' ist ihre eigene Umkehrung
                if (c[i] > ' ' && c[i] < '\x7f')
                    c[i] = (char)('!' + (KryptKey[i % KryptKey.Length] + 94 - (c[i] - '!')) % 94);
            }
            return new string(c);
        }

        /// <summary>
        /// Verschlüsselt mit dem Schlüssel key (0..255) zu Hex-Text; der Schlüssel steht in den ersten
        /// zwei Zeichen, damit Decrypt(..., 0) ihn aus dem Text nehmen kann.
        /// </summary>
        public string Encrypt(string plain, int key)
        {
            key &= 0xFF;
            StringBuilder sb = new StringBuilder(key.ToString("X2"));
            for (int i = 0; i < plain.Length; i++)
                sb.Append((plain[i] ^ Mask(key, i)).ToString("X4"));
            return sb.ToString();
        }

        /// <summary>
        /// Entschlüsselt einen Text von Encrypt; key 0 = den im Text mitgeführten Schlüssel verwenden.
        /// Ein leerer Text ergibt "".
        /// </summary>
        public string Decrypt(string cipher, int key)
        {
            if (string.IsNullOrEmpty(cipher))
                return string.Empty;
            key = key == 0 ? Convert.ToInt32(cipher.Substring(0, 2), 16) : key & 0xFF;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; 6 + 4 * i <= cipher.Length; i++)
                sb.Append((char)(Convert.ToInt32(cipher.Substring(2 + 4 * i, 4), 16) ^ Mask(key, i)));
            return sb.ToString();
        }

        private static int Mask(int key, int pos)
        {
            return (key * (pos + 7)) & 0xFFFF;
        }
    }
}
