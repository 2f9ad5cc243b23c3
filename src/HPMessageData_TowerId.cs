/*
 * Provides binary and XML framing for this message type around its HPMessageData_PropagatedMessage
 * base data, with no members of its own. Serialize writes a packed version-and-size header, then
 * the type hash, then the base data, and on save it goes back to store the real block size. On
 * load, a wrong version or hash, or a size that does not match the bytes read, yields false, and
 * the stream is set to the stored block end. Member-by-name requests go to the base class
 * unchanged, and XML nests the base data in a "base" element.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Xml;

namespace DRARORO {
public class HPMessageData_TowerId : HPMessageData_PropagatedMessage {


	[Browsable(false)]
	public override int ClassHashCode {
		get {
			return 876343958;
		}
	}


	[Browsable(false)]
	public override uint ClassVersion {
		get {
			return 0;
		}
	}


	[Browsable(false)]
	public override String FileExtension {
		get {
			return "";
		}
	}


	[Browsable(false)]
	public override String DisplayName {
		get {
			return "";
		}
	}


	[Browsable(false)]
	public static new int StaticClassHashCode {
		get {
			return 876343958;
		}
	}


	[Browsable(false)]
	public static new uint StaticClassVersion {
		get {
			return 0;
		}
	}


	[Browsable(false)]
	public static new String StaticFileExtension {
		get {
			return "";
		}
	}


	[Browsable(false)]
	public static new String StaticDisplayName {
		get {
			return "";
		}
	}


	protected override bool Serialize( HPSerializationContext context,
	                                   HPStream stream, bool save ) {

		bool success = true;
		long startOffset = stream.GetOffset();

		// explicit copy of hash code
		int hashCode = StaticClassHashCode;

		// explicit copy of class version
		uint version = StaticClassVersion << 24;

		if (success) success = Serialize( context, stream, save, ref version );
		uint serializedVersion = version >> 24;
		// The header's low 24 bits give the block length; a value of 0x00000020 means version 0
		// and 32 bytes.
		uint fixupOffset = version & 0x00FFFFFF;

		if (success) success = Serialize( context, stream, save, ref hashCode );
		// This check applies only when loading; a failure here skips the base data read.
		if (save == false) {

			if (serializedVersion != StaticClassVersion ||
			    hashCode != StaticClassHashCode) {

				success = false;
			}
		}

		if (success) success = base.Serialize( context, stream, save );

		long endOffset = stream.GetOffset();
		long blockSize = endOffset - startOffset;
		if (save == true) {
			// The placeholder header is rewritten with the measured size, and the stream is then
			// restored to the block's end.
			version = (ClassVersion << 24) | (uint)blockSize;
			stream.SeekAbsolute( startOffset );
			Serialize( context, stream, save, ref version );
			stream.SeekAbsolute( endOffset );
		}

		if (save == false && fixupOffset != blockSize) {

			// make sure that we're at the correct position, even if the code
			// when wrong and didn't actually read all serialized members.
			stream.SeekAbsolute( startOffset + fixupOffset );
			success = false;
		}

		return success;
	}


	public override bool SerializeMember( HPSerializationContext context, string memberName,
	                                      HPStream stream, bool save ) {

		return base.SerializeMember( context, memberName, stream, save );
	}


	protected override bool SerializeMemberFromXml ( HPSerializationContext context,
	                                                 XmlNode node ) {

		switch (node.Name) {
		case "base":

			bool success = true;
			foreach (XmlNode subNode in node.ChildNodes)
				success &= base.SerializeMemberFromXml( context, subNode );

			return success;
		default:
			return base.SerializeMemberFromXml( context, node );
		}
	}


	protected override bool SerializeToXml( HPSerializationContext context,
	                                        string nodeName ) {

		bool success = true;


		context.XmlWriter.WriteStartElement( nodeName );

		// Xref is emitted only when more than one reference holds this object.
		if (RefCount > 1)
			context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );

		success = success && base.SerializeToXml( context, "base" );

		context.XmlWriter.WriteEndElement(); // nodeName

		return success;
	}


} // class HPMessageData_TowerId


} // namespace DRARORO
