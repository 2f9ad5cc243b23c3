/*
 * Adds no fields of its own. It wraps the data of HPMessageData_PropagatedMessage in a record
 * carrying this class's version and type hash, so a load fails when the stream holds a different
 * type. SerializeMember and both XML methods forward to the base class, and the XML form nests the
 * base data under a "base" child.
 */
using System.CodeDom;
using DRARORO;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Xml;

namespace DRARORO
{
	public class HPMessageData_AwardBonusFlash : HPMessageData_PropagatedMessage

	{
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode { get { return 876213999; } }
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode { get { return 876213999; } }
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticDisplayName { get { return ""; } }
		protected override bool Serialize(HPSerializationContext	context
																					, HPStream							stream
																					, bool									save)
		{
			bool success				= true;

			long classStartOffset = stream.GetOffset();
			int hashCode = StaticClassHashCode;
			// The version sits in the top 8 bits and the size in the low 24; the size stays zero
			// until the save pass patches it.
			uint classVersion = StaticClassVersion << 24;
			if (success) { success = Serialize<uint>(context, stream, save, ref classVersion); }
			uint classLoadingVersion	= classVersion >> 24;
			uint classTotalSize				= classVersion & 0x00ffffff;
			if (success) { success = Serialize<int>(context, stream, save, ref hashCode); }
			if (!save)
			{
				// On a mismatch success goes false, the base data is not read, and the size check
				// below skips to the end of the record.
				if (classLoadingVersion != StaticClassVersion || hashCode != StaticClassHashCode) { success = false; }
			}
			if (success) { success = base.Serialize(context, stream, save); }
			long classEndOffset = stream.GetOffset();
			long classActualSize = classEndOffset - classStartOffset;
			if (save)
			{
				// For example, version 0 and a 40-byte record give 0x00000028. The size counts
				// from the start of the header and must stay below 2^24.
				classVersion = ClassVersion << 24 | (uint) classActualSize;
				// Overwrites the placeholder header, then seeks back so the next object is written
				// after this one.
				stream.SeekAbsolute(classStartOffset);
				Serialize<uint>(context, stream, save, ref classVersion);
				stream.SeekAbsolute(classEndOffset);
			}
			if (!save && classTotalSize != classActualSize)
			{
				// Moves the stream to the stored end of the record so the caller can keep reading.
				stream.SeekAbsolute(classStartOffset + classTotalSize);
				success = false;
			}
			return success;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
				{
					bool success = true;
					foreach (XmlNode child in node.ChildNodes)
					{
						// The &= lets every child of "base" be applied even after one of them
						// fails.
						success &= base.SerializeMemberFromXml(context, child);
					}
					return success;
				}
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// Xref is written only for objects with more than one reference.
			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }
			success = (success && base.SerializeToXml(context, "base"));
			context.XmlWriter.WriteEndElement();
			return success;
		}
	}
}
