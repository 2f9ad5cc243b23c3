/*
 * Holds a boid's six steering weights and its neighbour distance as floats, and moves them to and
 * from a binary stream or XML through the HPSerializable hooks. Serialize first writes or reads a
 * header word that packs the class version with the record size, then a class hash code, then each
 * field in a fixed alphabetical order, and then the base class. On save it rewrites that header
 * once the size is known. SerializeMember reaches a single field by name. The two XML methods map
 * element names to the same fields, with base data nested under a "base" element.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	/// <summary>
	/// The binary paths read and write the private backing fields by ref, so a binary load bypasses
	/// the property setters, whereas SerializeMemberFromXml assigns through the properties.
	/// </summary>
	public class HPSteeringBoidSettings : HPSerializable
	{
		// Members added/changed in version 0 of format
		private float _mAlignmentWeight = 1.0f;
		[SliderRangeAttribute(0, 10, -1)]
		[DisplayName("AlignmentWeight"), Description("Degree to which the boid attempts to align its direction and speed with its neighbors."), PropertySortOrder(3)]
		public float mAlignmentWeight { get { return _mAlignmentWeight; } set { _mAlignmentWeight = value; } }

		private float _mCohesionWeight = 1.0f;
		[SliderRangeAttribute(0, 10, -1)]
		[DisplayName("CohesionWeight"), Description("Degree to which the boid attempts to move toward the center of its neighbors."), PropertySortOrder(4)]
		public float mCohesionWeight { get { return _mCohesionWeight; } set { _mCohesionWeight = value; } }

		private float _mForcePointWeight = 1.0f;
		[SliderRangeAttribute(0, 10, -1)]
		[DisplayName("ForcePointWeight"), Description("Degree to which the boid attempts to move toward or away from attractor/repulsor points."), PropertySortOrder(5)]
		public float mForcePointWeight { get { return _mForcePointWeight; } set { _mForcePointWeight = value; } }

		private float _mNeighborVisibilityDistance = 1.0f;
		[SliderRangeAttribute(0, 10, -1)]
		[DisplayName("NeighborVisibilityDistance"), Description("Local distance around each boid where it will look to neighbors for alignment and cohesion."), PropertySortOrder(0)]
		public float mNeighborVisibilityDistance { get { return _mNeighborVisibilityDistance; } set { _mNeighborVisibilityDistance = value; } }

		private float _mSeekWeight = 1.0f;
		[SliderRangeAttribute(0, 10, -1)]
		[DisplayName("SeekWeight"), Description("Degree to which the boid attempts to move to its goal location."), PropertySortOrder(1)]
		public float mSeekWeight { get { return _mSeekWeight; } set { _mSeekWeight = value; } }

		private float _mSeparationWeight = 1.0f;
		[SliderRangeAttribute(0, 10, -1)]
		[DisplayName("SeparationWeight"), Description("Degree to which the boid attempts to separate from its neighbors."), PropertySortOrder(2)]
		public float mSeparationWeight { get { return _mSeparationWeight; } set { _mSeparationWeight = value; } }


		// HPBase virtual functions
		[Browsable(false)]
		public override int    ClassHashCode { get { return HPSteeringBoidSettings.StaticClassHashCode; } }
		[Browsable(false)]
		public override uint   ClassVersion  { get { return HPSteeringBoidSettings.StaticClassVersion;  } }
		[Browsable(false)]
		public override string FileExtension { get { return HPSteeringBoidSettings.StaticFileExtension; } }
		[Browsable(false)]
		public override string DisplayName   { get { return HPSteeringBoidSettings.StaticDisplayName;   } }

		// Static versions of above for easy access
		[Browsable(false)]
		public static int    StaticClassHashCode { get { return -1934285226; } }
		/// <summary>
		/// Serialize puts this value in the top 8 bits of the header and rejects any stored record
		/// whose version differs, so changing it makes records saved under the old value fail to
		/// load here.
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
			// Stays true only while every step succeeds; once it is false, each later guarded step
			// is skipped.
			bool success = true;

			// Make note of current stream offset for possible use later
			long startStreamOffset = stream.GetOffset();

			// Class info
			int  inClassHashCode = HPSteeringBoidSettings.StaticClassHashCode;
			// This is a placeholder header with the size bits left at 0, because the record length
			// is not known until everything is written; on load the value is replaced by what is
			// read.
			uint inClassVersion  = HPSteeringBoidSettings.StaticClassVersion << 24;

			// Class version and size
			if(success) success &= Serialize(context, stream, save, ref inClassVersion);
			// Splits the header: bits 24-31 hold the version and bits 0-23 the record size, so a
			// stored word of 40 gives inVersion 0 and inSize 40.
			uint inVersion     = inClassVersion >> 24;
			uint inSize        = inClassVersion & ((1<<24) - 1);

			// Class hash code
			if(success) success &= Serialize(context, stream, save, ref inClassHashCode);

			// Validation
			if(!save)
			{
				// Version mismatch - fail
				if(inVersion != HPSteeringBoidSettings.StaticClassVersion)
					success = false;
				
				// Hash code mismatch - fail
				if(inClassHashCode != HPSteeringBoidSettings.StaticClassHashCode)
					success = false;
			}

			// Members
			if(success) success &= Serialize(context, stream, save, ref _mAlignmentWeight);
			// The fields are stored without names or tags, so a load only lines up if this order,
			// and each field's type, match what was used when saving.
			if(success) success &= Serialize(context, stream, save, ref _mCohesionWeight);
			if(success) success &= Serialize(context, stream, save, ref _mForcePointWeight);
			if(success) success &= Serialize(context, stream, save, ref _mNeighborVisibilityDistance);
			if(success) success &= Serialize(context, stream, save, ref _mSeekWeight);
			if(success) success &= Serialize(context, stream, save, ref _mSeparationWeight);

			// Base class
			if(success) success &= base.Serialize(context, stream, save);
			
			// Make note of current stream offset
			long endStreamOffset = stream.GetOffset();
			// This covers the header, the hash code, the fields and the base data, because
			// startStreamOffset was taken before the header.
			long serializedSize = endStreamOffset - startStreamOffset;
			
			// Save class version, size, and seek back to end
			if(save)
			{
				// If the record took 40 bytes, the header becomes 0 << 24 | 40 = 40 and overwrites
				// the placeholder at the start. The stream then returns to the end so the next
				// record follows this one.
				inClassVersion = ClassVersion << 24 | (uint)serializedSize;
				stream.SeekAbsolute(startStreamOffset);
				Serialize(context, stream, save, ref inClassVersion);
				stream.SeekAbsolute(endStreamOffset);
			}
		
			// Advance to next serialized member if needed due to version change
			if(!save)
			{
				// On a version or hash mismatch the fields and base are skipped, so the bytes read
				// fall short of the stored size. Seeking to start plus inSize steps past the whole
				// stored record so the caller can go on with what follows, and failure is still
				// reported.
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
			// Matches exact, case-sensitive property names; any other name goes to the base class.
			if(memberName == "mAlignmentWeight")
				return Serialize(context, stream, save, ref _mAlignmentWeight);

			if(memberName == "mCohesionWeight")
				return Serialize(context, stream, save, ref _mCohesionWeight);

			if(memberName == "mForcePointWeight")
				return Serialize(context, stream, save, ref _mForcePointWeight);

			if(memberName == "mNeighborVisibilityDistance")
				return Serialize(context, stream, save, ref _mNeighborVisibilityDistance);

			if(memberName == "mSeekWeight")
				return Serialize(context, stream, save, ref _mSeekWeight);

			if(memberName == "mSeparationWeight")
				return Serialize(context, stream, save, ref _mSeparationWeight);
			
			return base.SerializeMember(context, memberName, stream, save);
		}

		// Xml serialization
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			string name = node.Name;
			switch(name)
			{
			// Each child of the "base" element is handed to the base class; &= does not
			// short-circuit, so every child is tried even after one fails.
			case "base":
			{
				bool success = true;
				foreach(XmlNode childNode in node.ChildNodes)
					success &= base.SerializeMemberFromXml(context, childNode);
				return success;
			}
			case "mAlignmentWeight":
				// float.Parse uses the current culture, as ToString does in SerializeToXml, and it
				// throws on text that is not a number instead of returning false.
				mAlignmentWeight = float.Parse(node.InnerXml);
				return true;
			case "mCohesionWeight":
				mCohesionWeight = float.Parse(node.InnerXml);
				return true;
			case "mForcePointWeight":
				mForcePointWeight = float.Parse(node.InnerXml);
				return true;
			case "mNeighborVisibilityDistance":
				mNeighborVisibilityDistance = float.Parse(node.InnerXml);
				return true;
			case "mSeekWeight":
				mSeekWeight = float.Parse(node.InnerXml);
				return true;
			case "mSeparationWeight":
				mSeparationWeight = float.Parse(node.InnerXml);
				return true;
			default:
				return base.SerializeMemberFromXml(context, node);
			}
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			// Only the base step can make this false; the field writes below do not change it.
			bool success = true;

			// Write node start and attributes
			context.XmlWriter.WriteStartElement(nodeName);
			// A singly referenced object is written without an Xref attribute.
			if(RefCount > 1)
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			
			// Base
			success = success && base.SerializeToXml(context, "base");

			// Members
			context.XmlWriter.WriteElementString("mAlignmentWeight", mAlignmentWeight.ToString());
			context.XmlWriter.WriteElementString("mCohesionWeight", mCohesionWeight.ToString());
			context.XmlWriter.WriteElementString("mForcePointWeight", mForcePointWeight.ToString());
			context.XmlWriter.WriteElementString("mNeighborVisibilityDistance", mNeighborVisibilityDistance.ToString());
			context.XmlWriter.WriteElementString("mSeekWeight", mSeekWeight.ToString());
			context.XmlWriter.WriteElementString("mSeparationWeight", mSeparationWeight.ToString());

			// End node
			context.XmlWriter.WriteEndElement();
			return success;
		}
	};
}
