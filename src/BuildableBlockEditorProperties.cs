/*
 * Carries one block setting, the players allowed to build on it, and converts it to and from a
 * versioned binary block and an XML element. The binary path frames this class's field and then
 * the BlockEditorProperties data behind a header word packing version and size plus a class hash,
 * and patches the size in once everything is written. The XML path nests the parent's members
 * under a "base" element, and reading dispatches on element names, so their order in the file is
 * free.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;

namespace DRARORO
{
    public class BuildableBlockEditorProperties : BlockEditorProperties
    {
        #region Inherited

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

        #endregion

        #region Static

        /// <summary>
        /// Stored in each binary block and compared on load, so data written for another class is
        /// refused.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -1467866199; } }

        /// <summary>
        /// Shifted into the top 8 bits of the header word, so only values 0 to 255 survive.
        /// </summary>
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }

        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }

        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        #endregion

        #region Properties

        private HPPlayerId _mPlayerPermissions = HPPlayerId.Host;
        [EditAsFlags][PropertySortOrderAttribute(0)][DisplayName("Player Ownership")]
        [Description("Players that have permission to build on this block.")]
        public HPPlayerId mPlayerPermissions
        {
            get { return _mPlayerPermissions; }
            set { _mPlayerPermissions = value; }
        }

        #endregion



		/// <summary>
		/// One routine both writes and reads: with save false each Serialize call fills its ref
		/// argument from the stream, and the ok guard skips every step after a failure.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ok = true;

            long classStart = stream.GetOffset();

            int hash = StaticClassHashCode;
            // The size half stays 0 for now; the real byte count is known only after all fields
            // are written.
            uint versionAndSize = StaticClassVersion << 24;

            if (ok) ok = Serialize<uint>(context, stream, save, ref versionAndSize);

            uint version = versionAndSize >> 24;
            uint size = versionAndSize & 0xffffff;

            if (ok) ok = Serialize<int>(context, stream, save, ref hash);
            if (!save) if (version != StaticClassVersion || hash != StaticClassHashCode) ok = false;
if (ok) ok = Serialize<HPPlayerId>(context, stream, save, ref _mPlayerPermissions);
            if (ok) ok = base.Serialize(context, stream, save);

            long classEnd = stream.GetOffset();
            long classSize = (classEnd - classStart);
            if (save)
            {
                // Rewrites the header in place with the measured size, e.g. version 0 and a
                // 20-byte block give 0x00000014; the size must fit the low 24 bits, 16,777,215
                // bytes at most.
                versionAndSize = (ClassVersion << 24) | (uint)classSize;
                stream.SeekAbsolute(classStart);
                Serialize<uint>(context, stream, save, ref versionAndSize);
                stream.SeekAbsolute(classEnd);
            }

            // When the bytes consumed differ from the recorded size, the stream moves to the
            // recorded end so the caller continues after this block, and the load is reported as
            // failed.
            if (!save) if (size != classSize)
                {
                    stream.SeekAbsolute(classStart + size);
                    ok = false;
                }

            return ok;
        }
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mPlayerPermissions") return Serialize<HPPlayerId>(context, stream, save, ref _mPlayerPermissions);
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
                            ok &= base.SerializeMemberFromXml(context, n);
                        }
                        return ok;
                    }
                case "mPlayerPermissions":
                    {
                        // Enum.Parse throws on a name it does not know and accepts a
                        // comma-separated list of names, combining their values.
                        mPlayerPermissions = (HPPlayerId)System.Enum.Parse(typeof(HPPlayerId), node.InnerXml);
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
            // The parent's members go inside a "base" element, which SerializeMemberFromXml routes
            // back to the parent; this class's element is written even if the parent's part fails.
            ok = ok && base.SerializeToXml(context, "base");
context.XmlWriter.WriteElementString("mPlayerPermissions", mPlayerPermissions.ToString());
            context.XmlWriter.WriteEndElement();
            return ok;
        }

    }
}
