/*
 * Defines serializable settings for placed points of interest and lights, plus several message
 * data records that have no fields of their own, and each of them can round-trip through a binary
 * stream and through XML. The settings classes form a chain: point of interest, then placement,
 * then placed light, then point light. Each Serialize override writes its own versioned,
 * size-stamped block and then calls its parent, so a derived object's data holds its parents'
 * blocks nested inside it. SerializeMember routes one named member, including dotted paths into
 * child objects, to the class that owns it. The XML writers put each parent's members under a base
 * element, and the XML readers hand that element back to the parent.
 */
using DRARORO;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;


namespace DRARORO {
/// <summary>
/// Settings for a point in the world: a position plus a list of audio emitter settings. Its binary
/// block holds the header and class hash, then the emitter list, then the position, then the block
/// written by HPSerializable.
/// </summary>
public class HPPointOfInterestSettings : HPSerializable
{		private SerializableList<HPAudioEmitterSettings> _mAudioEmitterSettings = new SerializableList<HPAudioEmitterSettings>();
		/// <summary>
		/// Stays null until it is first read through mWorldPosition or until Serialize runs; both
		/// of these create a default vector.
		/// </summary>
		private HPVector3 _mWorldPosition;

		/// <summary>
		/// Browsable(false) keeps these bookkeeping properties out of a PropertyGrid, so only the
		/// member properties below can be edited there. This hash must equal StaticClassHashCode,
		/// because loading compares the stored value with the static copy.
		/// </summary>
		[System.ComponentModel.Browsable(false)] 		public override int ClassHashCode
		{
			get { return 921062633; }		}

		/// <summary>
		/// On save, the header is rewritten with this virtual value, which for a derived instance
		/// comes from the most derived class. Load compares against StaticClassVersion of the class
		/// whose Serialize is running. The two agree while every class in the chain stays at
		/// version 0, so changing one version means both paths must be checked.
		/// </summary>
		[System.ComponentModel.Browsable(false)] 		public override uint ClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public override string FileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public override string DisplayName
		{
			get { return ""; }		}

		/// <summary>
		/// This is the static twin of ClassHashCode. Serialize uses it so that the check names this
		/// exact class even when a derived object runs this base method.
		/// </summary>
		[System.ComponentModel.Browsable(false)] 		public static int StaticClassHashCode
		{
			get { return 921062633; }		}

		[System.ComponentModel.Browsable(false)] 		public static uint StaticClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticFileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticDisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.DisplayName("Audio Emitters"),
		System.ComponentModel.Description("Vector containing rotation ( in degrees ) about each axis to determine the direction the object is pointing."),
		PropertySortOrder(1)]
		public SerializableList<HPAudioEmitterSettings> mAudioEmitterSettings
		{
			get { return _mAudioEmitterSettings; }
			// Assigning null is tolerated. Serialize swaps in an empty list before writing, and
			// SerializeToXml skips a list that is null or empty.
			set { _mAudioEmitterSettings = value; }
		}

		[System.ComponentModel.DisplayName("World Position"),		System.ComponentModel.Description("Position of the placed object."),		PropertySortOrder(0)]
		public HPVector3 mWorldPosition
		{
			get
			{
				// Creates a default vector on demand, so this getter never returns null, even
				// after null was assigned through the setter.
				if (_mWorldPosition == null) { _mWorldPosition = new HPVector3(); }				return _mWorldPosition;
			}
			set { _mWorldPosition = value; }
		}
		/// <summary>
		/// Saves or loads this class's block, depending on save. The same ref-based Serialize
		/// overloads serve both directions: on save they write the variable, on load they fill it,
		/// which is why the header values are read out only after the call. The order is header,
		/// class hash, emitter list, position, then the parent's complete block.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			// Once a step fails, the if (result) guards skip the later field steps, but the size
			// bookkeeping at the end still runs.
			bool result = true;
			// The header is one uint: the version sits in the top 8 bits and the block's byte
			// count in the low 24 bits. The count is measured from startingOffset, so it includes
			// the header and hash. On save the header is first written with size 0; after
			// everything else, the code seeks back, rewrites it with the real count and seeks to
			// the end. For example, version 0 and 52 bytes give 0x00000034. On load, a wrong
			// version or hash makes result false. If the stored size differs from the bytes
			// consumed, the stream jumps to startingOffset plus the stored size, so the next block
			// still starts in the right place.
			long startingOffset = stream.GetOffset();			int storedClassHashCode = StaticClassHashCode;			uint classVersionAndSize = StaticClassVersion << 24;			if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }			uint storedSize = classVersionAndSize & 0xffffff;			uint storedVersion = classVersionAndSize >> 24;			if (result) { result = Serialize(context, stream, save, ref storedClassHashCode); }			if (!save)			{			    if (storedVersion != StaticClassVersion || storedClassHashCode != StaticClassHashCode)			    {			        result = false;			    }			}			if (_mAudioEmitterSettings == null) { _mAudioEmitterSettings = new SerializableList<HPAudioEmitterSettings>(); }			if (_mWorldPosition == null) { _mWorldPosition = new HPVector3(); }			if (result) { result = Serialize(context, stream, save, ref _mAudioEmitterSettings); }			if (result) { result = Serialize(context, stream, save, ref _mWorldPosition); }			if (result) { result = base.Serialize(context, stream, save); }			long bytesSerialized = stream.GetOffset() - startingOffset;			if (save)			{			    classVersionAndSize = ClassVersion << 24 | (uint)bytesSerialized;			    stream.SeekAbsolute(startingOffset);			    Serialize(context, stream, save, ref classVersionAndSize);			    stream.SeekAbsolute(startingOffset + bytesSerialized);			}			if (!save && storedSize != bytesSerialized)			{			    stream.SeekAbsolute(startingOffset + storedSize);			    result = false;			}			return result;
		}

		/// <summary>
		/// Serializes one member chosen by name, with no header or size. A name starting with
		/// "mWorldPosition." has that 15-character prefix removed, and the rest is passed to the
		/// position object, so "mWorldPosition.&lt;field&gt;" becomes "&lt;field&gt;". The emitter
		/// list is matched only by its exact name. Any other name goes to the parent.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)		{			if (memberName == "mAudioEmitterSettings") { return Serialize(context, stream, save, ref _mAudioEmitterSettings); }			if (memberName == "mWorldPosition") { return Serialize(context, stream, save, ref _mWorldPosition); }			if (memberName.StartsWith("mWorldPosition.")) { return mWorldPosition.SerializeMember(context, memberName.Substring(15), stream, save); }			return base.SerializeMember(context, memberName, stream, save);		}

		/// <summary>
		/// Applies one child element of this object's XML node. The node names match the ones
		/// SerializeToXml writes.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)		{
			switch (node.Name)
			{
				// The parent's members sit under a base element. Each child is handed to the
				// parent's handler, and &= keeps the loop going after a failure, so every child is
				// still applied while the result records the failure.
				case "base":
				    bool result = true;
				    foreach (System.Xml.XmlNode child in node.ChildNodes)
				    {
				        result &= base.SerializeMemberFromXml(context, child);
				    }
				    return result;

								// The emitter list is rebuilt from scratch with one entry per
								// child element. Each entry is converted by SerializeObjectFromXml
								// with no expected type name and then cast, so a child that yields
								// an object of another type makes the cast throw. The position
								// node is converted with HPVector3 as the expected type.
								case "mAudioEmitterSettings":					mAudioEmitterSettings = new SerializableList<HPAudioEmitterSettings>();					foreach (System.Xml.XmlNode n in node.ChildNodes) { mAudioEmitterSettings.Add((HPAudioEmitterSettings)SerializeObjectFromXml(context, n, null)); }					return true;				case "mWorldPosition":					mWorldPosition = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");					return true;
			}			return base.SerializeMemberFromXml(context, node);		}

		/// <summary>
		/// Writes this object as one element named nodeName. It holds an Xref attribute when
		/// RefCount is above 1, then the parent's members inside a base element, then this class's
		/// own members. The returned result comes only from the parent's write.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)		{
			// The emitter element is written only when the list has entries, and each entry's
			// element is named after its runtime type; if the element is absent, loading leaves
			// the current list untouched. Reading mWorldPosition through its getter creates a
			// default vector, so a position element is written even when none was set.
			bool result = true;			context.XmlWriter.WriteStartElement(nodeName);			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }			result = result && base.SerializeToXml(context, "base");						if (mAudioEmitterSettings != null && mAudioEmitterSettings.Count > 0)			{				context.XmlWriter.WriteStartElement("mAudioEmitterSettings");				foreach (var v in mAudioEmitterSettings) { SerializeObjectToXml(context, v, v.GetType().Name); }				context.XmlWriter.WriteEndElement();			}			if (mWorldPosition != null) { SerializeObjectToXml(context, mWorldPosition, "mWorldPosition"); }			context.XmlWriter.WriteEndElement();			return result;		}
}
/// <summary>
/// Adds a rotation to a point of interest. Its binary block holds its own header, hash and
/// rotation, followed by the whole point-of-interest block written by base.Serialize.
/// </summary>
public class HPPlacementOfInterestSettings : HPPointOfInterestSettings
{		private HPVector3 _mRotation;

		/// <summary>
		/// This class has its own hash and version, and the check is made only against this class's
		/// header in the stream, not against the nested parent header.
		/// </summary>
		[System.ComponentModel.Browsable(false)] 		public override int ClassHashCode
		{
			get { return 1100914669; }		}

		[System.ComponentModel.Browsable(false)] 		public override uint ClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public override string FileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public override string DisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static int StaticClassHashCode
		{
			get { return 1100914669; }		}

		[System.ComponentModel.Browsable(false)] 		public static uint StaticClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticFileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticDisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.DisplayName("Rotation"),
		PropertySortOrder(0),
		System.ComponentModel.Description("Vector containing rotation ( in degrees ) about each axis to determine the direction the object is pointing.")]
		public HPVector3 mRotation
		{
			get
			{
				// Defaults to a vector built from three explicit zero components, whereas the
				// position default uses the parameterless constructor.
				if (_mRotation == null) { _mRotation = new HPVector3(0.0f, 0.0f, 0.0f); }				return _mRotation;
			}
			set { _mRotation = value; }
		}
		/// <summary>
		/// Uses the same block format as the parent, with the rotation as the only own field. The
		/// parent's block, with its own header and size, follows inside this one, so this size
		/// includes it. For example, with a header and hash of h bytes, a rotation of r bytes and a
		/// parent block of p bytes, the stored size is h + r + p.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;
			// The rotation is given a default before the field step, so the ref call has an object
			// to fill on load.
			long startingOffset = stream.GetOffset();			int storedClassHashCode = StaticClassHashCode;			uint classVersionAndSize = StaticClassVersion << 24;			if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }			uint storedSize = classVersionAndSize & 0xffffff;			uint storedVersion = classVersionAndSize >> 24;			if (result) { result = Serialize(context, stream, save, ref storedClassHashCode); }			if (!save)			{			    if (storedVersion != StaticClassVersion || storedClassHashCode != StaticClassHashCode)			    {			        result = false;			    }			}			if (_mRotation == null) { _mRotation = new HPVector3(0.0f, 0.0f, 0.0f); }			if (result) { result = Serialize(context, stream, save, ref _mRotation); }			if (result) { result = base.Serialize(context, stream, save); }			long bytesSerialized = stream.GetOffset() - startingOffset;			if (save)			{			    classVersionAndSize = ClassVersion << 24 | (uint)bytesSerialized;			    stream.SeekAbsolute(startingOffset);			    Serialize(context, stream, save, ref classVersionAndSize);			    stream.SeekAbsolute(startingOffset + bytesSerialized);			}			if (!save && storedSize != bytesSerialized)			{			    stream.SeekAbsolute(startingOffset + storedSize);			    result = false;			}			return result;
		}

		/// <summary>
		/// Handles mRotation and dotted paths into it, stripping the 10-character "mRotation."
		/// prefix. Every other name, including mWorldPosition and its paths, falls through to
		/// HPPointOfInterestSettings.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)		{			if (memberName == "mRotation") { return Serialize(context, stream, save, ref _mRotation); }			if (memberName.StartsWith("mRotation.")) { return mRotation.SerializeMember(context, memberName.Substring(10), stream, save); }			return base.SerializeMember(context, memberName, stream, save);		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)		{
			switch (node.Name)
			{
				// Children of base are passed to HPPointOfInterestSettings's handler, which
				// unwraps its own nested base element in turn, so the chain of base elements
				// mirrors the class chain.
				case "base":
				    bool result = true;
				    foreach (System.Xml.XmlNode child in node.ChildNodes)
				    {
				        result &= base.SerializeMemberFromXml(context, child);
				    }
				    return result;

								// The rotation element is converted with HPVector3 as the expected
								// type.
								case "mRotation":					mRotation = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");					return true;
			}			return base.SerializeMemberFromXml(context, node);		}

		/// <summary>
		/// Writes the rotation after the nested base element. The getter supplies a zero vector
		/// when none is set, so the element is written.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)		{
			bool result = true;			context.XmlWriter.WriteStartElement(nodeName);			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }			result = result && base.SerializeToXml(context, "base");						if (mRotation != null) { SerializeObjectToXml(context, mRotation, "mRotation"); }			context.XmlWriter.WriteEndElement();			return result;		}
}
/// <summary>
/// Adds a color and an intensity to a placement. The binary order is header, hash, color,
/// intensity, then the placement block.
/// </summary>
public class HPPlacedLightSettings : HPPlacementOfInterestSettings
{		private HPColor _mColor;
		/// <summary>
		/// Holds 1.0 until it is set or loaded.
		/// </summary>
		private float _mIntensity = 1.0f;

		/// <summary>
		/// Like the other classes in the chain, this must match StaticClassHashCode below for the
		/// load check to pass.
		/// </summary>
		[System.ComponentModel.Browsable(false)] 		public override int ClassHashCode
		{
			get { return 831517907; }		}

		[System.ComponentModel.Browsable(false)] 		public override uint ClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public override string FileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public override string DisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static int StaticClassHashCode
		{
			get { return 831517907; }		}

		[System.ComponentModel.Browsable(false)] 		public static uint StaticClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticFileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticDisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.DisplayName("Color"),
		PropertySortOrder(0),
		System.ComponentModel.Description("Color of the Light")]
		public HPColor mColor
		{
			get
			{
				// Creates a default color on first read, so callers and the XML writer get an
				// object even when none was assigned.
				if (_mColor == null) { _mColor = new HPColor(); }				return _mColor;
			}
			set { _mColor = value; }
		}

		/// <summary>
		/// The range attribute describes the editor slider. The setter accepts any float, and
		/// loading stores whatever value the stream or XML holds.
		/// </summary>
		[System.ComponentModel.DisplayName("Intensity"),
		PropertySortOrder(1),
		System.ComponentModel.Description("Intensity of the Light"),
		SliderRange(0.0f, 10.0f, -1)]
		public float mIntensity
		{
			get { return _mIntensity; }
			set { _mIntensity = value; }
		}
		/// <summary>
		/// Color is serialized before intensity, and load reads in the same order, so swapping the
		/// two steps changes the byte layout of every block of this class.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;
			// Only the color needs a default here; intensity is a float field and is never null.
			long startingOffset = stream.GetOffset();			int storedClassHashCode = StaticClassHashCode;			uint classVersionAndSize = StaticClassVersion << 24;			if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }			uint storedSize = classVersionAndSize & 0xffffff;			uint storedVersion = classVersionAndSize >> 24;			if (result) { result = Serialize(context, stream, save, ref storedClassHashCode); }			if (!save)			{			    if (storedVersion != StaticClassVersion || storedClassHashCode != StaticClassHashCode)			    {			        result = false;			    }			}			if (_mColor == null) { _mColor = new HPColor(); }			if (result) { result = Serialize(context, stream, save, ref _mColor); }			if (result) { result = Serialize(context, stream, save, ref _mIntensity); }			if (result) { result = base.Serialize(context, stream, save); }			long bytesSerialized = stream.GetOffset() - startingOffset;			if (save)			{			    classVersionAndSize = ClassVersion << 24 | (uint)bytesSerialized;			    stream.SeekAbsolute(startingOffset);			    Serialize(context, stream, save, ref classVersionAndSize);			    stream.SeekAbsolute(startingOffset + bytesSerialized);			}			if (!save && storedSize != bytesSerialized)			{			    stream.SeekAbsolute(startingOffset + storedSize);			    result = false;			}			return result;
		}

		/// <summary>
		/// "mColor." is stripped (7 characters) before the rest is forwarded to the color object.
		/// mIntensity is a plain float handled directly, and other names go to
		/// HPPlacementOfInterestSettings.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)		{			if (memberName == "mColor") { return Serialize(context, stream, save, ref _mColor); }			if (memberName.StartsWith("mColor.")) { return mColor.SerializeMember(context, memberName.Substring(7), stream, save); }			if (memberName == "mIntensity") { return Serialize(context, stream, save, ref _mIntensity); }			return base.SerializeMember(context, memberName, stream, save);		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)		{
			switch (node.Name)
			{
				case "base":
				    bool result = true;
				    foreach (System.Xml.XmlNode child in node.ChildNodes)
				    {
				        result &= base.SerializeMemberFromXml(context, child);
				    }
				    return result;

								// mIntensity is read with float.Parse on the element's inner text,
								// which follows the current culture, as does the ToString in
								// SerializeToXml. Text that is not a number throws instead of
								// returning false.
								case "mColor":					mColor = (HPColor)SerializeObjectFromXml(context, node, "HPColor");					return true;				case "mIntensity":					mIntensity = float.Parse(node.InnerXml);					return true;
			}			return base.SerializeMemberFromXml(context, node);		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)		{
			// Intensity is written as element text, after the color and inside this object's
			// element.
			bool result = true;			context.XmlWriter.WriteStartElement(nodeName);			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }			result = result && base.SerializeToXml(context, "base");						if (mColor != null) { SerializeObjectToXml(context, mColor, "mColor"); }			context.XmlWriter.WriteElementString("mIntensity", mIntensity.ToString());			context.XmlWriter.WriteEndElement();			return result;		}
}
/// <summary>
/// Adds a radius to a placed light. The block order is header, hash, radius, then the full
/// placed-light block, which in turn nests the placement and point-of-interest blocks.
/// </summary>
public class HPPlacedPointLightSettings : HPPlacedLightSettings
{		private float _mRadius;

		/// <summary>
		/// This class's own hash, checked against the outermost header when a point light block is
		/// loaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)] 		public override int ClassHashCode
		{
			get { return 2064402867; }		}

		[System.ComponentModel.Browsable(false)] 		public override uint ClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public override string FileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public override string DisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static int StaticClassHashCode
		{
			get { return 2064402867; }		}

		[System.ComponentModel.Browsable(false)] 		public static uint StaticClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticFileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticDisplayName
		{
			get { return ""; }		}

		/// <summary>
		/// The radius field has no initializer, so it stays 0 until it is set or loaded.
		/// </summary>
		[System.ComponentModel.DisplayName("Radius"),
		PropertySortOrder(0),
		System.ComponentModel.Description("Radius of the point light.")]
		public float mRadius
		{
			get { return _mRadius; }
			set { _mRadius = value; }
		}
		/// <summary>
		/// The size in this outermost header covers every nested parent block, so for a point light
		/// it spans all four levels of the chain.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;
			long startingOffset = stream.GetOffset();			int storedClassHashCode = StaticClassHashCode;			uint classVersionAndSize = StaticClassVersion << 24;			if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }			uint storedSize = classVersionAndSize & 0xffffff;			uint storedVersion = classVersionAndSize >> 24;			if (result) { result = Serialize(context, stream, save, ref storedClassHashCode); }			if (!save)			{			    if (storedVersion != StaticClassVersion || storedClassHashCode != StaticClassHashCode)			    {			        result = false;			    }			}			if (result) { result = Serialize(context, stream, save, ref _mRadius); }			if (result) { result = base.Serialize(context, stream, save); }			long bytesSerialized = stream.GetOffset() - startingOffset;			if (save)			{			    classVersionAndSize = ClassVersion << 24 | (uint)bytesSerialized;			    stream.SeekAbsolute(startingOffset);			    Serialize(context, stream, save, ref classVersionAndSize);			    stream.SeekAbsolute(startingOffset + bytesSerialized);			}			if (!save && storedSize != bytesSerialized)			{			    stream.SeekAbsolute(startingOffset + storedSize);			    result = false;			}			return result;
		}

		/// <summary>
		/// Only mRadius is handled here. mColor, mRotation, mWorldPosition and their dotted paths
		/// reach the class that owns them through the base chain.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)		{			if (memberName == "mRadius") { return Serialize(context, stream, save, ref _mRadius); }			return base.SerializeMember(context, memberName, stream, save);		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)		{
			switch (node.Name)
			{
				case "base":
				    bool result = true;
				    foreach (System.Xml.XmlNode child in node.ChildNodes)
				    {
				        result &= base.SerializeMemberFromXml(context, child);
				    }
				    return result;

								// Parsed with float.Parse, as mIntensity is, so invalid text
								// throws instead of returning false.
								case "mRadius":					mRadius = float.Parse(node.InnerXml);					return true;
			}			return base.SerializeMemberFromXml(context, node);		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)		{
			// Radius is written as element text after the nested base element.
			bool result = true;			context.XmlWriter.WriteStartElement(nodeName);			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }			result = result && base.SerializeToXml(context, "base");						context.XmlWriter.WriteElementString("mRadius", mRadius.ToString());			context.XmlWriter.WriteEndElement();			return result;		}
}
/// <summary>
/// A message record with no fields of its own. Its binary block holds only the header, the class
/// hash and HPSerializable's data, so loading confirms the type and version and nothing more.
/// </summary>
public class HPMessageData_SpawnParticles : HPSerializable
{		[System.ComponentModel.Browsable(false)] 		public override int ClassHashCode
		{
			get { return 1133691346; }		}

		[System.ComponentModel.Browsable(false)] 		public override uint ClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public override string FileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public override string DisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static int StaticClassHashCode
		{
			get { return 1133691346; }		}

		[System.ComponentModel.Browsable(false)] 		public static uint StaticClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticFileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticDisplayName
		{
			get { return ""; }		}
		/// <summary>
		/// With no own fields, the stored size counts the header, the hash and the parent data. A
		/// hash mismatch on load still moves the stream on by the stored size.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;
			long startingOffset = stream.GetOffset();			int storedClassHashCode = StaticClassHashCode;			uint classVersionAndSize = StaticClassVersion << 24;			if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }			uint storedSize = classVersionAndSize & 0xffffff;			uint storedVersion = classVersionAndSize >> 24;			if (result) { result = Serialize(context, stream, save, ref storedClassHashCode); }			if (!save)			{			    if (storedVersion != StaticClassVersion || storedClassHashCode != StaticClassHashCode)			    {			        result = false;			    }			}			if (result) { result = base.Serialize(context, stream, save); }			long bytesSerialized = stream.GetOffset() - startingOffset;			if (save)			{			    classVersionAndSize = ClassVersion << 24 | (uint)bytesSerialized;			    stream.SeekAbsolute(startingOffset);			    Serialize(context, stream, save, ref classVersionAndSize);			    stream.SeekAbsolute(startingOffset + bytesSerialized);			}			if (!save && storedSize != bytesSerialized)			{			    stream.SeekAbsolute(startingOffset + storedSize);			    result = false;			}			return result;
		}

		/// <summary>
		/// Every member name goes straight to HPSerializable.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)		{			return base.SerializeMember(context, memberName, stream, save);		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)		{
			switch (node.Name)
			{
				// Only the base element is handled here; any other node goes to the parent.
				case "base":
				    bool result = true;
				    foreach (System.Xml.XmlNode child in node.ChildNodes)
				    {
				        result &= base.SerializeMemberFromXml(context, child);
				    }
				    return result;

							}			return base.SerializeMemberFromXml(context, node);		}

		/// <summary>
		/// Writes an element that holds just the optional Xref attribute and the base element.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)		{
			bool result = true;			context.XmlWriter.WriteStartElement(nodeName);			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }			result = result && base.SerializeToXml(context, "base");						context.XmlWriter.WriteEndElement();			return result;		}
}
/// <summary>
/// Another message record with no fields of its own. Apart from its name, it matches
/// HPMessageData_SpawnParticles and differs only in its class hash, which is what tells the two
/// apart on load.
/// </summary>
public class HPMessageData_NetworkBase : HPSerializable
{		[System.ComponentModel.Browsable(false)] 		public override int ClassHashCode
		{
			get { return 909059851; }		}

		[System.ComponentModel.Browsable(false)] 		public override uint ClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public override string FileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public override string DisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static int StaticClassHashCode
		{
			get { return 909059851; }		}

		[System.ComponentModel.Browsable(false)] 		public static uint StaticClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticFileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticDisplayName
		{
			get { return ""; }		}
		/// <summary>
		/// The block is header, hash and parent data. A wrong hash or version sets result false,
		/// and the size check then realigns the stream.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;
			long startingOffset = stream.GetOffset();			int storedClassHashCode = StaticClassHashCode;			uint classVersionAndSize = StaticClassVersion << 24;			if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }			uint storedSize = classVersionAndSize & 0xffffff;			uint storedVersion = classVersionAndSize >> 24;			if (result) { result = Serialize(context, stream, save, ref storedClassHashCode); }			if (!save)			{			    if (storedVersion != StaticClassVersion || storedClassHashCode != StaticClassHashCode)			    {			        result = false;			    }			}			if (result) { result = base.Serialize(context, stream, save); }			long bytesSerialized = stream.GetOffset() - startingOffset;			if (save)			{			    classVersionAndSize = ClassVersion << 24 | (uint)bytesSerialized;			    stream.SeekAbsolute(startingOffset);			    Serialize(context, stream, save, ref classVersionAndSize);			    stream.SeekAbsolute(startingOffset + bytesSerialized);			}			if (!save && storedSize != bytesSerialized)			{			    stream.SeekAbsolute(startingOffset + storedSize);			    result = false;			}			return result;
		}

		/// <summary>
		/// No members of its own, so every name is forwarded to HPSerializable.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)		{			return base.SerializeMember(context, memberName, stream, save);		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)		{
			switch (node.Name)
			{
				// The base element's children go to the parent handler; all other nodes are
				// forwarded unchanged.
				case "base":
				    bool result = true;
				    foreach (System.Xml.XmlNode child in node.ChildNodes)
				    {
				        result &= base.SerializeMemberFromXml(context, child);
				    }
				    return result;

							}			return base.SerializeMemberFromXml(context, node);		}

		/// <summary>
		/// The output holds only the optional Xref attribute and the nested base element.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)		{
			bool result = true;			context.XmlWriter.WriteStartElement(nodeName);			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }			result = result && base.SerializeToXml(context, "base");						context.XmlWriter.WriteEndElement();			return result;		}
}
/// <summary>
/// A further message record with no fields of its own, whose negative class hash is stored and
/// compared like any other int value.
/// </summary>
public class HPMessageData_MobSpawn : HPSerializable
{		[System.ComponentModel.Browsable(false)] 		public override int ClassHashCode
		{
			get { return -351544379; }		}

		[System.ComponentModel.Browsable(false)] 		public override uint ClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public override string FileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public override string DisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static int StaticClassHashCode
		{
			get { return -351544379; }		}

		[System.ComponentModel.Browsable(false)] 		public static uint StaticClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticFileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticDisplayName
		{
			get { return ""; }		}
		/// <summary>
		/// Same format as the other field-less records: a header stamped after writing, then the
		/// hash, then the parent's data.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;
			long startingOffset = stream.GetOffset();			int storedClassHashCode = StaticClassHashCode;			uint classVersionAndSize = StaticClassVersion << 24;			if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }			uint storedSize = classVersionAndSize & 0xffffff;			uint storedVersion = classVersionAndSize >> 24;			if (result) { result = Serialize(context, stream, save, ref storedClassHashCode); }			if (!save)			{			    if (storedVersion != StaticClassVersion || storedClassHashCode != StaticClassHashCode)			    {			        result = false;			    }			}			if (result) { result = base.Serialize(context, stream, save); }			long bytesSerialized = stream.GetOffset() - startingOffset;			if (save)			{			    classVersionAndSize = ClassVersion << 24 | (uint)bytesSerialized;			    stream.SeekAbsolute(startingOffset);			    Serialize(context, stream, save, ref classVersionAndSize);			    stream.SeekAbsolute(startingOffset + bytesSerialized);			}			if (!save && storedSize != bytesSerialized)			{			    stream.SeekAbsolute(startingOffset + storedSize);			    result = false;			}			return result;
		}

		/// <summary>
		/// All member names are handled by HPSerializable.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)		{			return base.SerializeMember(context, memberName, stream, save);		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)		{
			switch (node.Name)
			{
				// Unwraps the base element for the parent; nothing else is recognised here.
				case "base":
				    bool result = true;
				    foreach (System.Xml.XmlNode child in node.ChildNodes)
				    {
				        result &= base.SerializeMemberFromXml(context, child);
				    }
				    return result;

							}			return base.SerializeMemberFromXml(context, node);		}

		/// <summary>
		/// Writes an element with the optional Xref attribute and the base element only.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)		{
			bool result = true;			context.XmlWriter.WriteStartElement(nodeName);			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }			result = result && base.SerializeToXml(context, "base");						context.XmlWriter.WriteEndElement();			return result;		}
}
/// <summary>
/// The last message record with no fields of its own, identified on load only by its class hash and
/// version.
/// </summary>
public class HPMessageData_GameWorldProperties : HPSerializable
{		[System.ComponentModel.Browsable(false)] 		public override int ClassHashCode
		{
			get { return -1196799; }		}

		[System.ComponentModel.Browsable(false)] 		public override uint ClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public override string FileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public override string DisplayName
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static int StaticClassHashCode
		{
			get { return -1196799; }		}

		[System.ComponentModel.Browsable(false)] 		public static uint StaticClassVersion
		{
			get { return 0x000000; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticFileExtension
		{
			get { return ""; }		}

		[System.ComponentModel.Browsable(false)] 		public static string StaticDisplayName
		{
			get { return ""; }		}
		/// <summary>
		/// Follows the shared block format; on load, a mismatch in size, hash or version returns
		/// false after the stream has been moved past the stored block.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;
			long startingOffset = stream.GetOffset();			int storedClassHashCode = StaticClassHashCode;			uint classVersionAndSize = StaticClassVersion << 24;			if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }			uint storedSize = classVersionAndSize & 0xffffff;			uint storedVersion = classVersionAndSize >> 24;			if (result) { result = Serialize(context, stream, save, ref storedClassHashCode); }			if (!save)			{			    if (storedVersion != StaticClassVersion || storedClassHashCode != StaticClassHashCode)			    {			        result = false;			    }			}			if (result) { result = base.Serialize(context, stream, save); }			long bytesSerialized = stream.GetOffset() - startingOffset;			if (save)			{			    classVersionAndSize = ClassVersion << 24 | (uint)bytesSerialized;			    stream.SeekAbsolute(startingOffset);			    Serialize(context, stream, save, ref classVersionAndSize);			    stream.SeekAbsolute(startingOffset + bytesSerialized);			}			if (!save && storedSize != bytesSerialized)			{			    stream.SeekAbsolute(startingOffset + storedSize);			    result = false;			}			return result;
		}

		/// <summary>
		/// Forwards every member name to HPSerializable.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)		{			return base.SerializeMember(context, memberName, stream, save);		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)		{
			switch (node.Name)
			{
				// Hands the base element's children to the parent and forwards all other nodes.
				case "base":
				    bool result = true;
				    foreach (System.Xml.XmlNode child in node.ChildNodes)
				    {
				        result &= base.SerializeMemberFromXml(context, child);
				    }
				    return result;

							}			return base.SerializeMemberFromXml(context, node);		}

		/// <summary>
		/// The element holds the optional Xref attribute and the base element, with no members of
		/// its own.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)		{
			bool result = true;			context.XmlWriter.WriteStartElement(nodeName);			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }			result = result && base.SerializeToXml(context, "base");						context.XmlWriter.WriteEndElement();			return result;		}
}




} // namespace DRARORO        
