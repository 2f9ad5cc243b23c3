/*
 * Gives a message type with no fields of its own a binary and an XML form. The binary path wraps
 * the base class's data in a header made of a packed version/size word and a class hash. The XML
 * path nests the base data under a "base" element. On save, the header goes out with a size of
 * zero, the base data follows, and the header is then rewritten with the measured size. On load,
 * the header is checked against this class's static version and hash, and the bytes consumed are
 * checked against the recorded size. Each instance identity property returns its static
 * counterpart's constant, and every one is hidden from property grids.
 */
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
public class HPMessageData_NetworkGameVersionMismatch : HPMessageData_NetworkBase
{
	
	[Browsable(false)]
	public override int ClassHashCode { get { return HPMessageData_NetworkGameVersionMismatch.StaticClassHashCode; } }
	[Browsable(false)]
	public override uint ClassVersion { get { return HPMessageData_NetworkGameVersionMismatch.StaticClassVersion; } }
	[Browsable(false)]
	public override string FileExtension { get { return HPMessageData_NetworkGameVersionMismatch.StaticFileExtension; } }
	[Browsable(false)]
	public override string DisplayName { get { return HPMessageData_NetworkGameVersionMismatch.StaticDisplayName; } }
	
	[Browsable(false)]
	public static int StaticClassHashCode { get { return -176453235; } }
	[Browsable(false)]
	public static uint StaticClassVersion { get { return 0; } }
	[Browsable(false)]
	public static string StaticFileExtension { get { return ""; } }
	[Browsable(false)]
	public static string StaticDisplayName { get { return ""; } }

	protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
	{
		bool passed = true;
		long objOffsetStart = stream.GetOffset();
		int classHashCode = HPMessageData_NetworkGameVersionMismatch.StaticClassHashCode;
		// Header word layout: version in the top 8 bits, object size in bytes in the low 24. On
		// save the size starts at 0 as a placeholder; a version-0 object of 40 bytes ends up as
		// 0x00000028.
		uint versionBitFieldSize = ((HPMessageData_NetworkGameVersionMismatch.StaticClassVersion << 24));
		if (passed) passed = Serialize<uint>(context, stream, save, ref versionBitFieldSize);
				uint version = versionBitFieldSize >> 24;
		uint bitFieldSize = versionBitFieldSize & 0x00ffffff;
		if (passed) passed = Serialize<int>(context, stream, save, ref classHashCode);

		if (!save) // loading
		{
			// A stream written with another version byte or hash is rejected here, and
			// base.Serialize is then skipped.
			if (version != HPMessageData_NetworkGameVersionMismatch.StaticClassVersion || classHashCode != HPMessageData_NetworkGameVersionMismatch.StaticClassHashCode)
				passed = false;
		}
		// after loading, or prior to saving, we must ensure all pointers are valid:
		if (passed) passed = base.Serialize(context, stream, save);
		long objOffsetEnd = stream.GetOffset();
		long sizeCalc = objOffsetEnd - objOffsetStart;
		if (save)
		{
			// The measured size runs from the first header byte to the end of the base data, so it
			// includes the header itself.
			versionBitFieldSize = (ClassVersion<<24) | (uint)sizeCalc;
			stream.SeekAbsolute(objOffsetStart);
			Serialize<uint>(context, stream, save, ref versionBitFieldSize);
			stream.SeekAbsolute(objOffsetEnd);
		}
		// If the bytes consumed differ from the recorded size, the stream is moved to where the
		// header says the object ends, so the caller's next read begins after this object even
		// though the load failed.
		if (!save && bitFieldSize != sizeCalc)
		{
			stream.SeekAbsolute(objOffsetStart + bitFieldSize);
			passed = false;
		}
		return passed;
	}
	public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
	{
		return base.SerializeMember(context, memberName, stream, save);
	}
	protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
	{
		switch (node.Name)
		{
			case "base":
			{ // first assume base object is all members:
				bool passed = true;
				// Uses &= instead of && so every child is still handed to the base class after one
				// of them fails.
				foreach (XmlNode childNode in node.ChildNodes)
					passed &= base.SerializeMemberFromXml(context, childNode);
				return passed; // if it's legacy uncomment, we'll just ignore it.
			}
			default:
				return base.SerializeMemberFromXml(context, node);
		}
	}
	protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
	{
		bool passed = true;
		context.XmlWriter.WriteStartElement(nodeName);
		if (RefCount > 1) // define it once, refer to it multiple times
			context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
		passed = passed && base.SerializeToXml(context, "base");
		context.XmlWriter.WriteEndElement(); // end HPMessageData_NetworkGameVersionMismatch
		return passed;
	}
}
}
