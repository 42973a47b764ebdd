/*
 * Holds the two byte-order names as static string fields.
 */
namespace flash.utils
{
    public class Endian
    {
        public static string BIG_ENDIAN = "bigEndian";
        public static string LITTLE_ENDIAN = "littleEndian";
    }
}
