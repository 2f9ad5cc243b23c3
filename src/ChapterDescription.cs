/*
 * Describes one chapter of a campaign: its id, sort position, string table keys, artwork and
 * campaign link, with hidden metadata naming the chapter file extension and display name.
 * Serialize writes or reads all eight fields in alphabetical order inside a framed binary block,
 * then the HPSerializable base data, and checks version and hash on load. SerializeMember reaches
 * a single field by name, and the XML pair writes every field as a child element and reads them
 * back by element name, handing anything under "base" or unrecognised to the parent.
 */
namespace DRARORO
{
	/// <summary>
	/// Values live in private backing fields so Serialize can pass them by ref; the public
	/// properties only get and set them.
	/// </summary>
	public class ChapterDescription : HPSerializable
	{
		

        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion
        {
            get { return StaticClassVersion; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension
        {
            get { return StaticFileExtension; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return StaticDisplayName; }
        }

        /// <summary>
        /// Compared against the hash read from each block, so a block from another class is
        /// rejected.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode { get { return 278688287; } }

        /// <summary>
        /// Version 1 is written into the header; a block saved with any other version fails to
        /// load.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion { get { return 1; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension { get { return "chapter"; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName { get { return "Chapter Description"; } }

        /// <summary>
        /// Campaign and string table keys start empty, while the image, SWF and id fields start
        /// null.
        /// </summary>
        private string _mCampaignId = "";
        [System.ComponentModel.DisplayName("Campaign ID")][DropDownListFunction("AMP.FormMain", "GetCampaignIds")][System.ComponentModel.Description("Campaign ID of the campaign that this chapter appears within.")]
        [PropertySortOrderAttribute(7)]
        public string mCampaignId
        {
            get { return _mCampaignId; }
            set { _mCampaignId = value; }
        }

        private string _mChapterSelectionImage;
        [PropertySortOrderAttribute(4)][System.ComponentModel.DisplayName("Chapter Selection Icon")][System.ComponentModel.Description("Icon to display in the chapter selection ui.")][FileFilter("TGA Image File ( *.tga ) |*.tga")][SubAssetPropertyAttribute(false)]
        public string mChapterSelectionImage
        {
            get { return _mChapterSelectionImage; }
            set { _mChapterSelectionImage = value; }
        }

        private string _mChapterSelectionSWF;
        [SubAssetPropertyAttribute(false)][System.ComponentModel.DisplayName("Chapter Selection SWF")][System.ComponentModel.Description("SWF to display in the mission selection ui.")]
        [PropertySortOrderAttribute(6)][FileFilter("SWF Movie ( *.swf ) |*.swf")]
        public string mChapterSelectionSWF
        {
            get { return _mChapterSelectionSWF; }
            set { _mChapterSelectionSWF = value; }
        }

        /// <summary>
        /// No uniqueness check happens here; the id is stored and serialized like the other
        /// strings.
        /// </summary>
        private string _mId;
        [System.ComponentModel.DisplayName("Unique ID")][PropertySortOrderAttribute(0)][System.ComponentModel.Description("Unique id for this chapter.")]
        public string mId
        {
            get { return _mId; }
            set { _mId = value; }
        }

        private string _mMissionSelectionImage;
        [SubAssetPropertyAttribute(false)][PropertySortOrderAttribute(5)][System.ComponentModel.DisplayName("Mission Selection Icon")][System.ComponentModel.Description("Icon to display in the mission selection ui.")][FileFilter("TGA Image File ( *.tga ) |*.tga")]
        public string mMissionSelectionImage
        {
            get { return _mMissionSelectionImage; }
            set { _mMissionSelectionImage = value; }
        }

        /// <summary>
        /// Plain integer with no range check; negative values and gaps are both accepted.
        /// </summary>
        private int _mSortOrder;
        [PropertySortOrderAttribute(3)][System.ComponentModel.DisplayName("Sort Order")][System.ComponentModel.Description("When displaying the list of all chapters in a campaign where this chapter should appear.  Skipping numbers is recommended to make future insertions easier.")]
        public int mSortOrder
        {
            get { return _mSortOrder; }
            set { _mSortOrder = value; }
        }

        private string _mStringIdDesc = "";
        [DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")][PropertySortOrderAttribute(2)][System.ComponentModel.DisplayName("Description String Table ID")][System.ComponentModel.Description("String table entry of this chapter's description.")]
        public string mStringIdDesc
        {
            get { return _mStringIdDesc; }
            set { _mStringIdDesc = value; }
        }

        private string _mStringIdName = "";
        [System.ComponentModel.Description("String table entry of this chapter's name.")]
        [DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
        [PropertySortOrderAttribute(1)][System.ComponentModel.DisplayName("Name String Table ID")]
        public string mStringIdName
        {
            get { return _mStringIdName; }
            set { _mStringIdName = value; }
        }


		/// <summary>
		/// Frames the chapter as header word, class hash, fields, then base data; the save flag
		/// picks writing or reading for every call, and the ok guard makes the first failure skip
		/// all later steps.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ok = true;

            long classStart = stream.GetOffset();

            int hash = StaticClassHashCode;
            // Version goes in bits 24 to 31; the low 24 bits hold the size, which is unknown until
            // the end and left 0 here.
            uint versionAndSize = StaticClassVersion << 24;

            if (ok) ok = Serialize<uint>(context, stream, save, ref versionAndSize);

            uint version = versionAndSize >> 24;
            uint size = versionAndSize & 0xffffff;

            if (ok) ok = Serialize<int>(context, stream, save, ref hash);
            // On load a header from another version or class sets ok false, so no field is read
            // from it.
            if (!save) if (version != StaticClassVersion || hash != StaticClassHashCode) ok = false;
// Field order must be identical on save and load; inserting, removing or reordering a line changes
// the layout and breaks reading older data.
if (ok) ok = Serialize(context, stream, save, ref _mCampaignId);
            if (ok) ok = Serialize(context, stream, save, ref _mChapterSelectionImage);
            if (ok) ok = Serialize(context, stream, save, ref _mChapterSelectionSWF);
            if (ok) ok = Serialize(context, stream, save, ref _mId);
            if (ok) ok = Serialize(context, stream, save, ref _mMissionSelectionImage);
            if (ok) ok = Serialize<int>(context, stream, save, ref _mSortOrder);
            if (ok) ok = Serialize(context, stream, save, ref _mStringIdDesc);
            if (ok) ok = Serialize(context, stream, save, ref _mStringIdName);
            // Base class data sits inside this block and counts toward its recorded size.
            if (ok) ok = base.Serialize(context, stream, save);

            long classEnd = stream.GetOffset();
            long classSize = (classEnd - classStart);
            if (save)
            {
                // With version 1 and a 100-byte block the patched header is 0x01000064; the stream
                // then returns to the block end so later writes append.
                versionAndSize = (ClassVersion << 24) | (uint)classSize;
                stream.SeekAbsolute(classStart);
                Serialize<uint>(context, stream, save, ref versionAndSize);
                stream.SeekAbsolute(classEnd);
            }

            // Size mismatch on load: skip to the recorded end so any following block can still be
            // read, but report the chapter as failed.
            if (!save) if (size != classSize)
                {
                    stream.SeekAbsolute(classStart + size);
                    ok = false;
                }

            return ok;
        }
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Moves only the named field, using the same per-type call as the full Serialize;
            // unknown names fall through to the base class.
            if (memberName == "mCampaignId") return Serialize(context, stream, save, ref _mCampaignId);
            if (memberName == "mChapterSelectionImage") return Serialize(context, stream, save, ref _mChapterSelectionImage);
            if (memberName == "mChapterSelectionSWF") return Serialize(context, stream, save, ref _mChapterSelectionSWF);
            if (memberName == "mId") return Serialize(context, stream, save, ref _mId);
            if (memberName == "mMissionSelectionImage") return Serialize(context, stream, save, ref _mMissionSelectionImage);
            if (memberName == "mSortOrder") return Serialize<int>(context, stream, save, ref _mSortOrder);
            if (memberName == "mStringIdDesc") return Serialize(context, stream, save, ref _mStringIdDesc);
            if (memberName == "mStringIdName") return Serialize(context, stream, save, ref _mStringIdName);
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool ok = true;
                    {
                        System.Xml.XmlNodeList nodes = node.ChildNodes;
                        foreach (System.Xml.XmlNode n in nodes)
                        {
                            // &= keeps visiting every child even after one fails, and the whole
                            // "base" node reports false if any child did.
                            ok &= base.SerializeMemberFromXml(context, n);
                        }
                        return ok;
                    }
                case "mCampaignId":
                    {
                        // String fields take InnerText, so an empty element yields an empty string
                        // rather than null.
                        mCampaignId = node.InnerText;
                        return true;
                    }
                case "mChapterSelectionImage":
                    {
                        mChapterSelectionImage = node.InnerText;
                        return true;
                    }
                case "mChapterSelectionSWF":
                    {
                        mChapterSelectionSWF = node.InnerText;
                        return true;
                    }
                case "mId":
                    {
                        mId = node.InnerText;
                        return true;
                    }
                case "mMissionSelectionImage":
                    {
                        mMissionSelectionImage = node.InnerText;
                        return true;
                    }
                case "mSortOrder":
                    {
                        // int.Parse throws on text that is not an integer, e.g. an empty
                        // mSortOrder element.
                        mSortOrder = int.Parse(node.InnerXml);
                        return true;
                    }
                case "mStringIdDesc":
                    {
                        mStringIdDesc = node.InnerText;
                        return true;
                    }
                case "mStringIdName":
                    {
                        mStringIdName = node.InnerText;
                        return true;
                    }
                default:
                    // Unknown element names are handed to the base class to accept or reject.
                    return base.SerializeMemberFromXml(context, node);
            }
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ok = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // Only an object with more than one reference gets an Xref attribute.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            // Parent members are nested in a "base" element, matching the case that
            // SerializeMemberFromXml forwards; chapter elements are written whether or not that
            // part succeeded.
            ok = ok && base.SerializeToXml(context, "base");
// Null strings are written as empty elements, so a null field reads back as an empty string.
context.XmlWriter.WriteElementString("mCampaignId", mCampaignId == null ? "" : mCampaignId.ToString());
            context.XmlWriter.WriteElementString("mChapterSelectionImage", mChapterSelectionImage == null ? "" : mChapterSelectionImage.ToString());
            context.XmlWriter.WriteElementString("mChapterSelectionSWF", mChapterSelectionSWF == null ? "" : mChapterSelectionSWF.ToString());
            context.XmlWriter.WriteElementString("mId", mId == null ? "" : mId.ToString());
            context.XmlWriter.WriteElementString("mMissionSelectionImage", mMissionSelectionImage == null ? "" : mMissionSelectionImage.ToString());
            // The integer is written with ToString and read back with int.Parse.
            context.XmlWriter.WriteElementString("mSortOrder", mSortOrder.ToString());
            context.XmlWriter.WriteElementString("mStringIdDesc", mStringIdDesc == null ? "" : mStringIdDesc.ToString());
            context.XmlWriter.WriteElementString("mStringIdName", mStringIdName == null ? "" : mStringIdName.ToString());
            // Closes the element opened with nodeName; the return value reflects only the base
            // class result.
            context.XmlWriter.WriteEndElement();
            return ok;
        }

    }
}
