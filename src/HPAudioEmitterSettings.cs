/*
 * Holds a sound emitter's cue name, hearing radii and volume, and moves them between a binary
 * stream and XML. On save, Serialize writes a placeholder header word, the class hash, the four
 * fields and the base members. It then seeks back and patches the header with the measured block
 * size. On load it checks hash and version and uses the stored size to land at the block's end.
 * SerializeMember reads or writes one named field, and the XML pair handles one element per field
 * plus a "base" element for inherited members.
 */
using System;
using System.ComponentModel;

namespace DRARORO
{
	/// <summary>
	/// Settings for a HPAudioEmitter component.
	/// </summary>
    public class HPAudioEmitterSettings
        : HPSerializable
    {
		#region Serializable members
		/// <summary>
		/// Serialize checks loaded data against StaticClassHashCode, which returns this same
		/// constant, so a stored block with any other hash fails to load.
		/// </summary>
		[Browsable(false)]	override public int ClassHashCode { get { return unchecked((int)0xf6473694); } }
		[Browsable(false)]	override public uint ClassVersion { get { return (uint)0x00; } }
		[Browsable(false)]	override public string FileExtension { get { return ""; } }
		[Browsable(false)]	override public string DisplayName { get { return ""; } }

		[Browsable(false)]	public static int StaticClassHashCode { get { return unchecked((int)0xf6473694); } }
		[Browsable(false)]	public static uint StaticClassVersion { get { return (uint)0x00; } }
		[Browsable(false)]	public static string StaticFileExtension { get { return ""; } }
		[Browsable(false)]	public static string StaticDisplayName { get { return ""; } }

		/// <summary>
		/// These attributes only drive the property editor; the setters store whatever value they
		/// are given.
		/// </summary>
		[PropertySortOrder(0)]
		[DisplayName("Cue Name")]
		[Description("The name of the cue as found in the sound bank.")]
		public string mCueName { get { return _mCueName; } set { _mCueName = value; } }

		/// <summary>
		/// SliderRange is an editor hint from 0 to 10000; nothing in this class keeps mMaxDist
		/// above mMinDist.
		/// </summary>
		[DisplayName("Outer Radius / Max Hearing Distance")]
		[SliderRange(0.0f, 10000.0f, -1)]
		[PropertySortOrder(3)]
		[Description("Distance at which the volume is no longer heard.")]
		public float mMaxDist { get { return _mMaxDist; } set { _mMaxDist = value; } }

		[Description("Distance at which the volume is maxed out.")]
		[DisplayName("Inner / Full Volume Radius")]
		[PropertySortOrder(2)]
		[SliderRange(0.0f, 10000.0f, -1)]
		public float mMinDist { get { return _mMinDist; } set { _mMinDist = value; } }

		/// <summary>
		/// The editor order (cue, volume, inner, outer) differs from the stream order used by
		/// Serialize.
		/// </summary>
		[PropertySortOrder(1)]
		[SliderRange(0.0f, 1.0f, -1)]
		[DisplayName("Volume")]
		[Description("A modifier on the volume of the sound effect.  Should be between zero and 1.0")]
		public float mVolume { get { return _mVolume; } set { _mVolume = value; } }

		override protected bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			var success = true;
			var startOffset = stream.GetOffset();

			var classHashCode = StaticClassHashCode;
			// The version sits in the top 8 bits and the block size in the low 24; on save the
			// size bits start at zero until the length is known.
			var classVohbi = (StaticClassVersion << 24);
			if (success) success &= Serialize(context, stream, save, ref classVohbi);
			// On load these split the word just read: 0x00000030 gives version 0 and a size of 48
			// bytes.
			var classVersion = (classVohbi >> 24) & 0xFF;
			var vohbi = classVohbi & 0x00FFFFFF;
			if (success) success &= Serialize(context, stream, save, ref classHashCode); 
			if (!save)
			{
				if ((classVersion != StaticClassVersion) 
					|| (classHashCode != StaticClassHashCode))
				{
					// Hash/Version mismatch
					success = false;
				}
			}

			// Stream order is cue name, outer radius, inner radius, volume, then base members, and
			// stored data depends on it. Each step is skipped once an earlier one has failed.
			if (success) success &= Serialize(context, stream, save, ref _mCueName);
			if (success) success &= Serialize(context, stream, save, ref _mMaxDist);
			if (success) success &= Serialize(context, stream, save, ref _mMinDist);
			if (success) success &= Serialize(context, stream, save, ref _mVolume);
			if (success) success &= base.Serialize(context, stream, save);

			// Offsets are measured from before the header, so the size covers header, hash, fields
			// and base members.
			var endOffset = stream.GetOffset();
			var writtenSize = endOffset - startOffset;

			// If we're saving, write the class version and written size as vohbi
			if (save)
			{
				// A 48-byte block at version 0 packs to 0x00000030; sizes must stay below 2^24
				// bytes so they do not reach the version byte.
				classVohbi = (ClassVersion << 24) | ((uint)writtenSize);
				// Seeking back overwrites the placeholder header, and returning to endOffset
				// leaves the stream after the block for whatever comes next.
				stream.SeekAbsolute(startOffset);
				Serialize(context, stream, save, ref classVohbi);
				stream.SeekAbsolute(endOffset);
			}

			// If we're not saving, make sure we actually read the correct amount for forward compatibility
			if (!save && (vohbi != (uint)writtenSize))
			{
				// After a hash or version mismatch no fields are read, so fewer bytes are consumed
				// than were stored. Jumping to startOffset plus the stored size skips the rest of
				// the block, while the call still reports false.
				stream.SeekAbsolute(startOffset + (long)vohbi);
				success = false;
			}

            return success;
		}

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
			// Names must match the property names exactly, case included; anything else falls
			// through to the base class.
			if (memberName == "mCueName")
				return Serialize(context, stream, save, ref _mCueName);
			if (memberName == "mMaxDist")
				return Serialize(context, stream, save, ref _mMaxDist);
			if (memberName == "mMinDist")
				return Serialize(context, stream, save, ref _mMinDist);
			if (memberName == "mVolume")
				return Serialize(context, stream, save, ref _mVolume);

			return base.SerializeMember(context, memberName, stream, save);
        }

        override protected bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
					bool retVal = true;
					// Each child of "base" goes to the base handler. Because &= does not
					// short-circuit, every child is processed, and any false makes the result
					// false.
					foreach (System.Xml.XmlNode childNode in node.ChildNodes)
					{
						retVal &= base.SerializeMemberFromXml(context, childNode);
					}
					return retVal;

            	case "mCueName":
					mCueName = node.InnerText;
					return true;

                case "mMaxDist":
                    // float.Parse uses the current culture and throws on non-numeric text, so it
                    // reads back what ToString wrote only under the same number format.
                    mMaxDist = float.Parse(node.InnerXml);
                    return true;

                case "mMinDist":
                    mMinDist = float.Parse(node.InnerXml);
                    return true;

                case "mVolume":
                    mVolume = float.Parse(node.InnerXml);
                    return true;

               default:
                    break;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        override protected bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            var success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when the object has more than one reference.
            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

			success = success && base.SerializeToXml(context, "base");

			// A null cue name is written as an empty element, so it reads back as an empty string
			// rather than null.
			context.XmlWriter.WriteElementString("mCueName", (mCueName == null) ? "" : mCueName);
            context.XmlWriter.WriteElementString("mMaxDist", mMaxDist.ToString());
            context.XmlWriter.WriteElementString("mMinDist", mMinDist.ToString());
            context.XmlWriter.WriteElementString("mVolume", mVolume.ToString());
			context.XmlWriter.WriteEndElement();

            return success;
        }
		#endregion
		#region Members
		/// <summary>
		/// Defaults are an empty cue, outer radius 200, inner radius 10 and volume 1.0.
		/// </summary>
		String _mCueName = "";
		float _mMaxDist = 200.0f;
		float _mMinDist = 10.0f;
		float _mVolume = 1.0f;
		#endregion
    }
}
