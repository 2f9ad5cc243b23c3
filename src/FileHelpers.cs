/*
 * Static helpers for copying, renaming, deleting and touching files, checking locks and
 * timestamps, and recovering the on-disk spelling of paths on Windows. Copy, RenameFile and Touch
 * report problems through Output.Add using the sink in the static mOutput field, which the Output
 * property sets for the whole process. Many failures come back as a false result with a logged
 * message instead of an exception. GetWindowsPhysicalPath gets the stored casing of a path from
 * the kernel32 short and long path calls. GetProperCaseForFileName combines it with RemoveRootPath
 * to return a name relative to a root folder.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;

namespace DRARORO
{
	public class FileHelpers
	{
		/// <summary>
		/// Message sink passed to the Output.Add calls in Copy, RenameFile and Touch; Delete logs
		/// to ProcessUtils.Output instead.
		/// </summary>
		private static Output mOutput; 

		/// <summary>
		/// Both calls fill sb with the converted path and return its length, or the buffer size
		/// needed when sb is too small, or 0 on failure.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		private static extern uint GetLongPathName(string ShortPath, StringBuilder sb, int buffer);
		[DllImport("kernel32.dll")]
		private static extern uint GetShortPathName(string longpath, StringBuilder sb, int buffer);

		public static Output Output
		{
			get { return mOutput; }
			set { mOutput = value;  }
		}

		/// <summary>
		/// Attributes are not cleared here, so a read-only destination makes the copy fail.
		/// </summary>
		public static bool Copy( string srcFileName, string destFileName )
		{
			return Copy( srcFileName, destFileName, false );
		}

		/// <summary>
		/// Returns false with an error message when the source is missing, the two names are equal
		/// ignoring case, the destination is read only and clearAttributes is false, or the copy
		/// throws; success is logged.
		/// </summary>
		public static bool Copy( string srcFileName, string destFileName, bool clearAttributes )
		{
			if ( !File.Exists( srcFileName ) )
			{
				Output.Add( mOutput, Output.MessageType.Error, "Failed to copy " + srcFileName + " to " + destFileName + " because " + srcFileName + " doesn't exist!" );
				return false;
			}

			if ( srcFileName.Equals( destFileName, StringComparison.CurrentCultureIgnoreCase ) )
			{
				Output.Add( mOutput, Output.MessageType.Error, "Failed to copy " + srcFileName + " to " + destFileName + " because they are the same file!" );
				return false;
			}

			// Directory creation sits outside the try, so a failure to create the folder throws to
			// the caller instead of returning false.
			string destDir = Path.GetDirectoryName( destFileName );
			if ( !string.IsNullOrEmpty( destDir ) && !Directory.Exists( destDir ) )
			{
				Directory.CreateDirectory( destDir );
				Output.Add( mOutput, Output.MessageType.LogFile, "Created directory: " + destDir );
			}

			try
			{
				// File.Copy without overwrite throws if the destination exists, so an existing
				// target is deleted first, and a read-only target has its attributes reset before
				// it can be deleted.
				if ( File.Exists( destFileName ) )
				{
					if ( IsReadOnly( destFileName ) )
					{
						if ( clearAttributes )
						{
							File.SetAttributes( destFileName, FileAttributes.Normal );
						}
						else
						{
							Output.Add( mOutput, Output.MessageType.Error, "Failed to copy " + srcFileName + " to " + destFileName + " because " + destFileName + " is read only!" );
							return false;
						}
					}
					File.Delete( destFileName );
				}
				File.Copy(srcFileName, destFileName);
				// File.Copy carries the source's attributes over, so a read-only source gives a
				// read-only copy unless they are reset here.
				if (clearAttributes)
				{
					File.SetAttributes(destFileName, FileAttributes.Normal);
				}
			}
			catch ( Exception e )
			{
				Output.Add(  mOutput, Output.MessageType.Error, "Failed to copy " + srcFileName + " to " + destFileName + ". If the game is running it could be holding on to this file at the moment.");
				Output.Add(  mOutput, Output.MessageType.LogFile, e.ToString() );
				return false;
			}
			Output.Add( mOutput, Output.MessageType.LogFile, "Copied " + srcFileName + " to " + destFileName );
			return true;
		}

		public static bool RenameFile(string oldFileName, string newFileName)
		{
			if (!File.Exists(oldFileName))
			{
				Output.Add(mOutput, Output.MessageType.Error, "Could not find file \"" + oldFileName + "\" to do a rename.");
				return false;
			}

			if (oldFileName == newFileName)
			{
				return true; //Nothing to do.
			}

			// Names that differ only in case are the same file on a case-insensitive file system,
			// so deleting newFileName would delete the source; the move then only changes the
			// casing. Otherwise any existing target is removed because File.Move fails when the
			// destination exists.
			if (!oldFileName.Equals(newFileName, StringComparison.CurrentCultureIgnoreCase))
			{
				File.Delete(newFileName);
			}
			File.Move(oldFileName, newFileName);
			Output.Add(mOutput, Output.MessageType.LogFile, "Renamed \"" + oldFileName + "\" to \"" + newFileName + "\"");

			return true;
		}

		/// <summary>
		/// A missing file counts as not read only.
		/// </summary>
		public static bool IsReadOnly( string fileName )
		{
			if ( File.Exists( fileName ) )
			{
				FileAttributes attributes = File.GetAttributes( fileName );
				return ( ( attributes & FileAttributes.ReadOnly ) > 0 );
			}
			return false;
		}

		/// <summary>
		/// Tries an exclusive read open; any IOException, including FileNotFoundException for a
		/// missing file, gives false, while other exceptions such as UnauthorizedAccessException
		/// reach the caller.
		/// </summary>
		public static bool IsFileAvailable( string file )
		{
			FileInfo f = new FileInfo(file);
			FileStream stream = null;
			try
			{
				stream = f.Open(FileMode.Open, FileAccess.Read, FileShare.None);
			}
			catch (IOException)
			{
				return false;
			}
			finally
			{
				// The probe stream is closed so the check itself does not leave the file locked.
				if (stream != null)
					stream.Close();
			}

			//file is not locked
			return true;
		}

		public static void ClearReadOnlyFlag( string fileName )
		{
			if ( File.Exists( fileName ) )
			{
				FileAttributes attributes = File.GetAttributes( fileName );
				if ( ( attributes & FileAttributes.ReadOnly ) > 0 )
				{
					// Only the read-only bit is cleared; other attributes such as hidden are kept,
					// unlike the Normal reset used by Copy and Delete.
					File.SetAttributes( fileName, attributes & ~FileAttributes.ReadOnly );
				}
			}
		}

		/// <summary>
		/// Negative when fileName1 was written earlier; a missing file reads as DateTime.MinValue,
		/// so it sorts before any existing file and two missing files compare equal.
		/// </summary>
		public static int CompareLastWriteTime( string fileName1, string fileName2 )
		{
			return GetLastWriteTime( fileName1 ).CompareTo( GetLastWriteTime( fileName2 ) );
		}

		public static DateTime GetLastWriteTime( string fileName )
		{
			DateTime date = DateTime.MinValue;
			if ( File.Exists( fileName ) )
			{
				date = File.GetLastWriteTime( fileName );
			}
			return date;
		}

		//Removes the root path and returns the subpath from the fileName.
		public static string RemoveRootPath( string fileName, string root )
		{
			// An empty root means the name is already relative, so it is returned as is.
			if ( root == "" )
			{
				return fileName;
			}
			try
			{
				string full = Path.GetFullPath( fileName );
				string rootFull = Path.GetFullPath( root );
				// Both sides are made absolute before the prefix test; for example
				// C:\Game\Data\a.txt under root C:\Game gives Data\a.txt once the leading
				// separator is stripped.
				if ( full.StartsWith( rootFull, StringComparison.CurrentCultureIgnoreCase ) )
				{
					string partialPath = full.Substring( rootFull.Length );
					while ( partialPath.StartsWith( @"\" ) || partialPath.StartsWith( @"/" ) )
					{
						partialPath = partialPath.Substring( 1 );
					}
					return partialPath;
				}
			}
			catch ( Exception )
			{
			}
			// Null means the file is not under root or one of the paths could not be resolved.
			return null;
		}

		//Returns the path and name of the file without the Extension.
		public static string GetFullPathWithoutExtension( string fileName )
		{
			try
			{
				// For data\foo.txt with current directory C:\Work this gives C:\Work\data\foo; an
				// invalid path gives null.
				return Path.Combine( Path.GetDirectoryName( Path.GetFullPath( fileName ) ), Path.GetFileNameWithoutExtension( fileName ) );
			}
			catch ( Exception )
			{
			}
			return null;
		}

		public static string GetWindowsPhysicalPath( string path )
		{
			StringBuilder builder = new StringBuilder( 255 );

			// names with long extension can cause the short name to be actually larger than
			// the long name.
			GetShortPathName( path, builder, builder.Capacity );

			// Converting to the short 8.3 form and back makes Windows rebuild each part of the
			// path with its stored casing.
			path = builder.ToString();

			uint result = GetLongPathName( path, builder, builder.Capacity );

			// A result below capacity is the copied length, and the first character, usually the
			// drive letter, is lower-cased; a larger result is the buffer size needed and is
			// handled below.
			if ( result > 0 && result < builder.Capacity )
			{
				//Success retrieved long file name
				builder[ 0 ] = char.ToLower( builder[ 0 ] );
				return builder.ToString( 0, (int)result );
			}

			if ( result > 0 )
			{
				//Need more capacity in the buffer
				//specified in the result variable
				builder = new StringBuilder( (int)result );
				result = GetLongPathName( path, builder, builder.Capacity );
				builder[ 0 ] = char.ToLower( builder[ 0 ] );
				return builder.ToString( 0, (int)result );
			}

			// Null when the long-name lookup returns 0.
			return null;
		}

		/// <summary>
		/// Returns fileName in its on-disk casing, relative to path, or the input unchanged when no
		/// matching file is found.
		/// </summary>
		public static string GetProperCaseForFileName( string fileName, string path )
		{
			if ( File.Exists( Path.Combine( path, fileName ) ) )
			{
				string fullPath = Path.GetFullPath( Path.Combine( path, fileName ) );
				string windowsPhysicalPath = GetWindowsPhysicalPath( fullPath );
				if ( windowsPhysicalPath != null )
				{
					return RemoveRootPath( windowsPhysicalPath, path );
				}
			}

			// Fallback: puts an underscore before each upper-case letter that follows a lower-case
			// one and lower-cases the rest, keeping any subfolder, so MyFile.txt is looked up as
			// my_file.txt and ABCDef as abcdef.
			if ( fileName.Length > 0 )
			{
				// Since our file's don't exist anymore convert the file name to lower case with underscores between words.
				string fixedFileName = Path.GetFileNameWithoutExtension( fileName );
				string newFileName = "";
				bool previousWasLowerCase = false;
				for ( int i = 0; i < fixedFileName.Length; ++i )
				{
					bool isUpperCase = char.IsUpper( fixedFileName[ i ] );
					if ( previousWasLowerCase )
					{
						if ( isUpperCase )
						{
							newFileName += '_';
						}
					}
					newFileName += char.ToLower( fixedFileName[ i ] );
					// Digits and symbols are neither lower nor upper, so they reset the flag: a1B
					// becomes a1b with no underscore.
					previousWasLowerCase = char.IsLower( fixedFileName[ i ] );
				}

				string lcFileName = Path.Combine( Path.GetDirectoryName( fileName ), newFileName + Path.GetExtension( fileName ) );
				string lcFullPath = Path.GetFullPath( Path.Combine( path, lcFileName ) );

				if ( File.Exists( lcFullPath ) )
				{
					string windowsPhysicalPath = GetWindowsPhysicalPath( lcFullPath );
					if ( windowsPhysicalPath != null )
					{
						return RemoveRootPath( windowsPhysicalPath, path );
					}
				}
			}
			return fileName;
		}

		public static bool Touch( string fileName )
		{
			if ( !File.Exists( fileName ) )
			{
				Output.Add( mOutput, Output.MessageType.Error, "Cannot touch file \"" + fileName + "\". It does not exist." );
				return false;
			}

			try
			{
				// The first byte is written back over itself, so the last-write time changes while
				// the content stays the same; an empty file has no byte to rewrite, so its
				// timestamp is set directly.
				FileStream fs = File.Open( fileName, FileMode.Open );
				fs.Seek( 0, SeekOrigin.Begin );
				int b = fs.ReadByte();
				if ( b >= 0 )
				{
					fs.Seek( 0, SeekOrigin.Begin );
					fs.WriteByte( (byte)b );
				}
				fs.Close();
				if ( b < 0 )
				{
					File.SetLastWriteTime( fileName, DateTime.Now );
				}

				return true;
			}
			catch ( UnauthorizedAccessException )
			{
				// An UnauthorizedAccessException from the open is reported as a read-only file.
				Output.Add( mOutput, Output.MessageType.Error, "Failed to touch file \"" + fileName + "\". It is read only." );
				return false;
			}
			catch ( IOException e )
			{
				Output.Add( mOutput, Output.MessageType.Error, "Failed to touch file \"" + fileName + "\". " + e.Message );
				return false;
			}
		}

		/*
		 * Creates the specified directory hierarchy. Current directories
		 * will be left in tact, and additional directories will be created
		 * to complete the hierarchy.
		 * If clearOutIfExists is set to true and the directory exists it will
		 * delete all files and directories it contains.
		 * returns true if the directory was created, false otherwise
		 */
		public static bool CreateDirectory( string path, bool clearOutIfExists = false )
		{
			// Returns true only when a directory was created or recreated; an existing directory
			// without clearOutIfExists is left alone and gives false.
			if ( Directory.Exists( path ) )
			{
				if ( clearOutIfExists )
				{
					// The access rules are captured before the recursive delete and given to the
					// new directory, so clearing it keeps its permissions.
					DirectorySecurity ds = Directory.GetAccessControl( path );
					Directory.Delete( path, true );
					Directory.CreateDirectory( path, ds );
					return true;
				}

				return false;
			}

			Directory.CreateDirectory( path );
			return true;
		}

		/*
		 * returns true if file was opened and deleted, even if it needed
		 * to update Perforce
		 */
		public static bool Delete( string fileName, Perforce p4 = null, string changelistID = "" )
		{
			// Perforce is tried first; when its delete succeeds and the file is gone, nothing more
			// is done, otherwise the local delete below runs.
			if ( p4 != null )
			{
				if ( p4.DeleteFile( fileName, changelistID, false ) )
				{
					// Check to see if the file is still here, P4 doesn't actually delete read only files
					//	just syncs them down to the version just before being deleted.
					if ( !File.Exists( fileName ) )
					{
						return true;
					}
				}
			}

			try
			{
				if ( File.Exists( fileName ) )
				{
					// Attributes are reset to Normal so a read-only file can be deleted; a missing
					// file is skipped and still counts as success.
					File.SetAttributes( fileName, FileAttributes.Normal );
					File.Delete( fileName );
				}
			}
			catch ( Exception e )
			{
				if ( e is UnauthorizedAccessException )
				{
					Output.Add( ProcessUtils.Output, Output.MessageType.Error, "Can't delete " + fileName + " because it is read only. Is it checked out in Perforce?" );
				}
				else if ( e is IOException )
				{
					Output.Add( ProcessUtils.Output, Output.MessageType.Error, "Can't delete " + fileName + ". Make sure the game is not running." );
				}
				else
				{
					Output.Add( ProcessUtils.Output, Output.MessageType.Error, "Can't delete " + fileName + ". " + e.ToString() );
				}
				return false;
			}

			return true;
		}
	}
}
