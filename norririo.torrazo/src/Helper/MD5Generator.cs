/*
 * Hashes a string with MD5 and returns the 16-byte digest as 32 uppercase hexadecimal characters,
 * encoding the input first as UTF-8 or otherwise with the platform default encoding.
 */
using System.Text;
using System.Security.Cryptography;

namespace norririo.resources.Helper {
	public static class MD5Generator {
        public static string GetMD5Hash(string value, bool utf8) {
            using (MD5 md5 = MD5.Create()) {
                byte[] valueAsByteArray;

                if (utf8) {
                    valueAsByteArray = UTF8Encoding.UTF8.GetBytes(value);
                } else {
                    // ASCIIEncoding.Default is the inherited Encoding.Default, so this is the
                    // platform default encoding, not ASCII.
                    valueAsByteArray = ASCIIEncoding.Default.GetBytes(value);
                }

                byte[] hashed = md5.ComputeHash(valueAsByteArray);
                var sb = new StringBuilder(hashed.Length * 2);

                // X2 writes two uppercase hex digits per byte, so 10 becomes 0A.
                foreach (var b in hashed)
                    sb.Append(b.ToString("X2"));

                return sb.ToString();
            }
        }
    }
}
