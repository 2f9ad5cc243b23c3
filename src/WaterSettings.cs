/*
 * Holds four file names for a water effect (shader, diffuse map, normal map and sky box), shows
 * them in a property grid, and reads and writes them as binary or XML. The binary Serialize writes
 * a header word with the class version in its top 8 bits and the record length in its low 24 bits,
 * then the class code, the four names and the base class data. It then seeks back to patch in the
 * real length. On load it checks the version and class code against the static values, and uses
 * the stored length to land at the record's end. SerializeMember handles one named member, while
 * the two XML methods map element names to the properties and pass a "base" element to the base
 * class.
 */
using System.ComponentModel;


using System.Xml;


namespace DRARORO
{
    public class WaterSettings : HPSerializable 
        
    {
        /*
         * Static
         */
  
        [Browsable(false)]
        public override int ClassHashCode{ get { return WaterSettings.StaticClassHashCode; } }
        [Browsable(false)]
        public override uint ClassVersion{ get { return WaterSettings.StaticClassVersion; } } 
        [Browsable(false)]
        public override string FileExtension{ get { return WaterSettings.StaticFileExtension; } }
        [Browsable(false)]
        public override string DisplayName{ get { return WaterSettings.StaticDisplayName; } }

  
        /// <summary>
        /// These static identity values are what Serialize writes on save and what it compares the
        /// stored header against on load.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode{ get { return 808620284; } }
        [Browsable(false)]
        public static uint StaticClassVersion{ get { return 1; } }
        [Browsable(false)]
        public static string StaticFileExtension{ get { return ""; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }  

          
        /*
         * Members
         */

        private string _mDiffuseTextureFileName;

        /// <summary>
        /// PropertySortOrder sets the grid order as shader (0), diffuse (1), normal (2), then sky
        /// box (3), which differs from the order Serialize writes them in.
        /// </summary>
        [SubAssetProperty(true)]
        [Description("The file name for the diffuse texture used in the shader.")]
        [DisplayName("Diffuse Map")]
        [FileFilter("Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|PS3 Graphics Texture Format (*.gtf)|*.gtf|Portable Network Graphic (*.png)|*.png|Direct Draw Surface (*.dds)|*.dds|Targa (*.tga)|*.tga|JPEG (*.jpg)|*.jpg|TIFF (*.tiff)|*.tiff|ALL (*.*)|*.*")]
        [PropertySortOrder(1)]
        public string mDiffuseTextureFileName
        {
            get { return _mDiffuseTextureFileName; }
            set { _mDiffuseTextureFileName = value ; }  
        }

        private string _mNormalTextureFileName;

        [SubAssetProperty(true)]
        [Description("The file name for the normal map texture used in the shader.")]
        [DisplayName("Normal Map")]
        [FileFilter("Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|PS3 Graphics Texture Format (*.gtf)|*.gtf|Portable Network Graphic (*.png)|*.png|Direct Draw Surface (*.dds)|*.dds|Targa (*.tga)|*.tga|JPEG (*.jpg)|*.jpg|TIFF (*.tiff)|*.tiff|ALL (*.*)|*.*")]
        [PropertySortOrder(2)]
        public string mNormalTextureFileName
        {
            get { return _mNormalTextureFileName; }
            set { _mNormalTextureFileName = value ; }  
        }

        private string _mShaderFileName;

        [SubAssetProperty(true)]
        [Description("The file name for the shader this effect is using.")]
        [DisplayName("Shader")]
        [FileFilter("Shader ( *.fx )|*.fx")]
        [PropertySortOrder(0)]
        public string mShaderFileName
        {
            get { return _mShaderFileName; }
            set { _mShaderFileName = value ; }  
        }

        private string _mSkyBoxTextureFileName;

        [SubAssetProperty(true)]
        [Description("The file name for the sky box texture used in the shader.")]
        [DisplayName("Sky Box")]
        [FileFilter("Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|PS3 Graphics Texture Format (*.gtf)|*.gtf|Portable Network Graphic (*.png)|*.png|Direct Draw Surface (*.dds)|*.dds|Targa (*.tga)|*.tga|JPEG (*.jpg)|*.jpg|TIFF (*.tiff)|*.tiff|ALL (*.*)|*.*")]
        [PropertySortOrder(3)]
        public string mSkyBoxTextureFileName
        {
            get { return _mSkyBoxTextureFileName; }
            set { _mSkyBoxTextureFileName = value ; }  
        }


        /*
         * Serialization
         */
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ok = true;

            // The start offset is kept so the header can be rewritten once the record's length is
            // known, and so a bad record can be skipped on load.
            long start = stream.GetOffset();
            int  classCode = WaterSettings.StaticClassHashCode;
            // The version goes in the high 8 bits with zero length bits as a placeholder, so
            // version 1 gives 0x01000000; on load the read replaces this value.
            uint versionLength = WaterSettings.StaticClassVersion << 24;

            if (ok) ok = Serialize(context, stream, save, ref versionLength);
            // On save objectLength is 0 and unused; on load these two values split the stored
            // word.
            uint objectVersion = versionLength >> 24;
            uint objectLength = versionLength & 0x00ffffff;
            if (ok) ok = Serialize(context, stream, save, ref classCode);

            if (!save)
            {
                // A mismatch sets ok to false, so every later read is skipped and the length check
                // below moves the stream past the record.
                if (objectVersion != WaterSettings.StaticClassVersion || classCode != WaterSettings.StaticClassHashCode)
                    ok = false;
            }

            
            // Save and load share these calls, so the field order here is the stored layout and
            // must stay the same for both directions.
            if (ok)  ok = Serialize( context, stream, save, ref _mDiffuseTextureFileName );
            if (ok)  ok = Serialize( context, stream, save, ref _mNormalTextureFileName );
            if (ok)  ok = Serialize( context, stream, save, ref _mShaderFileName );
            if (ok)  ok = Serialize( context, stream, save, ref _mSkyBoxTextureFileName );

            if (ok) ok = base.Serialize(context, stream, save); 

            
            long end = stream.GetOffset();
            // The span runs from before the header, so the length counts the header word, class
            // code, fields and base data.
            long connt = end - start;

            if (save)
            {
                // The length takes the low 24 bits beside the version, so version 1 with 100 bytes
                // gives 0x01000064, and the header can express lengths up to 0xFFFFFF.
                versionLength = ( ClassVersion << 24 ) | (uint) connt;
                // The header is rewritten in place, and the stream then returns to the end so
                // later writes follow this record; the result of this rewrite is not checked.
                stream.SeekAbsolute(start);
                Serialize(context, stream, save, ref versionLength);
                stream.SeekAbsolute(end);
            }

            // When the bytes read differ from the stored length, the stream jumps to the record's
            // recorded end so the next object starts at the right offset, and the load reports
            // failure.
            if (!save && ((long)objectLength != connt))
            {
                stream.SeekAbsolute(start + (long)objectLength);
                ok = false;
            }
       
            return ok;
        }
        
        /// <summary>
        /// Names match the public property names, and any other name goes to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mDiffuseTextureFileName") { return Serialize(context, stream, save, ref _mDiffuseTextureFileName); } 
            if (memberName == "mNormalTextureFileName") { return Serialize(context, stream, save, ref _mNormalTextureFileName); } 
            if (memberName == "mShaderFileName") { return Serialize(context, stream, save, ref _mShaderFileName); } 
            if (memberName == "mSkyBoxTextureFileName") { return Serialize(context, stream, save, ref _mSkyBoxTextureFileName); } 
            
            return base.SerializeMember(context, memberName, stream, save);
        }
        
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool ok = true;
                    // The &= does not short-circuit, so every child of "base" is passed on even
                    // after one fails, and any failure makes the result false.
                    foreach (XmlNode child in node.ChildNodes)           
                        ok &= base.SerializeMemberFromXml(context, child);
                    return ok;


                case "mDiffuseTextureFileName":
                    // InnerText gives an empty string for an empty element, so a name saved as
                    // null comes back as an empty string.
                    mDiffuseTextureFileName = node.InnerText;
                    return true;

                case "mNormalTextureFileName":
                    mNormalTextureFileName = node.InnerText;
                    return true;

                case "mShaderFileName":
                    mShaderFileName = node.InnerText;
                    return true;

                case "mSkyBoxTextureFileName":
                    mSkyBoxTextureFileName = node.InnerText;
                    return true;

            }

            // Element names not matched above are left to the base class.
            return base.SerializeMemberFromXml(context, node);
        }

        
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ok = true;

            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when RefCount is above one.
            if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); } 

            // Base data is nested under a "base" element, which SerializeMemberFromXml sends back
            // to the base class. The four names are written whatever the base returns.
            ok = ok && base.SerializeToXml(context, "base");
            // Null names are written as empty elements.
            context.XmlWriter.WriteElementString("mDiffuseTextureFileName", ((mDiffuseTextureFileName == null) ? "" : mDiffuseTextureFileName));
            context.XmlWriter.WriteElementString("mNormalTextureFileName", ((mNormalTextureFileName == null) ? "" : mNormalTextureFileName));
            context.XmlWriter.WriteElementString("mShaderFileName", ((mShaderFileName == null) ? "" : mShaderFileName));
            context.XmlWriter.WriteElementString("mSkyBoxTextureFileName", ((mSkyBoxTextureFileName == null) ? "" : mSkyBoxTextureFileName));
            context.XmlWriter.WriteEndElement();
            return ok;
        }
        
 

    } // WaterSettings
} // namespace DRARORO
