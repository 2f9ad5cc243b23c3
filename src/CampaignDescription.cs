/*
 * Describes a campaign by an id, a multiplayer-only flag, a sort order and the string table keys
 * for its name and description, and saves or loads it as binary or XML. Serialize writes a header
 * word packing version and size, then the type hash, then the five fields in declaration order,
 * then the base class data, and patches the header size once everything is written. On load, a
 * hash or version mismatch stops field reading, and the recorded size is used to skip the record.
 * SerializeMember addresses one field by name, and the XML methods write one element per field
 * after a nested base element and parse them back by element name.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class CampaignDescription : HPSerializable
    {
 [Browsable(false)]
public override int ClassHashCode { get { return 735835460; } }
[Browsable(false)]
public override uint ClassVersion { get { return 1; } }
[Browsable(false)]
public override string FileExtension { get { return @"campaign"; } }
[Browsable(false)]
public override string DisplayName { get { return @"Campaign Description"; } }
[Browsable(false)]
public static new int StaticClassHashCode { get { return 735835460; } }
[Browsable(false)]
public static new uint StaticClassVersion { get { return 1; } }
[Browsable(false)]
public static new string StaticFileExtension { get { return @"campaign"; } }
[Browsable(false)]
public static new string StaticDisplayName { get { return @"Campaign Description"; } }


/// <summary>
/// _mId starts null while the two string table keys start empty; the XML writer turns null into an
/// empty element, so after an XML round trip mId reads back as an empty string rather than null.
/// </summary>
private string _mId;
[DisplayName(@"Unique ID")]
[Description(@"Unique id for this campaign.")]
[PropertySortOrder(0)]
public string mId
{
    get { return _mId; }
    set { _mId = value; }
}

private bool _mIsMultiplayerOnly;
[DisplayName(@"Is Multiplayer Only")]
[PropertySortOrder(4)]
[Description(@"This is a multiplayer only campaign.")]
public bool mIsMultiplayerOnly
{
    get { return _mIsMultiplayerOnly; }
    set { _mIsMultiplayerOnly = value; }
}

/// <summary>
/// Any int is stored; nothing here enforces uniqueness or spacing between campaigns.
/// </summary>
private int _mSortOrder;
[DisplayName(@"Sort Order")]
[Description(@"When displaying the list of all campaigns where this campagin should appear.  Skipping numbers is recommended to make future insertions easier.")]
[PropertySortOrder(3)]
public int mSortOrder
{
    get { return _mSortOrder; }
    set { _mSortOrder = value; }
}

 
 

/// <summary>
/// Any string is stored; nothing in this class checks the value against an existing string table
/// entry.
/// </summary>
private string _mStringIdDesc = @"";
[PropertySortOrder(2)]
[DropDownListFunctionWithFallback(@"AMP.FormMain", @"AMP.FormMain", @"GetStringTableValues")]
[DisplayName(@"Description String Table ID")]
[Description(@"String table entry of this campaign's description.")]
public string mStringIdDesc
{
    get { return _mStringIdDesc; }
    set { _mStringIdDesc = value; }
}

private string _mStringIdName = @"";
[DisplayName(@"Name String Table ID")]
[PropertySortOrder(1)]
[DropDownListFunctionWithFallback(@"AMP.FormMain", @"AMP.FormMain", @"GetStringTableValues")]
[Description(@"String table entry of this campaign's name.")]
public string mStringIdName
{
    get { return _mStringIdName; }
    set { _mStringIdName = value; }
}
        protected override bool    Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
 
            bool success = true;

            // member variables

            long baseOffset = stream.GetOffset();

            // type hash
            int t = StaticClassHashCode;
            // version +size
            uint vs = StaticClassVersion << 24;

            // Type hash  and version for sanity checking and serializing validation
            if (success) success = Serialize(context, stream, save, ref vs);

            // For a version 1 record of 60 bytes, the header is (1 << 24) | 60 = 0x0100003C,
            // giving save_version 1 and save_size 60; the 24-bit mask recovers sizes only up to
            // 0xFFFFFF bytes.
            uint save_version = vs >> 24;
            uint save_size = vs & 0x00ffffff;
            

            if (success) success = Serialize(context, stream, save, ref t);

            if (!save)
            {
                // A failed check clears success, so every field read below is skipped, and the
                // size check later moves the stream to the end of the record.
                if (save_version != StaticClassVersion || t != StaticClassHashCode)
                {
                    success = false;
                    
                }
            }

  
// These five fields must be read in exactly the order they were written; inserting, removing or
// reordering one shifts every later field in old records.
if (success) success = Serialize(context, stream, save, ref _mId);


if (success) success = Serialize(context, stream, save, ref _mIsMultiplayerOnly);


if (success) success = Serialize(context, stream, save, ref _mSortOrder);


  


if (success) success = Serialize(context, stream, save, ref _mStringIdDesc);


if (success) success = Serialize(context, stream, save, ref _mStringIdName);


            // The base class data sits inside this same sized record, after this class's fields,
            // so its bytes count toward savedSize.
            if (success) success = base.Serialize(context, stream, save);
                

            long endOffset = stream.GetOffset();
            long savedSize = endOffset - baseOffset;

            // On save, the placeholder header is overwritten in place with the real version and
            // size, and the stream then returns to the end so the next record follows.
            if (save)
            {
                //fixup the sizes.
                vs = (ClassVersion << 24) | (uint)savedSize;
                stream.SeekAbsolute(baseOffset);
                Serialize(context, stream, save, ref vs);
                stream.SeekAbsolute(endOffset);
                
            }

            // A size mismatch on load jumps to where the header says the record ends and marks the
            // load failed, which keeps the caller aligned on the next record.
            if (!save && save_size != savedSize)
            {
                stream.SeekAbsolute(baseOffset + save_size);
                success = false;
            }
    

            return success;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            
  // Lookup uses the exact, case-sensitive property name; unmatched names fall through to the base
  // class.
  if (memberName == @"mId") {  return Serialize(context, stream, save, ref _mId); } if (memberName == @"mIsMultiplayerOnly") {  return Serialize(context, stream, save, ref _mIsMultiplayerOnly); } if (memberName == @"mSortOrder") {  return Serialize(context, stream, save, ref _mSortOrder); } if (memberName == @"mStringIdDesc") {  return Serialize(context, stream, save, ref _mStringIdDesc); } if (memberName == @"mStringIdName") {  return Serialize(context, stream, save, ref _mStringIdName); } 
            return base.SerializeMember(context, memberName, stream, save);        
            
        }

        /////////////////////////////////////////
        //   Serial From XML                   //
        /////////////////////////////////////////

        
        
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
// Children of a base element are each passed to the base parser, and the results are ANDed so any
// failing child fails the whole element.
case @"base":
    bool rv = true;
    foreach(XmlNode n in node.ChildNodes)
    {
        rv &= base.SerializeMemberFromXml(context, n);
    }
    return rv;
case @"mId":
    {
    // String fields use InnerText, so escaped characters come back unescaped, while the flag and
    // the sort order parse InnerXml.
    mId = node.InnerText;
    return true;
    }
case @"mIsMultiplayerOnly":
    {
    // bool.Parse accepts the True or False text that bool.ToString writes, ignoring case, and
    // throws on other text, as int.Parse does on non-numeric text.
    mIsMultiplayerOnly = bool.Parse(node.InnerXml);
    return true;
    }
case @"mSortOrder":
    {
    mSortOrder = int.Parse(node.InnerXml);
    return true;
    }
  
case @"mStringIdDesc":
    {
    mStringIdDesc = node.InnerText;
    return true;
    }
case @"mStringIdName":
    {
    mStringIdName = node.InnerText;
    return true;
    }
            }
            // Unrecognized element names are left to the base class.
            return base.SerializeMemberFromXml(context, node);
        }


        /////////////////////////////////////////
        //   Serial To XML                     //
        /////////////////////////////////////////

        
        
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool rv = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when RefCount exceeds 1.
            if (RefCount > 1) context.XmlWriter.WriteAttributeString(@"Xref", Xref.ToString());
            rv = rv && base.SerializeToXml(context, @"base");
 // Null strings are written as empty text, and reading them back gives an empty string.
 context.XmlWriter.WriteElementString(@"mId", mId == null ? "" : mId);
 context.XmlWriter.WriteElementString(@"mIsMultiplayerOnly", mIsMultiplayerOnly.ToString());
 context.XmlWriter.WriteElementString(@"mSortOrder", mSortOrder.ToString());
  
 context.XmlWriter.WriteElementString(@"mStringIdDesc", mStringIdDesc == null ? "" : mStringIdDesc);
 context.XmlWriter.WriteElementString(@"mStringIdName", mStringIdName == null ? "" : mStringIdName);
 
            // Elements are written with base first and then the fields, but the reader dispatches
            // on element name, so their order is not relied on when parsing.
            context.XmlWriter.WriteEndElement();
            return rv;
        }
       
    }
}
