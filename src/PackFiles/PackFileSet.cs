using System;
using System.Collections.Generic;

namespace DRARORO.PackFiles
{
	/// <summary>
	/// The pack files listed by one index file (name0000.hpz): name1..nameN.hpz.
	/// </summary>
	public class PackFileSet
	{
		private List<PackFile> mPackFiles = new List<PackFile>();

		public string Name { get; set; }
		public bool IncludeRad { get; set; }
		public DateTime TimeStamp { get; set; }
		public PackFileManager PackFileManager { get; set; }

		public void AddPackFile(PackFile packFile)
		{
			mPackFiles.Add(packFile);
			packFile.PackFileSet = this;
		}

		/// <summary>
		/// The child files of every pack file of the set whose name matches expression ('*' and '?' wildcards).
		/// </summary>
		public List<ChildFile> FindChildFilesByName(string expression)
		{
			List<ChildFile> childFiles = new List<ChildFile>();
			foreach (PackFile packFile in mPackFiles)
			{
				childFiles.AddRange(packFile.FindChildFilesByName(expression));
			}
			return childFiles;
		}
	}

	/// <summary>
	/// Writes pack files; the editor only reads them, so nothing implements it.
	/// </summary>
	public interface IPackFileWriter
	{
	}
}
