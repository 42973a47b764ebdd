/*
 * Reads bit fields most significant bit first from a byte stream. Bytes are shifted into a 32-bit
 * buffer, and _cnt counts the low bits of that buffer not yet consumed. Peek returns the next bits
 * without consuming them, Read consumes them, and Skip drops them.
 */
using System;
using System.IO;

namespace Jpeg
{
    public class BitReader : IDisposable
    {
        private int _cnt;
        private uint _buf;
        private Stream _stream;

        public BitReader(byte[] data)
        {
            _stream = new MemoryStream(data);
        }

        public BitReader(Stream stream)
        {
            _stream = stream;
        }

        private void EnsureData(int bitCount)
        {
            // Rounds up the missing bits to whole bytes. With bitCount 12 and _cnt 3, (12-3+7)/8 =
            // 2 bytes, leaving 19 bits. When enough bits are buffered, len is 0.
            var len = (bitCount - _cnt + 7) / 8;

            for (var i = 0; i < len; i++)
            {
                _buf = (_buf << 8) | (uint)_stream.ReadByte();
            }

            _cnt += len > 0 ? len * 8 : 0;
        }

        public int Peek(int bitCount)
        {
            EnsureData(bitCount);
            // Keeps the top bitCount of the _cnt unread bits. With _cnt 8 and bitCount 3, mask is
            // 0xFF ^ 0x1F = 0xE0, and the result is shifted right by 5.
            var mask = ((1 << _cnt) - 1) ^ ((1 << (_cnt - bitCount)) - 1);
            return (int)(_buf & mask) >> (_cnt - bitCount);
        }

        public int Read(int bitCount)
        {
            EnsureData(bitCount);
            var mask = ((1 << _cnt) - 1) ^ ((1 << (_cnt - bitCount)) - 1);
            var val = (int)(_buf & mask) >> (_cnt - bitCount);
            _cnt -= bitCount;
            return val;
        }

        public void Skip(int bitCount)
        {
            EnsureData(bitCount);
            _cnt -= bitCount;
        }

        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
            }
        }
    }
}
