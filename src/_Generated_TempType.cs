/*
 * Six data classes expose a few editable fields as properties and store them through
 * HPSerializable, in a binary stream and in XML. Binary Serialize runs the same statements to save
 * and to load. It handles a version-and-size word, a class hash code, the class's own fields, and
 * then the base class's nested record. A save then patches the measured size into the header. A
 * load checks version, hash and size, and jumps to the record's stored end on a mismatch.
 * SerializeMember handles one field by name. SerializeToXml and SerializeMemberFromXml write and
 * read one element per field, with base data under a "base" child.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace DRARORO
{
    /// <summary>
    /// Holds a spline name, a count and an interval. A new object starts with count 1, interval 1
    /// and a null spline name.
    /// </summary>
    public class SpawnAmbientObjectsEvent : ImmediateMissionEvent
    {
        /// <summary>
        /// Browsable(false) keeps these identity properties out of the property grid. Each instance
        /// override returns the same value as its static twin below.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return 1548191013; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }
        /// <summary>
        /// This class has an empty file extension and display name; nothing in it reads either one.
        /// </summary>
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }
        /// <summary>
        /// The static copies can be read without an instance. Serialize compares a loaded header
        /// against these static values, not against the virtual ones.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return 1548191013; } }
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        /// <summary>
        /// The initializer value 1 stays in place until a binary or XML load, or the setter,
        /// replaces it.
        /// </summary>
        private uint _mCount = 1;
        /// <summary>
        /// The PropertySortOrder values (spline 0, count 1, interval 2) do not follow the binary
        /// order in Serialize, which is count, interval, spline. The two orders are independent,
        /// and only the Serialize order shapes the stored bytes.
        /// </summary>
        [Description("Number of mobs to spawn.")]
        [DisplayName("Count")]
        [PropertySortOrder(1)]
        public uint mCount
        {
            get { return _mCount; }
            set { _mCount = value; }
        }

        private float _mInterval = 1;
        [Description("Interval between spawns.")]
        [DisplayName("Interval")]
        [PropertySortOrder(2)]
        public float mInterval
        {
            get { return _mInterval; }
            set { _mInterval = value; }
        }

        /// <summary>
        /// There is no initializer, so the name is null until it is set. SerializeToXml writes null
        /// as an empty element, so a null name comes back from XML as an empty string.
        /// </summary>
        private string _mSplineName;
        [Description("Spline to use for spawning.")]
        [DisplayName("SplineName")]
        [PropertySortOrder(0)]
        public string mSplineName
        {
            get { return _mSplineName; }
            set { _mSplineName = value; }
        }

        /// <summary>
        /// Saves when save is true and loads otherwise, running the same sequence of calls either
        /// way. That sequence is therefore the record layout. Reordering the field calls would
        /// misread records written in the old order.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            // pos0 marks the start of the record. The stored size is measured from here, so it
            // counts the header word itself.
            long pos0 = stream.GetOffset();

            // Write out the Class Magic Number and Version Number.
            int classHashCode = SpawnAmbientObjectsEvent.StaticClassHashCode;
            // On save this is a placeholder: the version sits in the top 8 bits and the size is 0,
            // because the size is known only after the fields and the base are written. On load,
            // the call replaces it with the stored word.
            uint versionAndSize = SpawnAmbientObjectsEvent.StaticClassVersion << 24;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref versionAndSize); }
            // These splits matter only on load. For example, a stored word 0x00000031 gives
            // version 0 and size 0x31, which is 49 bytes.
            uint loadedVersion = versionAndSize >> 24;
            uint loadedSizeInBytes = versionAndSize & 0x00FFFFFF;
            // The hash follows the size word. A save writes the static value; a load reads the
            // stored one into classHashCode.
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref classHashCode); }
            if (save == false)
            {
                // A load fails when either the version or the hash differs. Once result is false,
                // every guarded call below is skipped, so no field is read. The size check further
                // down then moves the stream to the record's stored end.
                if (loadedVersion != SpawnAmbientObjectsEvent.StaticClassVersion || classHashCode != SpawnAmbientObjectsEvent.StaticClassHashCode)
                {
                    result = false;
                }
            }
            // Own fields go before base.Serialize. The base class's whole record therefore sits
            // inside this one and counts toward this record's size.
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mCount); }
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mInterval); }
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mSplineName); }
            if (result == true) { result = base.Serialize(context, stream, save); }
            // lengthInBytes is the span of header, hash, own fields and base record. Example: for
            // a 49-byte record, pos1 - pos0 is 49.
            long pos1 = stream.GetOffset();
            long lengthInBytes = pos1 - pos0;
           if (save == true)
           {
              // Overwrites the header in place with the measured length, so a 49-byte record at
              // version 0 gets 0x00000031. The low 24 bits hold at most 0xFFFFFF bytes. Seeking
              // back to pos1 lets later writes follow this record rather than overwrite it.
              versionAndSize = ClassVersion << 24 | (uint)lengthInBytes;
              stream.SeekAbsolute(pos0);
              HPSerializable.Serialize(context, stream, save, ref versionAndSize);
              stream.SeekAbsolute(pos1);
           }
           if (save == false)
           {
              // On load, consuming a different byte count than the stored size means the data did
              // not match this layout. The stream is placed at pos0 plus the stored size, so the
              // caller resumes at the next record, and false is returned.
              if ((long)loadedSizeInBytes != lengthInBytes)
              {
                 stream.SeekAbsolute(pos0 + loadedSizeInBytes);
                 result = false;
              }
           }
            return result;
        }
        /// <summary>
        /// Serializes a single field chosen by its property name, with no header, hash or size.
        /// Each name maps to the same call that Serialize uses for that field. Any other name,
        /// including a misspelled one, goes to the base class.
        /// </summary>
        public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mCount")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mCount);
            }
            if (memberName == "mInterval")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mInterval);
            }
            if (memberName == "mSplineName")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mSplineName);
            }
            return base.SerializeMember( context, memberName, stream, save);
        }
        /// <summary>
        /// Handles one child element of this object's XML node, dispatching on its name. Names not
        /// listed here fall through to the base class, whose result is returned.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                // The base class's members are nested under a "base" element, so each of its
                // children goes to the base handler. The &= operator does not short-circuit, so
                // every child is still processed after a failure, and the result is true only if
                // all succeeded.
                case "base":
                    bool result = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return result;
                case "mCount":
                    // UInt32.Parse throws on empty, negative or non-numeric text, or on a value
                    // above 4294967295, instead of returning false.
                    mCount = UInt32.Parse(node.InnerXml);
                    return true;
                case "mInterval":
                    // Single.Parse uses the current culture, like the ToString in SerializeToXml.
                    // Text written under one culture therefore reads back the same under that
                    // culture; for instance, 1.5 appears as 1,5 where the decimal separator is a
                    // comma.
                    mInterval = Single.Parse(node.InnerXml);
                    return true;
                case "mSplineName":
                    // InnerText is used as-is, so an empty element yields an empty string, never
                    // null.
                    mSplineName = node.InnerText;
                    return true;
               default: break;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        /// <summary>
        /// Writes one element named nodeName containing an optional Xref attribute, then the base
        /// data under "base", then one text element per field. Only the base call can make the
        /// return value false.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // Xref is written only when the object has more than one reference, so shared objects
            // can be told apart. An object held once gets no attribute.
            if( this.RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString( "Xref", this.Xref.ToString() );
            }
            // result is still true here, so && always lets the base write run. The base data sits
            // inside this object's element, before the fields.
            result = result && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mCount", mCount.ToString());
            context.XmlWriter.WriteElementString("mInterval", mInterval.ToString());
            // A null name is written as an empty element, which a later XML load reads back as an
            // empty string.
            context.XmlWriter.WriteElementString("mSplineName", (mSplineName == null) ? "" : mSplineName);
            context.XmlWriter.WriteEndElement();
            return result;
        }
   }
    /// <summary>
    /// Holds a name and a hide delay. The binary layout is header, hash, delay, name, then the base
    /// record, while the editor lists the name first (sort order 0).
    /// </summary>
    public class ShowTutorialMissionEvent : ImmediateMissionEvent
    {
        /// <summary>
        /// Same pattern of identity values as the class above, with this class's own hash and
        /// version 0.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return -841270326; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -841270326; } }
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        /// <summary>
        /// Defaults to 10 until a load or the setter replaces it. Nothing here checks for zero or
        /// negative values.
        /// </summary>
        private float _mHideAfterDelay = 10;
        [Description("Amount of time to delay before hiding tutorial.")]
        [PropertySortOrder(1)]
        [DisplayName("HideAfterDelay")]
        public float mHideAfterDelay
        {
            get { return _mHideAfterDelay; }
            set { _mHideAfterDelay = value; }
        }

        private string _mName;
        [Description("Name of the tutorial to be shown.")]
        [PropertySortOrder(0)]
        [DisplayName("Name")]
        public string mName
        {
            get { return _mName; }
            set { _mName = value; }
        }

        /// <summary>
        /// Same record scheme as above. The delay is read before the name, and both come before the
        /// base record.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            long pos0 = stream.GetOffset();

            // Write out the Class Magic Number and Version Number.
            int classHashCode = ShowTutorialMissionEvent.StaticClassHashCode;
            // With version 0 the placeholder is 0, so before the patch below the header holds only
            // zeros.
            uint versionAndSize = ShowTutorialMissionEvent.StaticClassVersion << 24;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref versionAndSize); }
            uint loadedVersion = versionAndSize >> 24;
            uint loadedSizeInBytes = versionAndSize & 0x00FFFFFF;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref classHashCode); }
            if (save == false)
            {
                // Either mismatch makes the load fail without reading the delay or the name.
                if (loadedVersion != ShowTutorialMissionEvent.StaticClassVersion || classHashCode != ShowTutorialMissionEvent.StaticClassHashCode)
                {
                    result = false;
                }
            }
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mHideAfterDelay); }
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mName); }
            if (result == true) { result = base.Serialize(context, stream, save); }
            long pos1 = stream.GetOffset();
            long lengthInBytes = pos1 - pos0;
           if (save == true)
           {
              // Version 0 leaves the top byte clear, so the patched word equals the record length;
              // for example, 0x00000028 for 40 bytes.
              versionAndSize = ClassVersion << 24 | (uint)lengthInBytes;
              stream.SeekAbsolute(pos0);
              HPSerializable.Serialize(context, stream, save, ref versionAndSize);
              stream.SeekAbsolute(pos1);
           }
           if (save == false)
           {
              // A mismatch moves the stream to the stored end of the record and reports failure.
              if ((long)loadedSizeInBytes != lengthInBytes)
              {
                 stream.SeekAbsolute(pos0 + loadedSizeInBytes);
                 result = false;
              }
           }
            return result;
        }
        /// <summary>
        /// Matches names exactly and case-sensitively with ==, so only "mHideAfterDelay" and
        /// "mName" are handled here.
        /// </summary>
        public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mHideAfterDelay")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mHideAfterDelay);
            }
            if (memberName == "mName")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mName);
            }
            return base.SerializeMember( context, memberName, stream, save);
        }
        /// <summary>
        /// Each field element is read on its own, so one missing from the XML leaves that field
        /// unchanged.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool result = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return result;
                case "mHideAfterDelay":
                    // Throws FormatException for text that is not a number in the current culture,
                    // such as an empty element.
                    mHideAfterDelay = Single.Parse(node.InnerXml);
                    return true;
                case "mName":
                    // The tutorial name is taken from InnerText unchanged, including any
                    // surrounding whitespace.
                    mName = node.InnerText;
                    return true;
               default: break;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        /// <summary>
        /// Writes the base under "base" and then the delay and name, the reverse of the editor's
        /// order but matching Serialize.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if( this.RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString( "Xref", this.Xref.ToString() );
            }
            result = result && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mHideAfterDelay", mHideAfterDelay.ToString());
            // Null becomes an empty element, so null and empty cannot be told apart after an XML
            // round trip.
            context.XmlWriter.WriteElementString("mName", (mName == null) ? "" : mName);
            context.XmlWriter.WriteEndElement();
            return result;
        }
   }
    /// <summary>
    /// Holds a model file name and a weight. It derives directly from HPSerializable, so its base
    /// record is HPSerializable's own.
    /// </summary>
    public class RoadSegment : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode { get { return -1199213298; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -1199213298; } }
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        private string _mModelFileName;
        /// <summary>
        /// The file filter and sub-asset attributes take no part in this class's serialization
        /// methods, which treat the value as a plain string.
        /// </summary>
        [FileFilter("Granny Model ( *.gr2 )|*.gr2")]
        [PropertySortOrder(0)]
        [DisplayName("Model File Name")]
        [SubAssetProperty(true)]
        [Description("The name of the model file.")]
        public string mModelFileName
        {
            get { return _mModelFileName; }
            set { _mModelFileName = value; }
        }

        /// <summary>
        /// Defaults to 1. Nothing in this class checks its range, so zero or negative weights are
        /// stored as given.
        /// </summary>
        private float _mWeight = 1;
        [PropertySortOrder(1)]
        [DisplayName("Weight")]
        [Description("This specifies the unnormalized probability weight of this segment.")]
        public float mWeight
        {
            get { return _mWeight; }
            set { _mWeight = value; }
        }

        /// <summary>
        /// Record order is header, hash, model file name, weight, then the base record. A load that
        /// fails the version or hash check reads none of them.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            long pos0 = stream.GetOffset();

            // Write out the Class Magic Number and Version Number.
            int classHashCode = RoadSegment.StaticClassHashCode;
            // Version 0, so the placeholder word is 0.
            uint versionAndSize = RoadSegment.StaticClassVersion << 24;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref versionAndSize); }
            uint loadedVersion = versionAndSize >> 24;
            uint loadedSizeInBytes = versionAndSize & 0x00FFFFFF;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref classHashCode); }
            if (save == false)
            {
                if (loadedVersion != RoadSegment.StaticClassVersion || classHashCode != RoadSegment.StaticClassHashCode)
                {
                    result = false;
                }
            }
            // The file name is stored before the weight. Swapping these two calls would break
            // reading existing records.
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mModelFileName); }
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mWeight); }
            if (result == true) { result = base.Serialize(context, stream, save); }
            long pos1 = stream.GetOffset();
            long lengthInBytes = pos1 - pos0;
           if (save == true)
           {
              // For example, a 30-byte record is patched to 0x0000001E.
              versionAndSize = ClassVersion << 24 | (uint)lengthInBytes;
              stream.SeekAbsolute(pos0);
              HPSerializable.Serialize(context, stream, save, ref versionAndSize);
              stream.SeekAbsolute(pos1);
           }
           if (save == false)
           {
              // On a size mismatch, resumes at pos0 plus the stored size and returns false.
              if ((long)loadedSizeInBytes != lengthInBytes)
              {
                 stream.SeekAbsolute(pos0 + loadedSizeInBytes);
                 result = false;
              }
           }
            return result;
        }
        /// <summary>
        /// Single-field access by name; unknown names go to the base.
        /// </summary>
        public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mModelFileName")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mModelFileName);
            }
            if (memberName == "mWeight")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mWeight);
            }
            return base.SerializeMember( context, memberName, stream, save);
        }
        /// <summary>
        /// A "base" child is unpacked into its children for the base handler. The two fields are
        /// matched by element name.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool result = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return result;
                case "mModelFileName":
                    // An empty element sets the file name to an empty string.
                    mModelFileName = node.InnerText;
                    return true;
                case "mWeight":
                    // Throws if the weight text is not a number in the current culture.
                    mWeight = Single.Parse(node.InnerXml);
                    return true;
               default: break;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        /// <summary>
        /// Writes the file name before the weight, the same order as Serialize.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if( this.RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString( "Xref", this.Xref.ToString() );
            }
            result = result && base.SerializeToXml(context, "base");
            // A null file name is written as an empty element.
            context.XmlWriter.WriteElementString("mModelFileName", (mModelFileName == null) ? "" : mModelFileName);
            context.XmlWriter.WriteElementString("mWeight", mWeight.ToString());
            context.XmlWriter.WriteEndElement();
            return result;
        }
   }
    /// <summary>
    /// Holds a list of aura references and a cooldown. Its version is 2, so a record whose top byte
    /// is anything other than 2 fails the load check.
    /// </summary>
    public class RegenerateBehaviorDescription : BehaviorDescription
    {
        /// <summary>
        /// Version 2 here, unlike the version-0 classes above. Any stored record must carry 2 in
        /// its top byte.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return 1811559454; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 2; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }
        [Browsable(false)]
        public static int StaticClassHashCode { get { return 1811559454; } }
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 2; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        /// <summary>
        /// Starts as an empty list, but the setter accepts null. Serialize replaces a null list
        /// before use.
        /// </summary>
        private SerializableList<HPAuraReference> _mBehaviorAuras = new SerializableList<HPAuraReference>();
        [PropertySortOrder(0)]
        [Description("Auras that this behavior will have. (I would suggest a regen aura)")]
        [DisplayName("Behavior Auras")]
        public SerializableList<HPAuraReference> mBehaviorAuras
        {
            get { return _mBehaviorAuras; }
            set { _mBehaviorAuras = value; }
        }

        /// <summary>
        /// Cooldown defaults to 4, and no range is enforced here.
        /// </summary>
        private float _mCoolDown = 4;
        [Description("After the last damage has been applied start this cooldown; apply auras after cool down expires.")]
        [PropertySortOrder(1)]
        [DisplayName("Cooldown Time")]
        public float mCoolDown
        {
            get { return _mCoolDown; }
            set { _mCoolDown = value; }
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            long pos0 = stream.GetOffset();

            // Write out the Class Magic Number and Version Number.
            int classHashCode = RegenerateBehaviorDescription.StaticClassHashCode;
            // The placeholder is 2 << 24, which is 0x02000000.
            uint versionAndSize = RegenerateBehaviorDescription.StaticClassVersion << 24;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref versionAndSize); }
            uint loadedVersion = versionAndSize >> 24;
            uint loadedSizeInBytes = versionAndSize & 0x00FFFFFF;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref classHashCode); }
            if (save == false)
            {
                // A record saved at version 1 or 3 fails here, even if the hash matches.
                if (loadedVersion != RegenerateBehaviorDescription.StaticClassVersion || classHashCode != RegenerateBehaviorDescription.StaticClassHashCode)
                {
                    result = false;
                }
            }
            // Replacing null with an empty list means SerializePointer is never handed a null
            // field here. On save, a null list is stored as empty.
            if (_mBehaviorAuras == null)
            {
                _mBehaviorAuras = new SerializableList<HPAuraReference>();
            }
            // The list goes through SerializePointer with the field passed by ref, so the call can
            // replace the list object on load.
            if (result == true) { result = HPSerializable.SerializePointer(context, stream, save, ref _mBehaviorAuras, false); }
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mCoolDown); }
            if (result == true) { result = base.Serialize(context, stream, save); }
            long pos1 = stream.GetOffset();
            long lengthInBytes = pos1 - pos0;
           if (save == true)
           {
              // For example, an 80-byte record gets 0x02000050, which a load splits back into
              // version 2 and size 80.
              versionAndSize = ClassVersion << 24 | (uint)lengthInBytes;
              stream.SeekAbsolute(pos0);
              HPSerializable.Serialize(context, stream, save, ref versionAndSize);
              stream.SeekAbsolute(pos1);
           }
           if (save == false)
           {
              if ((long)loadedSizeInBytes != lengthInBytes)
              {
                 // The stored size covers the whole nested list and base record, so skipping to it
                 // passes over all of them.
                 stream.SeekAbsolute(pos0 + loadedSizeInBytes);
                 result = false;
              }
           }
            return result;
        }
        public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Uses the same SerializePointer call as Serialize, so a single list is encoded as
            // inside a full record, without header or size.
            if (memberName == "mBehaviorAuras")
            {
                return HPSerializable.SerializePointer( context, stream, save, ref _mBehaviorAuras, false);
            }
            if (memberName == "mCoolDown")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mCoolDown);
            }
            return base.SerializeMember( context, memberName, stream, save);
        }
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool result = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return result;
                // Discards the current list and builds a new one, adding one entry per child
                // element. The as cast adds null for any object that is not an HPAuraReference.
                case "mBehaviorAuras":
                    mBehaviorAuras = new SerializableList<HPAuraReference>();
                    foreach (System.Xml.XmlNode arrayNode in node.ChildNodes)
                    {
                        mBehaviorAuras.Add(HPSerializable.SerializeObjectFromXml(context, arrayNode, null) as HPAuraReference);
                    }
                    return true;
                case "mCoolDown":
                    // The cooldown is parsed with the current culture, matching its ToString
                    // below.
                    mCoolDown = Single.Parse(node.InnerXml);
                    return true;
               default: break;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        /// <summary>
        /// Writes the base under "base", then the list if it has entries, then the cooldown.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if( this.RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString( "Xref", this.Xref.ToString() );
            }
            result = result && base.SerializeToXml(context, "base");
            // A null or empty list writes no element. On reload, the field then keeps the object's
            // existing list, which is the empty one from the initializer for a new object.
            if (mBehaviorAuras != null && mBehaviorAuras.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mBehaviorAuras");
                foreach (var element in mBehaviorAuras)
                {
                    // Each entry is tagged with its runtime type name, so an entry of a derived
                    // type keeps its own element name.
                    HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mCoolDown", mCoolDown.ToString());
            context.XmlWriter.WriteEndElement();
            return result;
        }
   }
    /// <summary>
    /// Holds one list of event descriptions. It is the only class here with a non-empty file
    /// extension ("masterkey") and display name, and its version is 1.
    /// </summary>
    public class MasterKeyDescription : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode { get { return 1411570925; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 1; } }
        /// <summary>
        /// The file extension is given without a leading dot.
        /// </summary>
        [Browsable(false)]
        public override string FileExtension { get { return "masterkey"; } }
        [Browsable(false)]
        public override string DisplayName { get { return "Master Key Description"; } }
        [Browsable(false)]
        public static int StaticClassHashCode { get { return 1411570925; } }
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 1; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return "masterkey"; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return "Master Key Description"; } }

        /// <summary>
        /// Starts empty. The setter accepts null, and Serialize replaces null before use.
        /// </summary>
        private SerializableList<MasterKeyEventDescription> _mMasterKeyEventDescriptions = new SerializableList<MasterKeyEventDescription>();
        [Description("Master key events that are available for purchase within this Master Key.")]
        [DisplayName("Master Key Events")]
        [PropertySortOrder(0)]
        public SerializableList<MasterKeyEventDescription> mMasterKeyEventDescriptions
        {
            get { return _mMasterKeyEventDescriptions; }
            set { _mMasterKeyEventDescriptions = value; }
        }

        /// <summary>
        /// Record order is header, hash, the event list, then the base record.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            long pos0 = stream.GetOffset();

            // Write out the Class Magic Number and Version Number.
            int classHashCode = MasterKeyDescription.StaticClassHashCode;
            // The placeholder is 1 << 24, which is 0x01000000.
            uint versionAndSize = MasterKeyDescription.StaticClassVersion << 24;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref versionAndSize); }
            uint loadedVersion = versionAndSize >> 24;
            uint loadedSizeInBytes = versionAndSize & 0x00FFFFFF;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref classHashCode); }
            if (save == false)
            {
                // A record at any version other than 1 fails, which stops the list from being
                // read.
                if (loadedVersion != MasterKeyDescription.StaticClassVersion || classHashCode != MasterKeyDescription.StaticClassHashCode)
                {
                    result = false;
                }
            }
            // Ensures SerializePointer receives a list object; a null list is saved as empty.
            if (_mMasterKeyEventDescriptions == null)
            {
                _mMasterKeyEventDescriptions = new SerializableList<MasterKeyEventDescription>();
            }
            if (result == true) { result = HPSerializable.SerializePointer(context, stream, save, ref _mMasterKeyEventDescriptions, false); }
            if (result == true) { result = base.Serialize(context, stream, save); }
            long pos1 = stream.GetOffset();
            long lengthInBytes = pos1 - pos0;
           if (save == true)
           {
              // For example, a 100-byte record is patched to 0x01000064.
              versionAndSize = ClassVersion << 24 | (uint)lengthInBytes;
              stream.SeekAbsolute(pos0);
              HPSerializable.Serialize(context, stream, save, ref versionAndSize);
              stream.SeekAbsolute(pos1);
           }
           if (save == false)
           {
              if ((long)loadedSizeInBytes != lengthInBytes)
              {
                 stream.SeekAbsolute(pos0 + loadedSizeInBytes);
                 result = false;
              }
           }
            return result;
        }
        public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // The only field handled here is the list; every other name goes to the base.
            if (memberName == "mMasterKeyEventDescriptions")
            {
                return HPSerializable.SerializePointer( context, stream, save, ref _mMasterKeyEventDescriptions, false);
            }
            return base.SerializeMember( context, memberName, stream, save);
        }
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool result = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return result;
                // Rebuilds the list from the child elements. A child that is not a
                // MasterKeyEventDescription is added as null by the as cast.
                case "mMasterKeyEventDescriptions":
                    mMasterKeyEventDescriptions = new SerializableList<MasterKeyEventDescription>();
                    foreach (System.Xml.XmlNode arrayNode in node.ChildNodes)
                    {
                        mMasterKeyEventDescriptions.Add(HPSerializable.SerializeObjectFromXml(context, arrayNode, null) as MasterKeyEventDescription);
                    }
                    return true;
               default: break;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        /// <summary>
        /// The base goes under "base", and the list is written only when it has entries.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if( this.RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString( "Xref", this.Xref.ToString() );
            }
            result = result && base.SerializeToXml(context, "base");
            // An absent list element on reload leaves the object's existing list unchanged.
            if (mMasterKeyEventDescriptions != null && mMasterKeyEventDescriptions.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mMasterKeyEventDescriptions");
                foreach (var element in mMasterKeyEventDescriptions)
                {
                    // Entries are tagged with their runtime type names, as with the aura list.
                    HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteEndElement();
            return result;
        }
   }
    /// <summary>
    /// Holds three strings for a UI scene: a scene name, an asset name and a class name. None has
    /// an initializer, so all start null.
    /// </summary>
    public class HPUISceneListItem : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode { get { return -1787103343; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -1787103343; } }
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        /// <summary>
        /// Sort order 0 puts the scene name first in the editor, although it is stored last in the
        /// binary record.
        /// </summary>
        private string _mSceneName;
        [DisplayName("Scene Name")]
        [Description("This is the name of the scene to be used when showing the scene to the user.")]
        [PropertySortOrder(0)]
        public string mSceneName
        {
            get { return _mSceneName; }
            set { _mSceneName = value; }
        }

        /// <summary>
        /// The filter and sub-asset attributes do not affect serialization here; the value is
        /// stored as a plain string.
        /// </summary>
        private string _mAssetName;
        [DisplayName("Scene Asset Name")]
        [SubAssetProperty(true)]
        [PropertySortOrder(1)]
        [FileFilter("Scaleform Flash File ( *.swf )|*.swf")]
        [Description("Name of the UI asset used when the scene is shown.")]
        public string mAssetName
        {
            get { return _mAssetName; }
            set { _mAssetName = value; }
        }

        /// <summary>
        /// Nothing in this class treats a blank value specially. A null value and an empty one both
        /// come back from XML as an empty string.
        /// </summary>
        private string _mCodeBehindClass;
        [PropertySortOrder(2)]
        [Description("Name of the class to instantiate and connect to this gfx file when it is shown. Leave blank for none.")]
        [DisplayName("Code Behind Class")]
        public string mCodeBehindClass
        {
            get { return _mCodeBehindClass; }
            set { _mCodeBehindClass = value; }
        }

        /// <summary>
        /// Record order is header, hash, asset name, class name, scene name, then the base record.
        /// This order differs from the editor's sort order.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            long pos0 = stream.GetOffset();

            // Write out the Class Magic Number and Version Number.
            int classHashCode = HPUISceneListItem.StaticClassHashCode;
            // Version 0, so the placeholder header is 0.
            uint versionAndSize = HPUISceneListItem.StaticClassVersion << 24;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref versionAndSize); }
            uint loadedVersion = versionAndSize >> 24;
            uint loadedSizeInBytes = versionAndSize & 0x00FFFFFF;
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref classHashCode); }
            if (save == false)
            {
                if (loadedVersion != HPUISceneListItem.StaticClassVersion || classHashCode != HPUISceneListItem.StaticClassHashCode)
                {
                    result = false;
                }
            }
            // These three calls set the stored layout. Moving the scene name up to match the
            // editor order would misread existing records.
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mAssetName); }
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mCodeBehindClass); }
            if (result == true) { result = HPSerializable.Serialize(context, stream, save, ref _mSceneName); }
            if (result == true) { result = base.Serialize(context, stream, save); }
            long pos1 = stream.GetOffset();
            long lengthInBytes = pos1 - pos0;
           if (save == true)
           {
              // For example, a 72-byte record is patched to 0x00000048.
              versionAndSize = ClassVersion << 24 | (uint)lengthInBytes;
              stream.SeekAbsolute(pos0);
              HPSerializable.Serialize(context, stream, save, ref versionAndSize);
              stream.SeekAbsolute(pos1);
           }
           if (save == false)
           {
              // On a mismatch, the stream skips to the stored end and false is returned.
              if ((long)loadedSizeInBytes != lengthInBytes)
              {
                 stream.SeekAbsolute(pos0 + loadedSizeInBytes);
                 result = false;
              }
           }
            return result;
        }
        /// <summary>
        /// Names are checked in the same order as Serialize; unknown names go to the base.
        /// </summary>
        public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mAssetName")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mAssetName);
            }
            if (memberName == "mCodeBehindClass")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mCodeBehindClass);
            }
            if (memberName == "mSceneName")
            {
                return HPSerializable.Serialize( context, stream, save, ref _mSceneName);
            }
            return base.SerializeMember( context, memberName, stream, save);
        }
        /// <summary>
        /// Each string field is read from its element's text, so a missing element leaves that
        /// field as it was.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool result = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return result;
                // InnerText gives an empty string for an empty element, never null.
                case "mAssetName":
                    mAssetName = node.InnerText;
                    return true;
                case "mCodeBehindClass":
                    mCodeBehindClass = node.InnerText;
                    return true;
                case "mSceneName":
                    mSceneName = node.InnerText;
                    return true;
               default: break;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        /// <summary>
        /// Writes the base under "base", then the three strings in the same order as Serialize.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if( this.RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString( "Xref", this.Xref.ToString() );
            }
            result = result && base.SerializeToXml(context, "base");
            // Null strings are written as empty elements, so after an XML round trip none of the
            // three fields is null.
            context.XmlWriter.WriteElementString("mAssetName", (mAssetName == null) ? "" : mAssetName);
            context.XmlWriter.WriteElementString("mCodeBehindClass", (mCodeBehindClass == null) ? "" : mCodeBehindClass);
            context.XmlWriter.WriteElementString("mSceneName", (mSceneName == null) ? "" : mSceneName);
            context.XmlWriter.WriteEndElement();
            return result;
        }
   }
}
