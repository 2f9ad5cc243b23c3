/*
 * Describes one material texture channel, pairing a channel enum with a texture asset name, and
 * moves it through binary, per-member and XML serialization. The binary form wraps the fields in a
 * header holding class version, byte size and class hash, so a reader can reject mismatched data
 * and skip past it. After a load, PostSerialize upgrades channels from older class versions and
 * replaces channels the editor cannot show, setting NeedsSave so the corrected asset is written
 * back.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class HPMaterialChannelDescription : HPSerializable
    {
        /// <summary>
        /// Works only on load, and the two steps run in order, so a channel remapped by the version
        /// upgrade is then also tested against the supported range.
        /// </summary>
        protected override bool PostSerialize(HPSerializationContext context, bool save)
        {
            if (save == false)
            {
                // We've fixed things up if we're loaded in.
                // Now we might have to fix it up because the editor is limited to the standard channels.

                if (mLoadedClassVersion < 1)
                {
                    // Channels Added: Roughness
                    HPMaterialChannel desc = mChannel;
                    if (desc == HPMaterialChannel.Normal) { mChannel = HPMaterialChannel.NormalSpecular; NeedsSave = true; }
                }

                // Channel values of 11 or more are outside the editor's range; the message lists
                // the enum names at positions 1 through 10 joined by commas, with the leading
                // separator stripped.
                if ((int)mChannel >= 11)
                {
                    string s = "";
                    string[] names = Enum.GetNames(typeof(HPMaterialChannel));
                    for (int i = 1; i < 11; ++i) s += ", " + names[i];
                    if (s.Length > 2) s = s.Substring(2);
                    Output.Add(mOutput, Output.MessageType.Error, "Unsupported channel " + mChannel + " found in " + context.FileName + ". We support " + s);
                    HPMaterialChannel desc = mChannel;
                    // Normal-type channels fall back to NormalRoughness, and every other
                    // unsupported channel becomes Invalid.
                    if (desc == HPMaterialChannel.Normal || desc == HPMaterialChannel.NormalSpecular) mChannel = HPMaterialChannel.NormalRoughness;
                    else mChannel = HPMaterialChannel.Invalid;
                    NeedsSave = true;
                }
            }

            return base.PostSerialize(context, save);
        }

        #region Class Info and Class Version

        /// <summary>
        /// Serialize checks loaded data against the static hash and version, while the header
        /// written on save uses the instance ClassVersion.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return -1491081789; } }

        [Browsable(false)]
        public override uint ClassVersion { get { return 1; } }

        [Browsable(false)]
        public override string FileExtension { get { return ""; } }

        [Browsable(false)]
        public override string DisplayName { get { return ""; } }

        [Browsable(false)]
        public static int StaticClassHashCode { get { return -1491081789; } }

        [Browsable(false)]
        public static uint StaticClassVersion { get { return 1; } }

        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }

        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        #endregion

        #region Properties

        [PropertySortOrder(0)]
        [DisplayName("Channel")]
        [Description("The material channel.")]
        public HPMaterialChannel mChannel { get { return _mChannel; } set { _mChannel = value; } }

        [PropertySortOrder(1)]
        [DisplayName("Texture Name")]
        [Description("This is the name of the texture asset.")]
        [SubAssetProperty(true)]
        [FileFilter("Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds" +
				"|PS3 Graphics Texture Format (*.gtf)|*.gtf" +
				"|Portable Network Graphic (*.png)|*.png" +
                "|Direct Draw Surface (*.dds)|*.dds" +
				"|Targa (*.tga)|*.tga" +
				"|JPEG (*.jpg)|*.jpg" +
				"|TIFF (*.tiff)|*.tiff" +
				"|ALL (*.*)|*.*")]
        public string mTextureName { get { return _mTextureName; } set { _mTextureName = value; } }

        #endregion

        #region Serialization

        // Serialization
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;

            // The size is measured from here, so it counts the header word itself plus every field
            // and the base class data.
            long start = stream.GetOffset();
            int checkClassHashCode = StaticClassHashCode;
            // Version goes in the top 8 bits and size in the low 24 bits, which range from 0 to
            // 16777215; on save the size is zero until it is rewritten below. For example, version
            // 1 and 40 bytes give (1 << 24) | 40 = 16777256.
            uint classVersionAndSize = StaticClassVersion << 24;

            if (ret) ret = HPSerializable.Serialize(context, stream, save, ref classVersionAndSize); // will be overwritten before write
            uint checkClassVersion = classVersionAndSize >> 24;
            uint checkClassSize = classVersionAndSize & ((1 << 24) - 1);
            if (ret) ret = HPSerializable.Serialize(context, stream, save, ref checkClassHashCode);
            if (!save) // check
            {
                // A version or hash mismatch stops every later read, so the offset check below
                // finds fewer bytes read than recorded and skips past the object.
                if (checkClassVersion != (uint)StaticClassVersion || checkClassHashCode != StaticClassHashCode) ret = false;
            }

            if (ret) ret = Serialize(context, stream, save, ref _mChannel);
            if (ret) ret = Serialize(context, stream, save, ref _mTextureName);

            if (ret) ret = base.Serialize(context, stream, save);

            long after = stream.GetOffset();
            long actualBytesRead = after - start;

            if (save)
            {
                // Once the length is known, the placeholder header is overwritten in place and the
                // stream goes back to the end, so the next object follows this one.
                classVersionAndSize = (ClassVersion << 24) | ((uint)actualBytesRead);
                stream.SeekAbsolute(start);
                HPSerializable.Serialize(context, stream, save, ref classVersionAndSize);
                stream.SeekAbsolute(after);
            }
            // A size mismatch moves the stream to where the recorded object ends, so the caller
            // can go on with the next object even though this one failed.
            if (!save && checkClassSize != actualBytesRead)
            {
                stream.SeekAbsolute(start + checkClassSize);
                ret = false;
            }

            return ret;
        }
        //*************************************************************************

        // Member serialization
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Reads or writes one named field without a header; unknown names go to the base
            // class.
            if (memberName == "mChannel") return Serialize(context, stream, save, ref _mChannel);
            if (memberName == "mTextureName") return Serialize(context, stream, save, ref _mTextureName);
            return base.SerializeMember(context, memberName, stream, save);
        }
        //*************************************************************************

        // XML Merge serialization
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        // Every child of the base node is processed even after one fails, and the
                        // &= makes any single failure fail the whole node.
                        bool success = true;
                        foreach (XmlNode child in node.ChildNodes)
                            success &= base.SerializeMemberFromXml(context, child);
                        return success;
                    }
                // Enum.Parse throws ArgumentException for a name HPMaterialChannel lacks, so an
                // unknown channel string reaches the caller as an exception, not as false.
                case "mChannel": { mChannel = (HPMaterialChannel)Enum.Parse(typeof(HPMaterialChannel), (string)node.InnerXml); return true; }
                case "mTextureName": { mTextureName = (string)node.InnerText; return true; }
            }
            return base.SerializeMemberFromXml(context, node);
        }
        //*************************************************************************

        // XML Serialization
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;
            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            // Base data is nested in a "base" element, which SerializeMemberFromXml unpacks one
            // child at a time.
            ret = ret && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mChannel", mChannel.ToString());
            // A null texture name is written as an empty element, so reading it back gives an
            // empty string, not null.
            context.XmlWriter.WriteElementString("mTextureName", mTextureName == null ? "" : mTextureName);
            context.XmlWriter.WriteEndElement();
            return ret;
        }
        //*************************************************************************

        #endregion

        #region Private Members

        HPMaterialChannel _mChannel = HPMaterialChannel.Diffuse;
        string _mTextureName;

        #endregion
    }
}//namespace DRARORO
