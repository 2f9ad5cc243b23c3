/*
 * Describes one pack file within a set: its index, id, preload flag and size, plus the child files
 * it holds, which can be found by wildcard name.
 */
using System;
using System.Xml.Serialization;

using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DRARORO.PackFiles
{
	//======================================
	// PackFile
	//======================================	
	public class PackFile
	{		
		private List<ChildFile> mChildFiles = new List<ChildFile>();

		public PackFile()
		{
			PackFileSet = null;
			Index = 255;
			Id = "";
			Preload = false;
	        Size = 0;
		}

        public PackFileSet PackFileSet
		{
			get;
			set;
		}

		public ushort Index
		{
			get;
			set;
		}

        public string Id
		{
			get;
			set;
		}

		public bool Preload
		{
			get;
			set;
		}

		public UInt32 Size
		{
			get;
			set;
		}

		public void AddChildFile(ChildFile childFile)
		{
			mChildFiles.Add(childFile);
			childFile.PackFile = this;
		}

		public List<ChildFile> FindChildFilesByName(string expression)
		{
			// Turns a wildcard into an anchored regex where * matches any run, ? matches one
			// character and everything else is literal; "a*.x?" becomes ^a.*\.x.$ and matches
			// "abc.xy".
			string newExpression = "^" + Regex.Escape(expression).Replace(@"\*", @".*").Replace(@"\?", @".") + "$";
			List<ChildFile> childFiles = new List<ChildFile> ();
			foreach (ChildFile childFile in mChildFiles)
			{
				Regex reg = new Regex(newExpression);
				if (reg.IsMatch(childFile.FileName))
				{
					childFiles.Add(childFile);
				}
			}
			return childFiles;
		}

        public string GetPackFileNameWithoutExtension()
        {
            // Index is padded to four digits, so set name "Maps" with index 7 gives "Maps0007";
            // PackFileSet must be assigned first, since the constructor leaves it null.
            return PackFileSet.Name + Index.ToString("0000");
        }
	}
}
