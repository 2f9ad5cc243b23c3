/*
 * Holds four float score and interest constants and saves or loads them as a binary record or as
 * XML elements. Serialize reserves a header word that packs the version with the record size,
 * writes or checks a class hash code, handles the fields in alphabetical order and then the base
 * class. On save it patches the real size into the header. On load it skips past a record whose
 * stored size does not match what was read. SerializeMember picks one field by name, and the XML
 * methods use the property names as element names.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	/// <summary>
	/// The binary methods touch the backing fields directly by ref, so only the XML load goes
	/// through the property setters.
	/// </summary>
	public class MountainClimber : HPSerializable
	{
		// Members added/changed in version 0 of format
		private float _mHousingCoreValueConstant = 1.0f;
		[DisplayName("Housing Core Value Constant"), Description("Score multiplier on the number of cores in the house."), PropertySortOrder(0)]
		public float mHousingCoreValueConstant { get { return _mHousingCoreValueConstant; } set { _mHousingCoreValueConstant = value; } }

		private float _mInterestMultiplier = 1.0f;
		[DisplayName("Interest Multiplier"), Description("Overall interest multiplier."), PropertySortOrder(2)]
		public float mInterestMultiplier { get { return _mInterestMultiplier; } set { _mInterestMultiplier = value; } }

		/// <summary>
		/// Starts at 0.5 and the others at 1.0 or 0.1; a failed load leaves unread fields at
		/// whatever value they already held.
		/// </summary>
		private float _mLooseCoreValueConstant = 0.5f;
		[DisplayName("Loose Core Value Constant"), Description("Score multiplier on the number of cores that are loose in the level."), PropertySortOrder(1)]
		public float mLooseCoreValueConstant { get { return _mLooseCoreValueConstant; } set { _mLooseCoreValueConstant = value; } }

		private float _mScoreMultiplier = 0.1f;
		[DisplayName("Score Multiplier"), Description("Overall score multiplier."), PropertySortOrder(3)]
		public float mScoreMultiplier { get { return _mScoreMultiplier; } set { _mScoreMultiplier = value; } }


		// HPBase virtual functions
		[Browsable(false)]
		public override int    ClassHashCode { get { return MountainClimber.StaticClassHashCode; } }
		[Browsable(false)]
		public override uint   ClassVersion  { get { return MountainClimber.StaticClassVersion;  } }
		[Browsable(false)]
		public override string FileExtension { get { return MountainClimber.StaticFileExtension; } }
		[Browsable(false)]
		public override string DisplayName   { get { return MountainClimber.StaticDisplayName;   } }

		// Static versions of above for easy access
		[Browsable(false)]
		public static int    StaticClassHashCode { get { return -1834361863; } }
		/// <summary>
		/// On load, a stored version other than this one makes Serialize fail; the value also fills
		/// the top 8 bits of the saved header.
		/// </summary>
		[Browsable(false)]
		public static uint   StaticClassVersion  { get { return 0; } }
		[Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }
		[Browsable(false)]
		public static string StaticDisplayName   { get { return ""; } }


		// Virtual function overloads
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;

			// Make note of current stream offset for possible use later
			long startStreamOffset = stream.GetOffset();

			// Class info
			int  inClassHashCode = MountainClimber.StaticClassHashCode;
			// Version in bits 24-31, size 0 for now; the size is only known after the fields and
			// base are written.
			uint inClassVersion  = MountainClimber.StaticClassVersion << 24;

			// Class version and size
			if(success) success &= Serialize(context, stream, save, ref inClassVersion);
			// A header word of 0x00000030 splits into version 0 and size 48.
			uint inVersion     = inClassVersion >> 24;
			uint inSize        = inClassVersion & ((1<<24) - 1);

			// Class hash code
			if(success) success &= Serialize(context, stream, save, ref inClassHashCode);

			// Validation
			if(!save)
			{
				// Version mismatch - fail
				if(inVersion != MountainClimber.StaticClassVersion)
					success = false;
				
				// Hash code mismatch - fail
				if(inClassHashCode != MountainClimber.StaticClassHashCode)
					success = false;
			}

			// Members
			if(success) success &= Serialize(context, stream, save, ref _mHousingCoreValueConstant);
			// This order is the binary format itself; a load reads the values back in exactly this
			// sequence.
			if(success) success &= Serialize(context, stream, save, ref _mInterestMultiplier);
			if(success) success &= Serialize(context, stream, save, ref _mLooseCoreValueConstant);
			if(success) success &= Serialize(context, stream, save, ref _mScoreMultiplier);

			// Base class
			if(success) success &= base.Serialize(context, stream, save);
			
			// Make note of current stream offset
			long endStreamOffset = stream.GetOffset();
			// Measured from before the header, so it counts the entire record, including the
			// header and hash code.
			long serializedSize = endStreamOffset - startStreamOffset;
			
			// Save class version, size, and seek back to end
			if(save)
			{
				// The header is rewritten at the record start with the measured size, and the
				// stream goes back to the end so later writes do not overwrite this record.
				inClassVersion = ClassVersion << 24 | (uint)serializedSize;
				stream.SeekAbsolute(startStreamOffset);
				Serialize(context, stream, save, ref inClassVersion);
				stream.SeekAbsolute(endStreamOffset);
			}
		
			// Advance to next serialized member if needed due to version change
			if(!save)
			{
				// After a header mismatch nothing past the hash code is read, so this check moves
				// the stream to the end of the stored record and marks the load failed.
				if((long)inSize != serializedSize)
				{
					stream.SeekAbsolute(startStreamOffset + inSize);
					success = false;
				}
			}

			// Done
			return success;
		}

		// HPBase virtual serialize member function
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			// Returns as soon as a name matches; unmatched names go to the base class.
			if(memberName == "mHousingCoreValueConstant")
				return Serialize(context, stream, save, ref _mHousingCoreValueConstant);

			if(memberName == "mInterestMultiplier")
				return Serialize(context, stream, save, ref _mInterestMultiplier);

			if(memberName == "mLooseCoreValueConstant")
				return Serialize(context, stream, save, ref _mLooseCoreValueConstant);

			if(memberName == "mScoreMultiplier")
				return Serialize(context, stream, save, ref _mScoreMultiplier);
			
			return base.SerializeMember(context, memberName, stream, save);
		}

		// Xml serialization
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			string name = node.Name;
			switch(name)
			{
			case "base":
			{
				bool success = true;
				// All children are processed regardless of earlier failures, and the result is the
				// AND of their results.
				foreach(XmlNode childNode in node.ChildNodes)
					success &= base.SerializeMemberFromXml(context, childNode);
				return success;
			}
			case "mHousingCoreValueConstant":
				// Parsed with the current culture, which matches ToString in SerializeToXml;
				// malformed text throws FormatException.
				mHousingCoreValueConstant = float.Parse(node.InnerXml);
				return true;
			case "mInterestMultiplier":
				mInterestMultiplier = float.Parse(node.InnerXml);
				return true;
			case "mLooseCoreValueConstant":
				mLooseCoreValueConstant = float.Parse(node.InnerXml);
				return true;
			case "mScoreMultiplier":
				mScoreMultiplier = float.Parse(node.InnerXml);
				return true;
			default:
				return base.SerializeMemberFromXml(context, node);
			}
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;

			// Write node start and attributes
			context.XmlWriter.WriteStartElement(nodeName);
			// Xref is written only when RefCount is above 1.
			if(RefCount > 1)
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			
			// Base
			success = success && base.SerializeToXml(context, "base");

			// Members
			context.XmlWriter.WriteElementString("mHousingCoreValueConstant", mHousingCoreValueConstant.ToString());
			// The base element is written before these fields, but the fields are written even if
			// the base step failed.
			context.XmlWriter.WriteElementString("mInterestMultiplier", mInterestMultiplier.ToString());
			context.XmlWriter.WriteElementString("mLooseCoreValueConstant", mLooseCoreValueConstant.ToString());
			context.XmlWriter.WriteElementString("mScoreMultiplier", mScoreMultiplier.ToString());

			// End node
			context.XmlWriter.WriteEndElement();
			return success;
		}
	};
}
