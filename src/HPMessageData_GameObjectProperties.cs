/*
 * Message data with no fields of its own. Its binary form is a packed version-and-size word and
 * the class hash, followed by whatever the base class writes. Serialize writes a placeholder
 * header, the hash and the base members, then seeks back to store the measured size. On load it
 * checks hash and version and uses the stored size to jump to the block's end when they disagree.
 * The member and XML methods only unwrap the "base" element and otherwise defer to the base class.
 */
using System.ComponentModel;

namespace DRARORO
{
    /// <summary>
    /// Message data for kHPMsgSetGameObjectProperties/kHPMsgGetGameObjectProperties.  When used as 
    /// the immediate parameter in SendMessage, the called component can manipulate these properties
    /// to perform separate actions based on GameObject state.
    /// </summary>
    public class HPMessageData_GameObjectProperties
        : HPSerializable
    {
        #region Serializable members
        /// <summary>
        /// Serialize compares loaded data with StaticClassHashCode, which returns this same value.
        /// </summary>
        [Browsable(false)]	override public int ClassHashCode { get { return unchecked((int)0x66830990); } }
        [Browsable(false)]	override public uint ClassVersion { get { return (uint)0x00; } }
        [Browsable(false)]	override public string FileExtension { get { return ""; } }
        [Browsable(false)]	override public string DisplayName { get { return ""; } }

        [Browsable(false)]	public static int StaticClassHashCode { get { return unchecked((int)0x66830990); } }
        [Browsable(false)]	public static uint StaticClassVersion { get { return (uint)0x00; } }
        [Browsable(false)]	public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]	public static string StaticDisplayName { get { return ""; } }
        override protected bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            var success = true;
            var startOffset = stream.GetOffset();

            var classHashCode = StaticClassHashCode;
            // The high byte carries the version, here 0, and the low 24 bits the block size, which
            // stays zero until it is patched after saving.
            var classVohbi = (StaticClassVersion << 24);
            if (success) success &= Serialize(context, stream, save, ref classVohbi);
            var classVersion = (classVohbi >> 24) & 0xFF;
            var vohbi = classVohbi & 0x00FFFFFF;
            // On load this overwrites the expected hash with the stored one, which the check below
            // then compares.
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
            // This is skipped once any earlier step has failed, which during a load leaves the
            // stream short of the block's end.
            if (success) success &= base.Serialize(context, stream, save);

            var endOffset = stream.GetOffset();
            // Measured from before the header, so the size includes header, hash and base members.
            var writtenSize = endOffset - startOffset;

            // If we're saving, write the class version and written size as vohbi
            if (save)
            {
                // A 20-byte block at version 0 stores 0x00000014 here.
                classVohbi = (ClassVersion << 24) | ((uint)writtenSize);
                stream.SeekAbsolute(startOffset);
                Serialize(context, stream, save, ref classVohbi);
                stream.SeekAbsolute(endOffset);
            }

            // If we're not saving, make sure we actually read the correct amount for forward compatibility
            if (!save && (vohbi != (uint)writtenSize))
            {
                // Moves the read position to the recorded end of the block, so the caller can
                // continue past it even though the load reports false.
                stream.SeekAbsolute(startOffset + (long)vohbi);
                success = false;
            }

            return success;
        }
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // The class has no members of its own, so every name is resolved by the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }

        override protected bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool retVal = true;
                    // Every child of "base" is passed on; failures are combined without stopping
                    // the loop.
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                    {
                        retVal &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return retVal;
                default:
                    break;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        override protected bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            var success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // Xref is written only for objects referenced more than once.
            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            // Inherited members are nested under a "base" element, matching the case that
            // SerializeMemberFromXml reads back.
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();
            return success;
        }
        #endregion
    }
}
