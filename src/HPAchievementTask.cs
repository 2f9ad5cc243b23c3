/*
 * Serves as a base for achievement tasks (CurrentMissionAchievementTask derives from it). It has
 * no fields of its own but still takes part in serialization. Serialize wraps the HPSerializable
 * base data in a block with its own version and hash header. A derived task's block therefore
 * holds this block, which holds the base one. SerializeMember sends every name to the base. The
 * XML methods pass the contents of a "base" element through to HPSerializable.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	// -------------------------------------------------------------------------------- 
	public class HPAchievementTask : HPSerializable
	{
		#region Variables
		#region Public
        // ------------------------------------------------------------------------
        [Browsable(false)]
        public override int ClassHashCode { get { return unchecked((int)0xb747a35d); } }
        // ------------------------------------------------------------------------
        [Browsable(false)]
		public override UInt32 ClassVersion { get { return 5; } }
        // ------------------------------------------------------------------------
        [Browsable(false)]
		public override String FileExtension { get { return ""; } }
        // ------------------------------------------------------------------------
        [Browsable(false)]
		public override String DisplayName { get { return ""; } }
        // ------------------------------------------------------------------------
        [Browsable(false)]
		public static int StaticClassHashCode { get { return unchecked((int)0xb747a35d); } } 
        // ------------------------------------------------------------------------
        [Browsable(false)]
		public static UInt32 StaticClassVersion { get { return 5; } }
        // ------------------------------------------------------------------------
        [Browsable(false)]
		public static String StaticFileExtension { get { return ""; } }
        // ------------------------------------------------------------------------
        [Browsable(false)]
		public static String StaticDisplayName { get { return ""; } }
		#endregion
		#endregion
		#region Methods
		#region Public
		// ------------------------------------------------------------------------
		protected override Boolean Serialize(HPSerializationContext context, HPStream stream, Boolean save)
		{
			Boolean retVal = true;
			// store position
			long classStartOffset = stream.GetOffset();

			// Serialize magic cookie
			Int32 cookie = StaticClassHashCode;
			// The class version goes in the top 8 bits, and the low 24 bits are later set to the
			// block size: version 5 starts as 0x05000000.
			UInt32 version = StaticClassVersion << 24;
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref version);
			}
			// On load, for a stored 0x05000020, saveVersion is 5 and fixupOffset is 0x20 = 32
			// bytes.
			UInt32 saveVersion = version >> 24;
			UInt32 fixupOffset = version & 0xffffff;

			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref cookie);
			}

			// A version other than 5, or a different hash, fails the load, and the base block is
			// then skipped.
			if (false == save)
			{
				// check machine type
				if (saveVersion != StaticClassVersion || cookie != StaticClassHashCode)
				{
					retVal = false;
				}
			}
			// init members if needed
			// serialize members
			if (retVal)
			{
				// The only content is the nested base block, so the block size is this header plus
				// the base class's own block.
				retVal = base.Serialize(context, stream, save);
			}
			// updated size
			long classCurrentOffset = stream.GetOffset();
			long classSize = classCurrentOffset - classStartOffset;
			if (save)
			{
				// Patches the header with the measured size, then seeks back to the end so that a
				// derived class's fields are not overwritten.
				version = (ClassVersion << 24) | (UInt32)classSize;
				stream.SeekAbsolute(classStartOffset);
				Serialize(context, stream, save, ref version);
				stream.SeekAbsolute(classCurrentOffset);
			}
			if (false == save)
			{
				// On a mismatch, the stream jumps to the stored end of the block so that the
				// derived class's own fields, which follow it, can still be found.
				if (fixupOffset != classSize)
				{
					// size mismatch: seek to fixup offset (recover from serialization mismatch)
					stream.SeekAbsolute(classStartOffset + fixupOffset);
					retVal = false;
				}
			}
			return retVal;
		}
		
		// ------------------------------------------------------------------------
		public override Boolean SerializeMember(HPSerializationContext context, string memberName, HPStream stream, Boolean save)
		{
			// This class has no members of its own, so every name goes straight to the base class.
			return base.SerializeMember(context, memberName, stream, save);
		}

		// ------------------------------------------------------------------------
		protected override Boolean SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
					Boolean retVal = true;
					// Each child of a "base" element is handed to HPSerializable; the &= still
					// runs every child and returns false if any failed.
					foreach (XmlNode child in node.ChildNodes)
					{
						retVal &= base.SerializeMemberFromXml(context, child);
					}
					return retVal;
			}
			return base.SerializeMemberFromXml(context, node);
		}

		// ------------------------------------------------------------------------
		protected override Boolean SerializeToXml(HPSerializationContext context, string nodeName)
		{
			Boolean retVal = true;
			// Start node for this class
			context.XmlWriter.WriteStartElement(nodeName);
			if (1 < RefCount)
			{
				context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
			}
			// Base data is written as a nested "base" element; this element is what
			// SerializeMemberFromXml unwraps.
			retVal = retVal && base.SerializeToXml(context, "base");
			// Close node for this class
			context.XmlWriter.WriteEndElement();
			return retVal;
		}
		#endregion 
		#endregion
	}
}
