/*
 * Two message types that declare no data of their own and plug into the HPSerializable framework,
 * each with a fixed class hash and class version 0. In binary form each record starts with a
 * header word that packs the version into the top 8 bits and the record length into the low 24
 * bits, then the class hash, then the base-class data. On save the length is patched into the
 * header once the record has been written. On load the version, hash and length are checked
 * against the stored header. In XML the base-class output is wrapped in a "base" element, and
 * reading forwards each child of that element to the base class.
 */
using System.ComponentModel;

namespace DRARORO {
    /// <summary>
    /// This class encapsulates the messages used to convey data about the humanoid phone media events.
    /// </summary>
    public class HPMessageData_PlayVideo : HPSerializable {
        #region HPSerializable
        /// <summary>
        /// Hidden from property grids; loading compares the stored header against the static pair
        /// below, while saving writes the instance ClassVersion into the patched header.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return -1112275249; } }

        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }

        [Browsable(false)]
        public override string FileExtension { get { return ""; } }

        [Browsable(false)]
        public override string DisplayName { get { return ""; } }

        [Browsable(false)]
        public static int StaticClassHashCode { get { return -1112275249; } }

        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }

        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }

        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        /// <summary>
        /// One routine serves both directions: the save flag picks the direction, and
        /// Serialize&lt;T&gt; with ref either writes the variable or fills it from the stream.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save) {
            bool ok = true;
            long entranceOffset = stream.GetOffset();
            int cthc = StaticClassHashCode;
            // Version goes in the top 8 bits; on save the low 24 bits hold zero as a length
            // placeholder until the real length is known.
            uint version = StaticClassVersion << 24;

            if (ok) ok = Serialize<uint>(context, stream, save, ref version);
            // On load this splits the header that was just read, e.g. 0x0000001E gives version 0
            // and length 30.
            uint cv = (version >> 24);
            uint simLength = (version & 0x00FFFFFF);
            if (ok) ok = Serialize<int>(context, stream, save, ref cthc);
            if (!save && ((cv != StaticClassVersion) || (cthc != StaticClassHashCode))) {
                ok = false;
            }

            // Base-class data is only touched when the header and hash were accepted.
            if (ok) ok = base.Serialize(context, stream, save);
            
            long newOffset = stream.GetOffset();
            // The length is measured from before the header word, so it counts the header and hash
            // too, e.g. entrance 100 and end 130 give 30.
            long simulatedLength = newOffset - entranceOffset;
            if (save) {
                version = (ClassVersion << 24) | (uint)simulatedLength;
                // Seek back to overwrite the placeholder, then return to the end so later writes
                // follow this record.
                stream.SeekAbsolute(entranceOffset);
                Serialize<uint>(context, stream, save, ref version);
                stream.SeekAbsolute(newOffset);
            }
            if (!save && (simLength != simulatedLength)) {
                // On a length mismatch the stream is moved to the recorded end, e.g. 100 + 30 =
                // 130, so the next record is read from its stated start; the call still reports
                // failure.
                stream.SeekAbsolute(entranceOffset + simLength);
                ok = false;
            }
            return ok;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save) {
            // There are no local members, so every name is resolved by the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node) {
            switch (node.Name) {
                case "base": //Link to superclass methods.
                    // Despite its name, subErr stays true only if every child succeeds, and &=
                    // still processes the remaining children after a failure.
                    bool subErr = true;
                    foreach (System.Xml.XmlNode subNode in node.ChildNodes) {
                        subErr &= base.SerializeMemberFromXml(context, subNode);
                    }
                    return subErr;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName) {
            bool ok = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when RefCount exceeds 1.
            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            ok = ok && base.SerializeToXml(context, "base");

            // The element is closed even when the base output failed, so the XML stays
            // well-formed.
            context.XmlWriter.WriteEndElement();
            return ok;
        }
        #endregion
    }

    /// <summary>
    /// This class encapsulates the messages used to convey data about the humanoid phone media events.
    /// </summary>
    public class HPMessageData_ExecuteAnimation : HPSerializable {
        #region HPSerializable
        /// <summary>
        /// Same layout as the video message but with its own hash, so a record of one type fails
        /// the hash check when loaded as the other.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return -1710316320; } }

        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }

        [Browsable(false)]
        public override string FileExtension { get { return ""; } }

        [Browsable(false)]
        public override string DisplayName { get { return ""; } }

        [Browsable(false)]
        public static int StaticClassHashCode { get { return -1710316320; } }

        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }

        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }

        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save) {
            bool ok = true;
            long entranceOffset = stream.GetOffset();
            int cthc = StaticClassHashCode;
            uint version = StaticClassVersion << 24;

            if (ok) ok = Serialize<uint>(context, stream, save, ref version);
            uint cv = (version >> 24);
            uint simLength = (version & 0x00FFFFFF);
            if (ok) ok = Serialize<int>(context, stream, save, ref cthc);
            if (!save && ((cv != StaticClassVersion) || (cthc != StaticClassHashCode))) {
                ok = false;
            }

            if (ok) ok = base.Serialize(context, stream, save);
            
            long newOffset = stream.GetOffset();
            long simulatedLength = newOffset - entranceOffset;
            if (save) {
                // Patched header: e.g. version 0 and length 30 give 0x0000001E.
                version = (ClassVersion << 24) | (uint)simulatedLength;
                stream.SeekAbsolute(entranceOffset);
                Serialize<uint>(context, stream, save, ref version);
                stream.SeekAbsolute(newOffset);
            }
            if (!save && (simLength != simulatedLength)) {
                // Skips to the recorded record end on a length mismatch and reports failure.
                stream.SeekAbsolute(entranceOffset + simLength);
                ok = false;
            }
            return ok;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save) {
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node) {
            switch (node.Name) {
                case "base": //Link to superclass methods.
                    bool subErr = true;
                    foreach (System.Xml.XmlNode subNode in node.ChildNodes) {
                        // Each child of the "base" element goes to the base reader, and the result
                        // is true only if all of them succeed.
                        subErr &= base.SerializeMemberFromXml(context, subNode);
                    }
                    return subErr;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName) {
            bool ok = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            ok = ok && base.SerializeToXml(context, "base");

            context.XmlWriter.WriteEndElement();
            return ok;
        }
        #endregion
    }
}
