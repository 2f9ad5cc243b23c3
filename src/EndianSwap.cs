using System;
using System.IO;
using System.Text;

namespace DRARORO
{
	/// <summary>
	/// Reads and writes primitive values with a BinaryWriter/BinaryReader, reversing the byte order when swap is set.
	/// A string is a uint32 byte count followed by that many UTF-8 bytes; null is written as "".
	/// </summary>
	public static class EndianSwap
	{
		private static UTF8Encoding mUTF8Encoding = new UTF8Encoding();

		private static void WriteBytes(BinaryWriter writer, byte[] bytes, bool swap)
		{
			if (swap)
			{
				Array.Reverse(bytes);
			}
			writer.Write(bytes);
		}

		private static byte[] ReadBytes(BinaryReader reader, int count, bool swap)
		{
			byte[] bytes = reader.ReadBytes(count);
			if (bytes.Length != count)
			{
				throw new EndOfStreamException();
			}
			if (swap)
			{
				Array.Reverse(bytes);
			}
			return bytes;
		}

		public static void WriteInt16(BinaryWriter writer, short value, bool swap) { WriteBytes(writer, BitConverter.GetBytes(value), swap); }
		public static void WriteUInt16(BinaryWriter writer, ushort value, bool swap) { WriteBytes(writer, BitConverter.GetBytes(value), swap); }
		public static void WriteInt32(BinaryWriter writer, int value, bool swap) { WriteBytes(writer, BitConverter.GetBytes(value), swap); }
		public static void WriteUInt32(BinaryWriter writer, uint value, bool swap) { WriteBytes(writer, BitConverter.GetBytes(value), swap); }
		public static void WriteInt64(BinaryWriter writer, long value, bool swap) { WriteBytes(writer, BitConverter.GetBytes(value), swap); }
		public static void WriteUInt64(BinaryWriter writer, ulong value, bool swap) { WriteBytes(writer, BitConverter.GetBytes(value), swap); }
		public static void WriteFloat(BinaryWriter writer, float value, bool swap) { WriteBytes(writer, BitConverter.GetBytes(value), swap); }
		public static void WriteDouble(BinaryWriter writer, double value, bool swap) { WriteBytes(writer, BitConverter.GetBytes(value), swap); }

		public static void WriteString(BinaryWriter writer, string value, bool swap)
		{
			byte[] bytes = mUTF8Encoding.GetBytes(value ?? "");
			WriteUInt32(writer, (uint)bytes.Length, swap);
			writer.Write(bytes);
		}

		public static short ReadInt16(BinaryReader reader, bool swap) { return BitConverter.ToInt16(ReadBytes(reader, 2, swap), 0); }
		public static ushort ReadUInt16(BinaryReader reader, bool swap) { return BitConverter.ToUInt16(ReadBytes(reader, 2, swap), 0); }
		public static int ReadInt32(BinaryReader reader, bool swap) { return BitConverter.ToInt32(ReadBytes(reader, 4, swap), 0); }
		public static uint ReadUInt32(BinaryReader reader, bool swap) { return BitConverter.ToUInt32(ReadBytes(reader, 4, swap), 0); }
		public static long ReadInt64(BinaryReader reader, bool swap) { return BitConverter.ToInt64(ReadBytes(reader, 8, swap), 0); }
		public static ulong ReadUInt64(BinaryReader reader, bool swap) { return BitConverter.ToUInt64(ReadBytes(reader, 8, swap), 0); }
		public static float ReadFloat(BinaryReader reader, bool swap) { return BitConverter.ToSingle(ReadBytes(reader, 4, swap), 0); }
		public static double ReadDouble(BinaryReader reader, bool swap) { return BitConverter.ToDouble(ReadBytes(reader, 8, swap), 0); }

		public static string ReadString(BinaryReader reader, bool swap)
		{
			uint length = ReadUInt32(reader, swap);
			return mUTF8Encoding.GetString(ReadBytes(reader, (int)length, false));
		}
	}
}
