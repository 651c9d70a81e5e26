/*
 * Converts between strings and byte arrays as ASCII, so any character outside ASCII becomes '?'
 * and does not survive a round trip.
 */
using System.Text;

namespace norririo.asynccomm
{
    internal static class NorririoCommHelper
    {
        public static byte[] StringToByteArray(string str)
        {
            return new ASCIIEncoding().GetBytes(str);
        }

        public static string ByteArrayToString(byte[] arr)
        {
            return new ASCIIEncoding().GetString(arr);
        }
    }
}
