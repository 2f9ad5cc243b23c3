/*
 * Gives the serializers one binary reader and writer over either a file or an in-memory buffer.
 * Open a backing store first with OpenFile or OpenMemoryStream; position, seeking, reading and
 * writing then act on it, and the memory stream is used when both are set. ReadWrite picks a typed
 * routine from the runtime type of a boxed value. Each typed routine works through the shared
 * BinaryReader or BinaryWriter, routes multi-byte values through EndianSwap and reports failure as
 * false rather than an exception.
 */
#region Using Statements
using System;
using System.Text;
using System.IO;
#endregion

namespace DRARORO
{
	#region Class Declaration
	public class HPStream
	{
		#region Member Variables
		private FileStream mFileStream;
		private MemoryStream mMemoryStream;
		
		private BinaryWriter mWriter;
		private BinaryReader mReader;
		private UTF8Encoding mUTF8Encoding = new UTF8Encoding();
		#endregion Member Variables

		#region Constructor / Destructor
		public HPStream()
		{
		}		
		/// <summary>
		/// The finalizer closes whatever is still open when the object is collected.
		/// </summary>
		~HPStream()
		{
			CloseFile();
		}
		#endregion Constructor / Destructor

		#region Public Functions
		/// <summary>
		/// The fields keep their closed streams, so the object should not be read, written or
		/// seeked after this call.
		/// </summary>
		public void CloseFile()
		{
			if (mWriter != null)
			{
				mWriter.Close();
			}
			if (mReader != null)
			{
				mReader.Close();
			}
			if (mFileStream != null)
			{
				mFileStream.Close();
			}
			if(mMemoryStream != null)
			{
				mMemoryStream.Close();
			}			
		}
		/// <summary>
		/// The writer and reader share one MemoryStream and so one position: after writing, seek
		/// back before reading.
		/// </summary>
		public void OpenMemoryStream()
		{
			mMemoryStream = new MemoryStream();
			mWriter = new BinaryWriter(mMemoryStream);
			mReader = new BinaryReader(mMemoryStream);
		}
		/// <summary>
		/// A MemoryStream built over an existing array cannot grow, so writes past its length fail.
		/// </summary>
		public void OpenMemoryStream(byte[] bytes)
		{
			mMemoryStream = new MemoryStream(bytes);
			mWriter = new BinaryWriter(mMemoryStream);
			mReader = new BinaryReader(mMemoryStream);
		}
		/// <summary>
		/// Copies the whole buffer regardless of the current position. Returns null when no memory
		/// stream is open.
		/// </summary>
		public byte[] Data
		{
			get
			{
				if (mMemoryStream != null)
				{
					return mMemoryStream.ToArray();
				}
				return null;
			}
		}
		/// <summary>
		/// In write mode any existing file is deleted, missing directories are created and any
		/// exception returns false. In read mode a missing file returns false, exceptions are not
		/// caught, and only a reader is created.
		/// </summary>
		public bool OpenFile(string fileName, bool write)
		{
			if (write)
			{
				try
				{
					if (File.Exists(fileName))
					{
						File.Delete(fileName);
					}
					
					string directoryName = Path.GetDirectoryName(fileName);
					if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
					{
						Directory.CreateDirectory(directoryName);
					}
					mFileStream = new FileStream(fileName, FileMode.CreateNew);
					if (mFileStream != null)
					{
						mWriter = new BinaryWriter(mFileStream);
						
						return true;
					}
				}
				catch (UnauthorizedAccessException)
				{
					return false;
				}
				catch (Exception)
				{
					return false;
				}
			}
			else
			{
				if (File.Exists(fileName))
				{
					mFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
					if (mFileStream != null)
					{
						mReader = new BinaryReader(mFileStream);					
						return true;
					}
				}
			}
			
			return false;
		}	
		/// <summary>
		/// Returns 0 when nothing is open.
		/// </summary>
		public long GetOffset()
		{
			if (mMemoryStream != null)
			{
				return mMemoryStream.Position;
			}
			if (mFileStream != null)
			{
				return mFileStream.Position;
			}
			return 0;
		}
		public bool SeekRelative(long bytes)
		{
			if (mMemoryStream != null)
			{
				mMemoryStream.Seek(bytes, SeekOrigin.Current);
				return true;
			}
			if (mFileStream != null)
			{
				mFileStream.Seek(bytes, SeekOrigin.Current);
				return true;
			}
			return false;
		}
		public bool SeekAbsolute(long bytes)
		{
			if (mMemoryStream != null)
			{
				mMemoryStream.Seek(bytes, SeekOrigin.Begin);
				return true;
			}
			if (mFileStream != null)
			{
				mFileStream.Seek(bytes, SeekOrigin.Begin);
				return true;
			}
			return false;
		}
		public BinaryWriter Writer
		{
			get
			{
				return mWriter;
			}
		}
		public BinaryReader Reader
		{
			get
			{
				return mReader;
			}
		}	
		/// <summary>
		/// Returns 0 for memory streams.
		/// </summary>
		public long FileLength
		{
			get
			{
				if (mFileStream != null)
				{
					return mFileStream.Length;
				}	
				return 0;
			}
		}
		/// <summary>
		/// Dispatches on the runtime type of the boxed data, so on read the caller must pass a
		/// value of the wanted type, for example (object)0u to read a uint. Null, boxed enums and
		/// unlisted types return false without touching the stream. swapBytes must be the same for
		/// writing and reading.
		/// </summary>
		public bool ReadWrite(ref Object data, bool write, bool swapBytes)
		{
			if (data is string)
			{
				return ReadWriteString(ref data, write, swapBytes);
			}
			if (data is ulong)
			{
				return ReadWriteUInt64(ref data, write, swapBytes);	
			}
			if (data is long)
			{
				return ReadWriteInt64(ref data, write, swapBytes);
			}
			if (data is uint)
			{
				return ReadWriteUInt32(ref data, write, swapBytes);
			}
			if(data is ushort)
			{
				return ReadWriteUInt16(ref data,write,swapBytes);
			}
			if (data is int)
			{
				return ReadWriteInt32(ref data, write, swapBytes);
			}			
			if (data is short)
			{
				return ReadWriteInt16(ref data, write, swapBytes);
			}			
			if (data is double)
			{
				return ReadWriteDouble(ref data, write, swapBytes);
			}			
			if (data is float)
			{
				return ReadWriteFloat(ref data, write, swapBytes);
			}			
			if (data is bool)
			{
				return ReadWriteBool(ref data, write);
			}			
			if (data is byte)
			{
				return ReadWriteByte(ref data, write);
			}
			if (data is sbyte)
			{
				return ReadWriteSByte(ref data, write);
			}
			
			return false;
		}
		/// <summary>
		/// Single bytes, sbytes and bools have no byte order, so these routines take no swap flag.
		/// </summary>
		public bool ReadWriteByte(ref Object data, bool write)
		{
			try
			{
				if (write)
				{
					mWriter.Write(((byte)data));
				}
				else
				{
					data = mReader.ReadByte();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		public bool ReadWriteSByte(ref Object data, bool write)
		{
			try
			{
				if (write)
				{
					mWriter.Write(((sbyte)data));
				}
				else
				{
					data = mReader.ReadSByte();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}	
		/// <summary>
		/// On write the whole array is written and length is ignored. On read up to length bytes
		/// come back, fewer if the stream ends first.
		/// </summary>
		public bool ReadWriteBytes(ref byte[] data, int length, bool write)
		{
			try
			{
				if (write)
				{
					mWriter.Write(data);
				}
				else
				{
					data = mReader.ReadBytes(length);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}	
		public bool ReadWriteBool(ref Object data, bool write)
		{
			try
			{
				if (write)
				{
					mWriter.Write(((bool)data));
				}
				else
				{
					data = mReader.ReadBoolean();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}		
		/// <summary>
		/// Multi-byte values go through EndianSwap with swapBytes. Any exception, such as reading
		/// past the end, returns false.
		/// </summary>
		public bool ReadWriteFloat(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				if (write)
				{
					EndianSwap.WriteFloat(mWriter, ((float)data), swapBytes);
				}
				else
				{
					data = EndianSwap.ReadFloat(mReader, swapBytes);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}		
		public bool ReadWriteDouble(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				if (write)
				{
					EndianSwap.WriteDouble(mWriter, ((double)data), swapBytes);
				}
				else
				{
					data = EndianSwap.ReadDouble(mReader, swapBytes);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}		
		public bool ReadWriteInt16(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				if (write)
				{
					EndianSwap.WriteInt16(mWriter, ((short)data), swapBytes);
				}
				else
				{
					data = EndianSwap.ReadInt16(mReader, swapBytes);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}		
		public bool ReadWriteInt32(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				if (write)
				{
					EndianSwap.WriteInt32(mWriter, (Int32)data, swapBytes);
				}
				else
				{
					data = EndianSwap.ReadInt32(mReader, swapBytes);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}	
		public bool ReadWriteInt64(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				if (write)
				{
					EndianSwap.WriteInt64(mWriter, ((Int64)data), swapBytes);
				}
				else
				{
					data = EndianSwap.ReadInt64(mReader, swapBytes);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}	
		public bool ReadWriteUInt16(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				if (write)
				{
					EndianSwap.WriteUInt16(mWriter, ((ushort)data), swapBytes);
				}
				else
				{
					data = EndianSwap.ReadUInt16(mReader, swapBytes);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}		
		public bool ReadWriteUInt32(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				if (write)
				{
					EndianSwap.WriteUInt32(mWriter, ((uint)data), swapBytes);
				}
				else
				{
					data = EndianSwap.ReadUInt32(mReader, swapBytes);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}	
		public bool ReadWriteUInt64(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				if (write)
				{
					EndianSwap.WriteUInt64(mWriter, ((UInt64)data), swapBytes);
				}
				else
				{
					data = EndianSwap.ReadUInt64(mReader, swapBytes);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}		
		/// <summary>
		/// On read, the parsed string replaces data. On write, a data value that is not a string
		/// reaches EndianSwap as null.
		/// </summary>
		public bool ReadWriteString(ref Object data, bool write, bool swapBytes)
		{
			try
			{
				String str = data as String;
				
				if (write)
				{
					EndianSwap.WriteString(mWriter, str, swapBytes);
				}
				else
				{
					str = EndianSwap.ReadString(mReader, swapBytes);
					data = str;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		#endregion Public Functions
	}
	#endregion Class Declaration
}
