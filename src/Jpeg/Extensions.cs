/*
 * Helpers for the JPEG code: swapping two list entries in place, and reading a signed 16-bit
 * big-endian value, where bytes 0x01 0x02 give 258.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Jpeg
{
    public static class Extensions
    {
        public static void Swap<T>(this IList<T> arr, int i1, int i2)
        {
            var tmp = arr[i1];
            arr[i1] = arr[i2];
            arr[i2] = tmp;
        }

        public static Int16 ReadInt16BE(this BinaryReader reader)
        {
            var bytes = reader.ReadBytes(2);
            return (Int16)((bytes[0] << 8) | bytes[1]);
        }
    }
}
