/*
 * Holds five engine settings groups (audio, bloom, gamepad feedback, graphics and shadows) and
 * reads or writes them either as one versioned, size-prefixed binary block or as an XML element.
 * Binary Serialize handles both directions through its save flag. It emits a header, then the type
 * hash, then the five groups in a fixed order, then the base class data, and on save it
 * back-patches the header with the measured block size. SerializeMember routes a dotted member
 * path to the matching group. The XML pair writes and reads each group under an element named
 * after its property, with the base data nested in a "base" element.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Xml;

namespace DRARORO {
public class HPEngineSettings : HPSerializable {


	/// <summary>
	/// These backing fields stay null until first read through their property or until Serialize
	/// fills them, so code that touches them directly must allow for null.
	/// </summary>
	private HPAudioManagerSettings _mAudioSettings;
	private HPBloomSettings _mBloomSettings;
	private HPGamepadFeedbackSettings _mGamepadFeedbackSettings;
	private HPGraphicsSettings _mGraphicsSettings;
	private HPShadowsSettings _mShadowsSettings;

	/// <summary>
	/// The instance and static versions of each metadata value must agree: the saved header takes
	/// ClassVersion, while a load compares against StaticClassVersion.
	/// </summary>
	[Browsable(false)]
	public override int ClassHashCode {
		get {
			return -1421248802;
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
			return "engine";
		}
	}


	[Browsable(false)]
	public override String DisplayName {
		get {
			return "Engine Settings";
		}
	}


	[Browsable(false)]
	public static new int StaticClassHashCode {
		get {
			return -1421248802;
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
			return "engine";
		}
	}


	[Browsable(false)]
	public static new String StaticDisplayName {
		get {
			return "Engine Settings";
		}
	}


	[Description("Overall audio settings")]
	[DisplayName("Audio")]
	[PropertySortOrder(4)]
	public HPAudioManagerSettings mAudioSettings {
		get {
			// The first read creates a default group, so callers never see null; assigning null
			// only defers creation to the next read.
			if (_mAudioSettings == null) _mAudioSettings = new HPAudioManagerSettings();
			return _mAudioSettings;
		}
		set {
			_mAudioSettings = value;
		}
	}


	[DisplayName("Bloom")]
	[Description("Bloom settings")]
	[PropertySortOrder(1)]
	public HPBloomSettings mBloomSettings {
		get {
			if (_mBloomSettings == null) _mBloomSettings = new HPBloomSettings();
			return _mBloomSettings;
		}
		set {
			_mBloomSettings = value;
		}
	}


	[Description("Settings for gamepad feedback.")]
	[DisplayName("Gamepad Feedback")]
	[PropertySortOrder(3)]
	public HPGamepadFeedbackSettings mGamepadFeedbackSettings {
		get {
			if (_mGamepadFeedbackSettings == null) _mGamepadFeedbackSettings = new HPGamepadFeedbackSettings();
			return _mGamepadFeedbackSettings;
		}
		set {
			_mGamepadFeedbackSettings = value;
		}
	}


	[DisplayName("Graphics")]
	[Description("Settings for graphics.")]
	[PropertySortOrder(0)]
	public HPGraphicsSettings mGraphicsSettings {
		get {
			if (_mGraphicsSettings == null) _mGraphicsSettings = new HPGraphicsSettings();
			return _mGraphicsSettings;
		}
		set {
			_mGraphicsSettings = value;
		}
	}


	[Description("Settings for shadows.")]
	[DisplayName("Shadows")]
	[PropertySortOrder(2)]
	public HPShadowsSettings mShadowsSettings {
		get {
			if (_mShadowsSettings == null) _mShadowsSettings = new HPShadowsSettings();
			return _mShadowsSettings;
		}
		set {
			_mShadowsSettings = value;
		}
	}


	protected override bool Serialize( HPSerializationContext context,
	                                   HPStream stream, bool save ) {

		bool success = true;
		// The block size is measured from this offset, and on save the header is rewritten here.
		long startOffset = stream.GetOffset();

		// explicit copy of hash code
		int hashCode = StaticClassHashCode;

		// explicit copy of class version
		uint version = StaticClassVersion << 24;

		// The header packs the class version into the top 8 bits and the block size into the low
		// 24 bits; on save this first write is a placeholder whose size part is 0, and on load it
		// receives the stored value.
		if (success) success = Serialize( context, stream, save, ref version );
		uint serializedVersion = version >> 24;
		// Example: a stored header of 0x00000028 gives serializedVersion 0 and fixupOffset 40,
		// meaning the whole block, header included, spans 40 bytes; sizes up to 16,777,215 fit in
		// the field.
		uint fixupOffset = version & 0x00FFFFFF;

		if (success) success = Serialize( context, stream, save, ref hashCode );
		// On load, a version or hash mismatch marks failure, which skips every member read below,
		// while the size check at the end still repositions the stream.
		if (save == false) {

			if (serializedVersion != StaticClassVersion ||
			    hashCode != StaticClassHashCode) {

				success = false;
			}
		}


		// Each group is created if missing so that every ref call below receives an instance,
		// whether saving or loading.
		if (_mAudioSettings == null) _mAudioSettings = new HPAudioManagerSettings();
		if (_mBloomSettings == null) _mBloomSettings = new HPBloomSettings();
		if (_mGamepadFeedbackSettings == null) _mGamepadFeedbackSettings = new HPGamepadFeedbackSettings();
		if (_mGraphicsSettings == null) _mGraphicsSettings = new HPGraphicsSettings();
		if (_mShadowsSettings == null) _mShadowsSettings = new HPShadowsSettings();

		// Binary order is audio, bloom, gamepad feedback, graphics, shadows, then base data; save
		// and load must walk the same sequence, which does not follow the PropertySortOrder
		// values.
		if (success) success = Serialize( context, stream, save, ref _mAudioSettings );
		if (success) success = Serialize( context, stream, save, ref _mBloomSettings );
		if (success) success = Serialize( context, stream, save, ref _mGamepadFeedbackSettings );
		if (success) success = Serialize( context, stream, save, ref _mGraphicsSettings );
		if (success) success = Serialize( context, stream, save, ref _mShadowsSettings );

		if (success) success = base.Serialize( context, stream, save );

		long endOffset = stream.GetOffset();
		// blockSize spans everything from the header through the base class data.
		long blockSize = endOffset - startOffset;
		if (save == true) {
			// The header is rewritten in place with ClassVersion and the real size, then the
			// stream returns to endOffset so the next object is written after this block.
			version = (ClassVersion << 24) | (uint)blockSize;
			stream.SeekAbsolute( startOffset );
			Serialize( context, stream, save, ref version );
			stream.SeekAbsolute( endOffset );
		}

		// This also covers the header-mismatch case above, where member reads were skipped and the
		// stream stopped short of the stored end.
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

		// An exact name serializes the whole group, while a "name." prefix is stripped and the
		// rest is passed to that group; for example, "mGraphicsSettings.X" loses its 18-character
		// prefix and becomes "X".
		if (memberName == "mAudioSettings")
			return Serialize( context, stream, save, ref _mAudioSettings );
		else if (memberName.StartsWith( "mAudioSettings." ))
			return mAudioSettings.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			
		if (memberName == "mBloomSettings")
			return Serialize( context, stream, save, ref _mBloomSettings );
		else if (memberName.StartsWith( "mBloomSettings." ))
			return mBloomSettings.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			
		if (memberName == "mGamepadFeedbackSettings")
			return Serialize( context, stream, save, ref _mGamepadFeedbackSettings );
		else if (memberName.StartsWith( "mGamepadFeedbackSettings." ))
			return mGamepadFeedbackSettings.SerializeMember( context, memberName.Substring( 25 ), stream, save );
			
		if (memberName == "mGraphicsSettings")
			return Serialize( context, stream, save, ref _mGraphicsSettings );
		else if (memberName.StartsWith( "mGraphicsSettings." ))
			return mGraphicsSettings.SerializeMember( context, memberName.Substring( 18 ), stream, save );
			
		if (memberName == "mShadowsSettings")
			return Serialize( context, stream, save, ref _mShadowsSettings );
		else if (memberName.StartsWith( "mShadowsSettings." ))
			return mShadowsSettings.SerializeMember( context, memberName.Substring( 17 ), stream, save );
		
		// Names matching none of the five groups, such as base-class members, fall through to the
		// base class.
		return base.SerializeMember( context, memberName, stream, save );
	}


	protected override bool SerializeMemberFromXml ( HPSerializationContext context,
	                                                 XmlNode node ) {

		switch (node.Name) {
		// Each child of the "base" element goes to the base class in turn; &= keeps processing
		// after a failure but returns false if any child failed.
		case "base":

			bool success = true;
			foreach (XmlNode subNode in node.ChildNodes)
				success &= base.SerializeMemberFromXml( context, subNode );

			return success;
		case "mAudioSettings":
			// Each group element is rebuilt through SerializeObjectFromXml using the expected type
			// name and stored through the property setter; these cases always report true.
			mAudioSettings = (HPAudioManagerSettings)SerializeObjectFromXml( context, node, "HPAudioManagerSettings" );
			return true;
		case "mBloomSettings":
			mBloomSettings = (HPBloomSettings)SerializeObjectFromXml( context, node, "HPBloomSettings" );
			return true;
		case "mGamepadFeedbackSettings":
			mGamepadFeedbackSettings = (HPGamepadFeedbackSettings)SerializeObjectFromXml( context, node, "HPGamepadFeedbackSettings" );
			return true;
		case "mGraphicsSettings":
			mGraphicsSettings = (HPGraphicsSettings)SerializeObjectFromXml( context, node, "HPGraphicsSettings" );
			return true;
		case "mShadowsSettings":
			mShadowsSettings = (HPShadowsSettings)SerializeObjectFromXml( context, node, "HPShadowsSettings" );
			return true;
		default:
			// Unknown element names are left to the base class.
			return base.SerializeMemberFromXml( context, node );
		}
	}


	protected override bool SerializeToXml( HPSerializationContext context,
	                                        string nodeName ) {

		bool success = true;


		context.XmlWriter.WriteStartElement( nodeName );

		// The Xref attribute is written only when the object has more than one reference.
		if (RefCount > 1)
			context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );

		// Base data is written first, inside a nested "base" element that SerializeMemberFromXml
		// unpacks on read; if it fails, the groups are still written but false is returned.
		success = success && base.SerializeToXml( context, "base" );

		// Reading through the property creates a missing group, so each group gets its own
		// element.
		if (mAudioSettings != null)
			SerializeObjectToXml( context, mAudioSettings, "mAudioSettings" );
		if (mBloomSettings != null)
			SerializeObjectToXml( context, mBloomSettings, "mBloomSettings" );
		if (mGamepadFeedbackSettings != null)
			SerializeObjectToXml( context, mGamepadFeedbackSettings, "mGamepadFeedbackSettings" );
		if (mGraphicsSettings != null)
			SerializeObjectToXml( context, mGraphicsSettings, "mGraphicsSettings" );
		if (mShadowsSettings != null)
			SerializeObjectToXml( context, mShadowsSettings, "mShadowsSettings" );

		context.XmlWriter.WriteEndElement(); // nodeName

		return success;
	}


} // class HPEngineSettings


} // namespace DRARORO
