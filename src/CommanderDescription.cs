/*
 * Holds the data for one commander entry: a category, an id, a special weapon name and two string
 * table ids. It moves that data between a binary HPStream record, single named members and an XML
 * element. Serialize wraps the five fields, and then the base class's data, in one record. The
 * record's header carries the class version, the record length and a class hash, and a load
 * rejects a record whose header does not match. The public properties wrap the private fields and
 * carry the attributes that a property grid reads.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    /// <summary>
    /// Class
    /// </summary>
    public class CommanderDescription : HPSerializable
    {
        
        //
        // Constructor
        //
        public CommanderDescription() { }
        
        //
        // HPSerializable
        //
        #region HPSerializable
        [Browsable( false )]
        public override int ClassHashCode { get { return StaticClassHashCode; } }
        /// <summary>
        /// Each instance override returns the matching static value, so code that holds only the
        /// type and code that holds an instance see the same version, extension and display name.
        /// Browsable(false) keeps these values out of a property grid.
        /// </summary>
        [Browsable( false )]
        public override uint ClassVersion { get { return StaticClassVersion; } }
        [Browsable( false )]
        public override String FileExtension { get { return StaticFileExtension; } }
        [Browsable( false )]
        public override String DisplayName { get { return StaticDisplayName; } }
        #region Static
        /// <summary>
        /// This hash is written into every record right after the header and compared on load. If
        /// it changes, every record saved before the change fails to load.
        /// </summary>
        [Browsable( false )]
        public static int StaticClassHashCode { get { return 274295030; } }
        /// <summary>
        /// The version sits in the top 8 bits of the header word, so it must stay between 0 and
        /// 255. If it is raised, records saved under the old value fail the version check in
        /// Serialize.
        /// </summary>
        [Browsable( false )]
        public static uint StaticClassVersion { get { return 1; } }
        [Browsable( false )]
        public static String StaticFileExtension { get { return "commander"; } }
        [Browsable( false )]
        public static String StaticDisplayName { get { return "Commander Description"; } }
        #endregion
        /// <summary>
        /// Serves both directions. When save is true, each Serialize call writes its ref value;
        /// otherwise it reads into it. So the order of calls below is the binary layout. Each step
        /// runs only while result is still true, so the first failure skips every later read or
        /// write.
        /// </summary>
        protected override Boolean Serialize( HPSerializationContext context, HPStream stream, Boolean save )
        {
            Boolean result = true;

            // The start position is kept for two reasons. The header can be rewritten once the
            // body's length is known, and a load can jump to the record's stored end.
            Int64 start_offset = stream.GetOffset();
            Int32 elemHash = StaticClassHashCode;
            // On save this is a placeholder header: the version in the top 8 bits and a length of
            // zero. The real length is patched in after the body is written.
            UInt32 elemInfo = StaticClassVersion << 24;

            if (result) result = Serialize<UInt32>(context, stream, save, ref elemInfo);
            // On load, the header word splits into a version and a length. For example, 0x0100002A
            // gives version 1 and length 42 (0x2A). On save these come from the placeholder and
            // are not used later.
            UInt32 elemVersion = elemInfo >> 24;
            UInt32 elemInitialLength = elemInfo & 0x00FFFFFF;
            if (result) result = Serialize<Int32>(context, stream, save, ref elemHash);

            // A version or hash mismatch sets result to false. That skips every field read below
            // and leaves only the length check to run.
            if (!save)
            {
                if (elemVersion != StaticClassVersion || elemHash != StaticClassHashCode)
                    result = false;
            }

            // This class's fields are read or written first and the base class's data last.
            // Reordering, adding or removing a field changes the layout, and records saved before
            // the change will no longer read back.
            if (result) result = Serialize<CommanderCategory>( context, stream, save, ref _mCategory );
            if (result) result = Serialize( context, stream, save, ref _mId );
            if (result) result = Serialize( context, stream, save, ref _mSpecialWeapon );
            if (result) result = Serialize( context, stream, save, ref _mStringIdDesc );
            if (result) result = Serialize( context, stream, save, ref _mStringIdName );
            if (result) result = base.Serialize( context, stream, save );

            // The length covers everything from the start offset to the end of the base class's
            // data, the header included.
            Int64 cend_offset = stream.GetOffset();
            Int64 length = cend_offset - start_offset;

            if (save)
            {
                // The length field has 24 bits, so a record must stay under 0x1000000 bytes long.
                // The stream seeks back to overwrite the placeholder header, then returns to the
                // record's end so writing continues after it.
                elemInfo = (ClassVersion << 24) | (UInt32)length;
                stream.SeekAbsolute(start_offset);
                HPSerializable.Serialize<UInt32>(context, stream, save, ref elemInfo);
                stream.SeekAbsolute(cend_offset);
            }

            // On load, if the stored length differs from the bytes actually consumed, the stream
            // is moved to start plus the stored length and failure is returned. This also happens
            // after a header mismatch, since the field reads were skipped.
            if (!save && ((Int64)elemInitialLength != length))
            {
                stream.SeekAbsolute(start_offset + (Int64)elemInitialLength);

                result = false;
            }

            return result;

        }
        /// <summary>
        /// Reads or writes one field chosen by its property name, with no record header. It uses
        /// the same per-field call as Serialize. Any name this class does not own goes to the base
        /// class.
        /// </summary>
        public override Boolean SerializeMember( HPSerializationContext context, String memberName, HPStream stream, Boolean save )
        {
            
            if (memberName == "mCategory") return Serialize<CommanderCategory>( context, stream, save, ref _mCategory );
            if (memberName == "mId") return Serialize( context, stream, save, ref _mId );
            if (memberName == "mSpecialWeapon") return Serialize( context, stream, save, ref _mSpecialWeapon );
            if (memberName == "mStringIdDesc") return Serialize( context, stream, save, ref _mStringIdDesc );
            if (memberName == "mStringIdName") return Serialize( context, stream, save, ref _mStringIdName );
            
            return base.SerializeMember( context, memberName, stream, save );
            
        }
        /// <summary>
        /// Sets one field from an XML element named after its property. Element names not listed
        /// here go to the base class's handler.
        /// </summary>
        protected override Boolean SerializeMemberFromXml( HPSerializationContext context, XmlNode node )
        {            
            switch ( node.Name )
            {
                
                case "base":
                {
                    Boolean result = true;

                    // The base element holds the base class's fields, so each child is passed to
                    // the base handler. The results are ANDed: one failure makes the whole group
                    // report false, but the remaining children are still applied.
                    foreach( XmlNode node2 in node.ChildNodes )
                    {
                        result &= base.SerializeMemberFromXml( context, node2 );
                    }

                    return result;
                }

                case "mCategory":
                {
                    // Enum.Parse expects the member name written by SerializeToXml. It throws on a
                    // name that CommanderCategory does not define, rather than returning false.
                    mCategory = (CommanderCategory)Enum.Parse( typeof(CommanderCategory), node.InnerXml );
                    return true;
                }
                
                case "mId":
                {
                    // An empty element yields an empty string. So an id that was null when written
                    // comes back as "" rather than null.
                    mId = node.InnerText;
                    return true;
                }
                
                case "mSpecialWeapon":
                {
                    mSpecialWeapon = node.InnerText;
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
                {
                    return base.SerializeMemberFromXml( context, node );
                }
                
            }
        }
        /// <summary>
        /// Writes this object as one element named nodeName. The base class's data comes first as a
        /// nested base element, then each field as a text element using the names
        /// SerializeMemberFromXml reads.
        /// </summary>
        protected override Boolean SerializeToXml( HPSerializationContext context, String nodeName )
        {
            Boolean result = true;
            
            context.XmlWriter.WriteStartElement( nodeName );
            
            // The Xref attribute is written only when RefCount is above 1. An object with a single
            // reference carries no Xref.
            if( RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString( "Xref", this.Xref.ToString() );
            }
            
            // Because result starts true, the base class is always written; its outcome only
            // decides the return value. The fields and the closing element are written either way,
            // so the element is always closed.
            result = result && base.SerializeToXml( context, "base" );
            context.XmlWriter.WriteElementString( "mCategory", this.mCategory.ToString() );
            context.XmlWriter.WriteElementString( "mId", ( this.mId == null ? "" : this.mId ) );
            context.XmlWriter.WriteElementString( "mSpecialWeapon", ( this.mSpecialWeapon == null ? "" : this.mSpecialWeapon ) );
            context.XmlWriter.WriteElementString( "mStringIdDesc", ( this.mStringIdDesc == null ? "" : this.mStringIdDesc ) );
            context.XmlWriter.WriteElementString( "mStringIdName", ( this.mStringIdName == null ? "" : this.mStringIdName ) );
            context.XmlWriter.WriteEndElement();
            
            return result;
        }
        #endregion
        

        //
        // Variables
        //
        #region Variables
        private CommanderCategory _mCategory = CommanderCategory.Strategic;
        /// <summary>
        /// Unlike the two string table ids below, the id and special weapon start as null.
        /// SerializeToXml writes null as empty text.
        /// </summary>
        private String _mId;
        private String _mSpecialWeapon;
        private String _mStringIdDesc = "";
        private String _mStringIdName = "";
        #endregion
        

        //
        // Properties
        //
        #region Properties
        [DisplayName( "Commander Category" )]
        [Description( "The category that this commander falls under in the UI." )]
        [PropertySortOrder( 4 )]
        public CommanderCategory mCategory
        {
            get { return _mCategory; }
            set { _mCategory = value; }
        }
    
        /// <summary>
        /// PropertySortOrder values 0 to 4 order the grid as id, name, description, special weapon,
        /// category. This differs from the alphabetical field order that the binary layout uses.
        /// </summary>
        [PropertySortOrder( 0 )]
        [DisplayName( "Unique ID" )]
        [Description( "Unique id for this commander." )]
        public String mId
        {
            get { return _mId; }
            set { _mId = value; }
        }
    
        [DisplayName( "Special Weapon" )]
        [Description( "Special weapon (if any) that is enabled when this commander is selected for a mission." )]
        [PropertySortOrder( 3 )]
        public String mSpecialWeapon
        {
            get { return _mSpecialWeapon; }
            set { _mSpecialWeapon = value; }
        }
    
        [DisplayName( "Description String Table ID" )]
        [DropDownListFunctionWithFallback( "AMP.FormMain", "AMP.FormMain", "GetStringTableValues" )]
        [Description( "String table entry of this campaign's description." )]
        [PropertySortOrder( 2 )]
        public String mStringIdDesc
        {
            get { return _mStringIdDesc; }
            set { _mStringIdDesc = value; }
        }
    
        [DropDownListFunctionWithFallback( "AMP.FormMain", "AMP.FormMain", "GetStringTableValues" )]
        [Description( "String table entry of this campaign's name." )]
        [PropertySortOrder( 1 )]
        [DisplayName( "Name String Table ID" )]
        public String mStringIdName
        {
            get { return _mStringIdName; }
            set { _mStringIdName = value; }
        }
        #endregion
    }
}
