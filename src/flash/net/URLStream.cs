/*
 * An event-dispatching stream whose data arrives by assigning the public bytes field and then
 * calling httpRequestComplete, which reports success or failure as events. toString decodes the
 * stored bytes as UTF-8.
 */
using System;
using UnityEngine;
using flash.utils;
using flash.events;

namespace flash.net
{
    public class URLStream : EventDispatcher
    {
        public bool connected;
        public int bytesAvailable;
        public byte[] bytes;
        public TextAsset bindata;

        private HttpStream httpStream;

        public URLStream() : base(null)
        {
        }

        public void load(URLRequest request)
        {
            Debug.LogError("Using not implemented URLStream.load with url " + request.url);
        }

        /// <summary>
        /// A null buffer dispatches "ioError" and leaves bytesAvailable alone. Otherwise
        /// bytesAvailable is set to the buffer length before "complete" fires, so listeners already
        /// see the final count.
        /// </summary>
        public void httpRequestComplete()
        {
            if (bytes == null)
            {
                FEvent evt = new FEvent("ioError", false, false);
                dispatchEvent(evt);
                return;
            }

            bytesAvailable = bytes.Length;
            dispatchEvent(new FEvent("complete", false, false));
        }

        public string readUTFBytes(int param1)
        {
            return String.Empty;
        }

        public void readBytes (ByteArray param1, int param2 = 0, int param3 = 0)
        {
        }

        public bool readBoolean()
        {
            return false;
        }

        public int readByte()
        {
            return 0;
        }

        public uint readUnsignedByte()
        {
            return 0;
        }

        public int readShort()
        {
            return 0;
        }

        public uint readUnsignedShort()
        {
            return 0;
        }

        public uint readUnsignedInt()
        {
            return 0;
        }

        public int readInt()
        {
            return 0;
        }

        public double readFloat()
        {
            return 0;
        }

        public double readDouble()
        {
            return 0;
        }

        public string readMultiByte(uint param1, string param2)
        {
            return String.Empty;
        }

        public String readUTF ()
        {
            return String.Empty;
        }

        public string toString()
        {
            // A null buffer gives an empty string. UTF8.GetString turns invalid byte sequences
            // into replacement characters rather than throwing.
            return bytes != null ? System.Text.Encoding.UTF8.GetString(bytes) : String.Empty;
        }

        public void close()
        {
            
        }
    }
}
