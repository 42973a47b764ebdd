/*
 * Builds a byte buffer from typed writes and reads typed values back at a cursor. The value
 * writers append each value's bytes to two arrays: bytes gets them reversed from BitConverter
 * order, which is big-endian on a little-endian machine, and ghost keeps BitConverter order.
 * writeBytes uses the opposite arrangement. Reads decode from ghost at position with BitConverter,
 * so a value written is read back unchanged on the same machine. Value writes move position to the
 * end, so position must be set back, for example to 0, before reading what was written.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

namespace flash.utils
{
    public class ByteArray
    {
        public static uint defaultObjectEncoding;
        public uint _bytesAvailable;
        public uint objectEncoding;
        public string endian;
        public byte[] bytes;
        /// <summary>
        /// Mirror array that reads decode from. Every path that changes bytes changes this by the
        /// same count, so one position indexes both.
        /// </summary>
        byte[] ghost;
        
        public uint _position;
        public uint _length;

        public ByteArray()
        {
            bytes = new byte[0];
            ghost = new byte[0];
        }

        public uint position
        {
            get { return _position; }
            set { _position = value; }
        }

        public uint bytesAvailable
        {
            get
            {
                // This is uint subtraction, so in an unchecked context a position past the end
                // wraps to a huge count instead of going negative.
                return ((uint)bytes.Length - position);
            }
        }

        public void readBytes(ByteArray param1, uint param2 = 0, uint param3 = 0)
        {
            
        }

        /// <summary>
        /// An offset beyond the source resets to 0, and length is trimmed to what remains, so a
        /// 10-byte source with offset 4 and length 10 copies bytes 4 to 9. The default length 0
        /// copies nothing. bytes gets the range in source order and ghost gets it reversed, and
        /// position doesn't change.
        /// </summary>
        public void writeBytes(ByteArray source, uint offset = 0, uint length = 0)
        {
            List<byte> temp = new List<byte>(this.bytes);
            if ((offset > source.bytes.Length) || (offset < 0))
                offset = 0;
            if (offset + length > source.bytes.Length)
            {
                length = (uint)source.bytes.Length - offset;
            }
            for (uint i = offset; i < offset+length; i++)
                temp.Add(source.bytes[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (uint i = (offset+length); i > offset; i--)
                temp.Add(source.bytes[i - 1]);

            this.ghost = temp.ToArray();

        }

        /// <summary>
        /// Takes hex text in BitConverter.ToString form, with two digits per byte and one separator
        /// between bytes. "0A-FF" has length 5, so (5 + 1) / 3 = 2 bytes are parsed from offsets 0
        /// and 3. ghost then gains 0A, FF and bytes gains FF, 0A.
        /// </summary>
        public void writeString(string hex)
        {
            int bytelen = (hex.Length + 1)/3;
            byte[] bytets = new byte[bytelen];
            int i;
            for (i = 0; i < bytelen; i++)
            {
                bytets[i] = Convert.ToByte(hex.Substring(3*i, 2), 16);
            }
            
            List<byte> temp = new List<byte>(this.bytes);
            for (i = bytets.Length-1;  i >= 0; i--)
                temp.Add(bytets[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (i = 0; i < bytets.Length; i++)
                temp.Add(bytets[i]);

            this.ghost = temp.ToArray();

            position= (uint)bytes.Length;
        }

        public void writeBoolean(bool value)
        {
            // A bool takes one byte, so the backward and forward copies below come out the same.
            byte[] bytes = System.BitConverter.GetBytes(value);
            List<byte> temp = new List<byte>(this.bytes);
            for (int i = bytes.Length-1; i >= 0 ; i--)
                temp.Add(bytes[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (int i =0; i < bytes.Length ; i++)
                temp.Add(bytes[i]);

            this.ghost = temp.ToArray();

            position = (uint)this.bytes.Length;
        }

        public void writeByte(int param1)
        {
            
        }

        public void writeShort(short value)
        {
            // A short takes two bytes and is split the same way as in writeInt.
            byte[] bytes = System.BitConverter.GetBytes(value);
            List<byte> temp = new List<byte>(this.bytes);
            for (int i = bytes.Length-1; i >= 0 ; i--)
                temp.Add(bytes[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (int i =0; i <bytes.Length ; i++)
                temp.Add(bytes[i]);

            this.ghost = temp.ToArray();

            position = (uint)this.bytes.Length;
        }

        public void writeUnsignedShort (ushort value)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            List<byte> temp = new List<byte>(this.bytes);
            for (int i = bytes.Length-1; i >= 0 ; i--)
                temp.Add(bytes[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (int i =0; i < bytes.Length ; i++)
                temp.Add(bytes[i]);

            this.ghost = temp.ToArray();

            position = (uint)this.bytes.Length;
        }

        public void writeInt(int value)
        {
            // For the value 1 on a little-endian machine, GetBytes gives 01 00 00 00, so bytes
            // receives 00 00 00 01 and ghost receives 01 00 00 00.
            byte[] bytes = System.BitConverter.GetBytes(value);
            List<byte> temp = new List<byte>(this.bytes);
            for (int i = bytes.Length-1; i >= 0 ; i--)
                temp.Add(bytes[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (int i =0; i <bytes.Length ; i++)
                temp.Add(bytes[i]);

            this.ghost = temp.ToArray();

            position = (uint)this.bytes.Length;
        }

        public void writeUnsignedInt(uint value)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            List<byte> temp = new List<byte>(this.bytes);
            for (int i = bytes.Length-1; i >= 0 ; i--)
                temp.Add(bytes[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (int i =0; i <bytes.Length ; i++)
                temp.Add(bytes[i]);

            this.ghost = temp.ToArray();

            position = (uint)this.bytes.Length;
        }

        public void writeFloat(float value)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            List<byte> temp = new List<byte>(this.bytes);
            for (int i = bytes.Length-1; i >= 0 ; i--)
                temp.Add(bytes[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (int i =0; i <bytes.Length ; i++)
                temp.Add(bytes[i]);

            this.ghost = temp.ToArray();

            position = (uint)this.bytes.Length;
        }

        public void writeDouble(double value)
        {
            // A double takes eight bytes and is reversed into bytes as in writeInt.
            byte[] bytes = System.BitConverter.GetBytes(value);
            List<byte> temp = new List<byte>(this.bytes);
            for (int i = bytes.Length-1; i >= 0 ; i--)
                temp.Add(bytes[i]);

            this.bytes = temp.ToArray();

            temp = new List<byte>(this.ghost);
            for (int i =0; i < bytes.Length ; i++)
                temp.Add(bytes[i]);

            this.ghost = temp.ToArray();

            position = (uint)this.bytes.Length;
        }

        public void writeMultiByte(string param1, string param2)
        {
            
        }

        public void writeUTF(string param1)
        {
            
        }

        public void writeUTFBytes(string param1)
        {
            
        }

        public bool readBoolean()
        {
            // Reads one byte of ghost at position, where any nonzero byte means true. GetBytes on
            // the result only supplies the size, 1, that position advances by. Reading at or past
            // the end throws.
            bool value = System.BitConverter.ToBoolean(ghost, (int)position);
            byte[] temp = System.BitConverter.GetBytes(value);
            position += (uint)temp.Length;
            return value;
        }

        /// <summary>
        /// Renders ghost bytes from position as hex text, where length 0 means through the end.
        /// position is then set, not added to, to the byte count of that text: "0A-FF" gives (5 +
        /// 1) / 3 = 2.
        /// </summary>
        public string readString(int length = 0)
        {
            string value;
            if (length == 0)
            {
                value = BitConverter.ToString(ghost, (int)position);
            }
            else
            {
                value = BitConverter.ToString(ghost, (int)position, length);
            }
            int bytelen = (value.Length + 1) / 3;
            byte[] bytets = new byte[bytelen];
            
            position = (uint)bytets.Length;
            return value;
        }

        public int readByte()
        {
            return 0;
        }

        public uint readUnsignedByte()
        {
            return 0;
        }

        public short readShort()
        {
            // Decodes two bytes and advances position by 2, the size GetBytes reports for a short.
            // With fewer than two bytes left, BitConverter throws.
            short value = System.BitConverter.ToInt16(ghost, (int)position);
            byte[] temp = System.BitConverter.GetBytes(value);
            position += (uint)temp.Length;
            return value;
        }

        public ushort readUnsignedShort()
        {
            ushort value = System.BitConverter.ToUInt16(ghost, (int)position);
            byte[] temp = System.BitConverter.GetBytes(value);
            position += (uint)temp.Length;
            return value;
        }

        public int readInt()
        {
            // Decodes four bytes and advances position by 4.
            int value = System.BitConverter.ToInt32(ghost, (int)position);
            byte[] temp = System.BitConverter.GetBytes(value);
            position += (uint)temp.Length;
            return value;
        }

        public uint readUnsignedInt()
        {
            uint value = System.BitConverter.ToUInt32(ghost, (int)position);
            byte[] temp = System.BitConverter.GetBytes(value);
            position += (uint)temp.Length;
            return value;
        }

        public double readFloat()
        {
            // Decodes four bytes as a float, advances by 4 and widens the value to double on
            // return.
            float value = System.BitConverter.ToSingle(ghost, (int)position);
            byte[] temp = System.BitConverter.GetBytes(value);
            position += (uint)temp.Length;
            return value;
        }

        public double readDouble()
        {
            // Decodes eight bytes and advances position by 8.
            double value = System.BitConverter.ToDouble(ghost, (int)position);
            byte[] temp = System.BitConverter.GetBytes(value);
            position += (uint)temp.Length;
            return value;
        }

        public string readMultiByte(uint param1, string param2)
        {
            return string.Empty;
        }

        public string readUTF()
        {
            return string.Empty;
        }

        public string readUTFBytes(uint param1)
        {
            return string.Empty;
        }

        public uint length
        {
            // The getter reports bytes.Length. A value set here goes to _length and leaves both
            // arrays as they are.
            get { return (uint)bytes.Length; }
            set { this._length = value; }
        }

        public void writeObject(object param1)
        {
            
        }

        public void readObject()
        {
            
        }

        public void deflate()
        {
            _compress("deflate");
        }

        ///@private
        private void _compress(string param1)
        {
            
        }

        public void inflate()
        {
            _uncompress("deflate");
        }

        ///@private
        private void _uncompress(string param1)
        {
            
        }

        public string toString()
        {
            return string.Empty;
        }

        public void clear()
        {
            // Empties both arrays together so they stay the same length, and puts position back at
            // 0.
            bytes = new byte[0];
            ghost = new byte[0];
            position = 0;
        }

        public void compress()
        {
            _compress("zlib");
        }

        public void uncompress()
        {
            _uncompress("zlib");
        }

    }
    }
