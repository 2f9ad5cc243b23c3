using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DRARORO.PackFiles;
using Array = System.Array;

namespace DRARORO
{
	namespace PackFiles
	{
		/// <summary>
		/// Contains information about a child file within a pack file.
		/// </summary>
		public class ChildFile
		{
			/// <summary>
			/// The parent pack file that contains this child file.
			/// </summary>
			public PackFile PackFile { get; set; }

			/// <summary>
			/// The name of the file without its extension.
			/// </summary>
			public string FileName { get; set; }

			/// <summary>
			/// The size in bytes when compressed.
			/// </summary>
			public uint SizePacked { get; set; }

			/// <summary>
			/// The raw size in bytes when uncompressed.
			/// </summary>
			public uint SizeRaw { get; set; }

			/// <summary>
			/// The time the file was last modified as stored in the file system.
			/// </summary>
			public DateTime LastWriteTime { get; set; }

			/// <summary>
			/// The beginning offset in bytes within the pack file to this file.
			/// </summary>
			public uint PackFileOffset { get; set; }

			/// <summary>
			/// The serializable class type hash code.  Used to check the type of
			/// the full asset without having to load the full file.
			/// </summary>
			public int ClassType { get; set; }

			/// <summary>
			/// A collection of file names that the corresponding asset file depends
			/// on.
			/// </summary>
			public List<string> Dependencies { get; set; }

			public bool IsCompressed { get { return ( SizeRaw != SizePacked ); } }

			/// <summary>
			/// Constructor
			/// </summary>
			public ChildFile()
			{
				FileName = "";
				SizePacked = 0;
				SizeRaw = 0;
				LastWriteTime = DateTime.MinValue;
				PackFileOffset = uint.MaxValue;
				ClassType = 0;
				Dependencies = new List<string>();
			}

			/// <summary>
			/// Retreives the full serializable asset that corresponds to this child
			/// file.
			/// </summary>
			/// <param name="obj">Output.  The serializable object.</param>
			/// <returns>True if the serializable was successfully loaded.</returns>
			public bool GetAsset( ref HPSerializable obj )
			{
				byte[] contents = GetContents();
				if( contents == null )
					return false;

				return HPSerializable.ImportFromBinaryBytes( ref obj, contents );
			}

			byte[] mContents = null;
			/// <summary>
			/// Returns a copy of the file's binary data.  May be cached.  If the
			/// file is not cached the file will be loaded in from the source pack
			/// file.
			/// </summary>
			/// <returns>A copy of the file's binary data as a byte array.</returns>
			public byte[] GetContents()
			{
				if( mContents == null && PackFile.PackFileSet.PackFileManager.PackFileReader != null )
					mContents = PackFile.PackFileSet.PackFileManager.PackFileReader.GetChildFileContent( this );
				return mContents;
			}
		}
	}
}
