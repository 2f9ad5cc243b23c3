/*
 * Holds the two settings of a curve editor, the name of the curve to load and the file name for
 * saving, and stores them in a framed binary block or as XML. Serialize writes a version-and-size
 * header and class hash, both strings, then the HPSerializable base data, patching the size in at
 * the end; the XML methods write each setting as an element and read it back by name.
 */
using System.ComponentModel;

namespace DRARORO
{
	public class CurveEditorSettings : HPSerializable
	{
		

        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }

        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return StaticClassVersion; }
        }

        [Browsable(false)]
        public override string FileExtension
        {
            get { return StaticFileExtension; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get { return StaticDisplayName; }
        }

        /// <summary>
        /// Written after the header and compared on load to reject blocks belonging to another
        /// class.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -794312639; } }

        /// <summary>
        /// Version 0 leaves the top byte of the header zero, so on save the header word equals the
        /// block size.
        /// </summary>
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }

        [Browsable(false)]
        public static string StaticFileExtension { get { return "curveeditor"; } }

        [Browsable(false)]
        public static string StaticDisplayName { get { return "Curve Editor Settings"; } }

        /// <summary>
        /// Starts empty, while the save name starts as "default"; neither string gets any path
        /// check here.
        /// </summary>
        private string _mFileToLoad = "";
        [DisplayName("Curve to Load")][DropDownListFunction("AMP.HPSerializableAsset", "GetCurveEditorCurveNames")][Description("The name of the curve to load.")]
        [PropertySortOrderAttribute(1)]
        public string mFileToLoad
        {
            get { return _mFileToLoad; }
            set { _mFileToLoad = value; }
        }

        private string _mSaveAsFilename = "default";
        [DisplayName("Save As Filename")][Description("Filename used when saving a curve.")]
        [PropertySortOrderAttribute(0)]
        public string mSaveAsFilename
        {
            get { return _mSaveAsFilename; }
            set { _mSaveAsFilename = value; }
        }


		/// <summary>
		/// Same routine for both directions; a false return means a bad header, a failed field or a
		/// size mismatch.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ok = true;

            long classStart = stream.GetOffset();

            int hash = StaticClassHashCode;
            // Placeholder header with size 0; the real size is patched in after the base data is
            // written.
            uint versionAndSize = StaticClassVersion << 24;

            if (ok) ok = Serialize<uint>(context, stream, save, ref versionAndSize);

            uint version = versionAndSize >> 24;
            uint size = versionAndSize & 0xffffff;

            if (ok) ok = Serialize<int>(context, stream, save, ref hash);
            if (!save) if (version != StaticClassVersion || hash != StaticClassHashCode) ok = false;
// Save and load both handle mFileToLoad before mSaveAsFilename and then the base, so this order is
// the stored layout.
if (ok) ok = Serialize(context, stream, save, ref _mFileToLoad);
            if (ok) ok = Serialize(context, stream, save, ref _mSaveAsFilename);
            if (ok) ok = base.Serialize(context, stream, save);

            long classEnd = stream.GetOffset();
            long classSize = (classEnd - classStart);
            if (save)
            {
                // Example: a 40-byte block gives header 0x00000028; the stream is then returned to
                // the block end.
                versionAndSize = (ClassVersion << 24) | (uint)classSize;
                stream.SeekAbsolute(classStart);
                Serialize<uint>(context, stream, save, ref versionAndSize);
                stream.SeekAbsolute(classEnd);
            }

            // A mismatched size on load moves the stream to where the block should end and marks
            // the load failed.
            if (!save) if (size != classSize)
                {
                    stream.SeekAbsolute(classStart + size);
                    ok = false;
                }

            return ok;
        }
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Reads or writes a single named setting; other names go to the base class.
            if (memberName == "mFileToLoad") return Serialize(context, stream, save, ref _mFileToLoad);
            if (memberName == "mSaveAsFilename") return Serialize(context, stream, save, ref _mSaveAsFilename);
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
                            // Every child of "base" is offered to the parent, and one failure
                            // makes the whole node false.
                            ok &= base.SerializeMemberFromXml(context, n);
                        }
                        return ok;
                    }
                case "mFileToLoad":
                    {
                        mFileToLoad = node.InnerText;
                        return true;
                    }
                case "mSaveAsFilename":
                    {
                        // An empty element sets the save name to an empty string, replacing the
                        // "default" initial value.
                        mSaveAsFilename = node.InnerText;
                        return true;
                    }
                default:
                    return base.SerializeMemberFromXml(context, node);
            }
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ok = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            ok = ok && base.SerializeToXml(context, "base");
// A null setting is written as an empty element, so loading turns it into an empty string.
context.XmlWriter.WriteElementString("mFileToLoad", mFileToLoad == null ? "" : mFileToLoad.ToString());
            context.XmlWriter.WriteElementString("mSaveAsFilename", mSaveAsFilename == null ? "" : mSaveAsFilename.ToString());
            context.XmlWriter.WriteEndElement();
            return ok;
        }

    }
}
