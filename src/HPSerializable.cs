/*
 * Holds the state shared by every serializable object. The static part covers maps between integer
 * ids, types and class names with a lock object beside them, a shared output target and a random
 * source. Each instance keeps its parent links and its unrecognized XML nodes.
 */
using Microsoft.CSharp;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text;
using System.Xml;
namespace DRARORO
{
	public partial class HPSerializable : IHasParent
	{
		public delegate void memberChanged(object sender, MemberChangedEventArgs e);
		private static uint cMaxVersionNumber = 65535u;
		private static Dictionary<int, Type> mTypeClassMap = null;
		private static Dictionary<string, int> mClassNameToIdMap = null;
		private static object mTypeClassLock = new object();
		private static UTF8Encoding mUTF8Encoding = new UTF8Encoding();
		public static bool mPersistUnrecognizedXmlNodes = false;
		protected static Output mOutput = null;
		private static Random mRandom = new Random();
		private List<ParentData> mParents = new List<ParentData>();
		private List<XmlNode> mUnrecognizedXmlNodes = new List<XmlNode>();
		protected int mLoadedClassHashCode = -1;
		/// <summary>
		/// Static, so one Output value is shared by every instance and every subclass.
		/// </summary>
		public static Output Output
		{
			get { return mOutput; }
			set { mOutput = value; }
		}
		public HPSerializable()
		{
		}
	}
}
