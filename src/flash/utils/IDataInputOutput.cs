using System;
using UnityEngine;
using flash.events;
using flash.utils;

namespace flash.utils { 
	/// <summary>
	/// Defines methods and properties that read a variety of data types from a byte stream.
	/// </summary>
	public interface IDataInput {
		/// <summary>
		/// Reads a Boolean value from the byte stream.
		/// </summary>
		bool readBoolean();
		
		/// <summary>
		/// Reads a signed byte from the byte stream.
		/// </summary>
		int readByte();
		
		/// <summary>
		/// Reads the number of data bytes specified by the length parameter from the byte stream.
		/// </summary>
		/// <param name="bytes">The ByteArray object to read data into.</param>
		/// <param name="offset">The offset (position) in bytes at which the read data should be written.</param>
		/// <param name="length">The number of bytes to read.</param>
		void readBytes(ByteArray bytes, uint offset = 0, uint length = 0);
		
		/// <summary>
		/// A value from an enumeration in the ObjectEncoding class that indicates the encoding format.
		/// </summary>
		uint objectEncoding();
		
		/// <summary>
		/// Changes or reads the byte order for the data; 
		/// either Endian.BIG_ENDIAN or Endian.LITTLE_ENDIAN.
		/// </summary>
		string endian();
		
		/// <summary>
		/// Reads an IEEE 754 single-precision (32-bit) floating-point number from the byte stream.
		/// </summary>
		double readFloat();
		
		/// <summary>
		/// Reads an IEEE 754 double-precision (64-bit) floating-point number from the byte stream.
		/// </summary>
		double readDouble();
		
		/// <summary>
		/// Reads a signed 32-bit integer from the byte stream.
		/// </summary>
		int readInt();
		
		/// <summary>
		/// Reads a multibyte string of specified length from the byte stream using the 
		/// specified character set.
		/// </summary>
		/// <param name="length">The number of bytes from the byte stream to read.</param>
		/// <param name="charSet">The string denoting the character set to use to interpret the bytes.</param>
		string readMultiByte(uint length, string charSet);
		
		/// <summary>
		/// Reads an object from the byte stream, encoded in AMF serialized format.
		/// </summary>
		void readObject();
		
		/// <summary>
		/// Reads a signed 16-bit integer from the byte stream.
		/// </summary>
		int readShort();
		
		/// <summary>
		/// Reads an unsigned byte from the byte stream.
		/// </summary>
		uint readUnsignedByte();
		
		/// <summary>
		/// Reads an unsigned 32-bit integer from the byte stream.
		/// </summary>
		uint readUnsignedInt();
		
		/// <summary>
		/// Reads an unsigned 16-bit integer from the byte stream.
		/// </summary>
		uint readUnsignedShort();
		
		/// <summary>
		/// Reads a UTF-8 string from the byte stream.
		/// </summary>
		string readUTF();
		
		/// <summary>
		/// Reads a sequence of UTF-8 bytes specified by the length 
		/// parameter from the byte stream and returns a string.
		/// </summary>
		string readUTFBytes(uint length);
		
		/// <summary>
		/// The number of bytes that can be read from the current position 
		/// of the byte array to the end of the array.
		/// </summary>
		uint bytesAvailable();
	}
	
	/// <summary>
	/// Defines methods and properties that write a variety of data types to a byte stream.
	/// </summary>
	public interface IDataOutput {
		/// <summary>
		/// Writes a Boolean value.
		/// </summary>
		void writeBoolean(bool value);
		
		/// <summary>
		/// Writes a byte to the byte stream.
		/// </summary>
		/// <param name="value">into the byte stream</param>
		void writeByte(int value);
		
		/// <summary>
		/// Writes a sequence of bytes from the specified byte array, 
		/// bytes, starting offset(zero-based index) bytes into the stream.
		/// </summary>
		/// <param name="offset">The zero-based index in bytes from which to begin 
		/// copying bytes to the stream</param>
		/// <param name="length">The number of bytes to read. The default value of 0 
		/// causes all available data to be read.</param>
		void writeBytes(ByteArray bytes, uint offset = 0, uint length = 0);
		
		/// <summary>
		/// A value from an enumeration in the ObjectEncoding class, indicating the 
		/// AMF version.
		/// </summary>
		uint objectEncoding();
		
		/// <summary>
		/// Changes or reads the byte order for the data; 
		/// either Endian.BIG_ENDIAN or Endian.LITTLE_ENDIAN.
		/// </summary>
		string endian();
		
		/// <summary>
		/// Writes an IEEE 754 single-precision (32-bit) floating-point number to the byte stream.
		/// </summary>
		void writeFloat(double value);
		
		/// <summary>
		/// Writes an IEEE 754 double-precision (64-bit) floating-point number to the byte stream.
		/// </summary>
		void writeDouble(double value);

		/// <summary>
		/// Writes a signed 32-bit integer to the byte stream.
		/// </summary>
		void writeInt(int value);
		
		/// <summary>
		/// Writes a multibyte string to the byte stream using the specified character set.
		/// </summary>
		void writeMultiByte(string value, string charSet);
		
		/// <summary>
		/// Writes an object into the byte stream in AMF serialized format.
		/// </summary>
		void writeObject(object value);
		
		/// <summary>
		/// Writes a 16-bit integer to the byte stream.
		/// </summary>
		void writeShort(int value);
		
		/// <summary>
		/// Writes a 32-bit unsigned integer to the byte stream.
		/// </summary>
		void writeUnsignedInt(uint value);
		
		/// <summary>
		/// Writes a UTF-8 string to the byte stream.
		/// </summary>
		void writeUTF(string value);

		/// <summary>
		/// Writes a UTF-8 string to the byte stream.
		/// </summary>
		void writeUTFBytes(string value);
	}
}
