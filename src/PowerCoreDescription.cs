/*
 * Defines a power core asset saved with the "core" extension. It holds a name, two string-table
 * ids, a model asset, a speed, a vertical offset above the path, and a list of event-name pairs.
 * Serialize writes a header word (version in the top byte, byte size in the low 24 bits) and a
 * class hash, then the members in alphabetical order, then the parent's block, and finally fills
 * in the header's size. SerializeMember reads or writes one member by its exact name. The XML
 * writer and reader match each other by element name, and the parent's data sits inside a "base"
 * element.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
namespace DRARORO {
public class PowerCoreDescription : HPSerializable {
  private string _mDescriptionStringTableId;
  private SerializableList<HPStringPair> _mEventMap = new SerializableList<HPStringPair>();
  private string _mLongDescriptionStringTableId;
  private string _mModelAssetName;
  /// <summary>
  /// These defaults (10 for the offset, 15 for the speed) remain when a loaded XML file has no
  /// element for the field.
  /// </summary>
  private float _mPathVerticalOffset = 10.0f;
  private string _mPowerCoreName;
  private float _mSpeed = 15.0f;

  [System.ComponentModel.Browsable(false)]
  public override int ClassHashCode {
    get { return 0x48187af8; }
  }

  [System.ComponentModel.Browsable(false)]
  public override uint ClassVersion {
    get { return 0; }
  }

  /// <summary>
  /// Unlike the block classes, this type has a file extension and a display name, which mark it as
  /// a standalone asset.
  /// </summary>
  [System.ComponentModel.Browsable(false)]
  public override string FileExtension {
    get { return "core"; }
  }

  [System.ComponentModel.Browsable(false)]
  public override string DisplayName {
    get { return "Power Core Description"; }
  }

  [System.ComponentModel.Browsable(false)]
  public static int StaticClassHashCode {
    get { return 0x48187af8; }
  }

  [System.ComponentModel.Browsable(false)]
  public static uint StaticClassVersion {
    get { return 0; }
  }

  [System.ComponentModel.Browsable(false)]
  public static string StaticFileExtension {
    get { return "core"; }
  }

  [System.ComponentModel.Browsable(false)]
  public static string StaticDisplayName {
    get { return "Power Core Description"; }
  }

  [System.ComponentModel.DisplayName("Description String Id")]
  [System.ComponentModel.Description("String table id for this core's description.")]
  [PropertySortOrder(1)]
  public string mDescriptionStringTableId {
    get {
      return _mDescriptionStringTableId;
    }

    set {
      _mDescriptionStringTableId = value;
    }
  }

  [System.ComponentModel.Description("Key/value pairs mapping a generic event to a specific event for this object.")]
  [PropertySortOrder(6)]
  [System.ComponentModel.DisplayName("EventMap")]
  public SerializableList<HPStringPair> mEventMap {
    get {
      return _mEventMap;
    }

    set {
      _mEventMap = value;
    }
  }

  [System.ComponentModel.Description("String table id for this core's long description.")]
  [PropertySortOrder(2)]
  [System.ComponentModel.DisplayName("Long Description String Id")]
  public string mLongDescriptionStringTableId {
    get {
      return _mLongDescriptionStringTableId;
    }

    set {
      _mLongDescriptionStringTableId = value;
    }
  }

  [PropertySortOrder(5)]
  [System.ComponentModel.Description("Model Interface Description asset to use for this mob.")]
  [FileFilter("Model Interface Description ( *.mid )|*.mid")]
  [SubAssetProperty(true)]
  [System.ComponentModel.DisplayName("Model")]
  public string mModelAssetName {
    get {
      return _mModelAssetName;
    }

    set {
      _mModelAssetName = value;
    }
  }

  [System.ComponentModel.Description("Offset above path that free cores will be.")]
  [PropertySortOrder(4)]
  [System.ComponentModel.DisplayName("Offset above path")]
  public float mPathVerticalOffset {
    get {
      return _mPathVerticalOffset;
    }

    set {
      _mPathVerticalOffset = value;
    }
  }

  [System.ComponentModel.DisplayName("Core Name")]
  [PropertySortOrder(0)]
  [System.ComponentModel.Description("Core name")]
  public string mPowerCoreName {
    get {
      return _mPowerCoreName;
    }

    set {
      _mPowerCoreName = value;
    }
  }

  [System.ComponentModel.Description("Speed before modifiers")]
  [PropertySortOrder(3)]
  [System.ComponentModel.DisplayName("Speed")]
  public float mSpeed {
    get {
      return _mSpeed;
    }

    set {
      _mSpeed = value;
    }
  }

  protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save ) {
    bool success = true;

    long startOffset = stream.GetOffset();

    int staticClassHashCode = StaticClassHashCode;
    uint staticClassVersion = StaticClassVersion << 24;
    
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref staticClassVersion );
    uint classVersion = staticClassVersion >> 24;
    uint streamClassSize = staticClassVersion & 0x00ffffff;

    if( success ) success = HPSerializable.Serialize( context, stream, save, ref staticClassHashCode );
    if( ! save ) {
      if( classVersion != StaticClassVersion || staticClassHashCode != StaticClassHashCode ) success = false;
    }

    // Only the list gets a null check before serialization. The string fields go to
    // HPSerializable.Serialize as they are, including null.
    if( _mEventMap == null ) {
      _mEventMap = new SerializableList<HPStringPair>();
    }
    // This fixed order is the binary layout for both save and load. Reordering these lines makes
    // older files load into the wrong fields.
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mDescriptionStringTableId ); // DRARORO.PowerCoreDescription
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mEventMap ); // DRARORO.PowerCoreDescription
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mLongDescriptionStringTableId ); // DRARORO.PowerCoreDescription
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mModelAssetName ); // DRARORO.PowerCoreDescription
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mPathVerticalOffset ); // DRARORO.PowerCoreDescription
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mPowerCoreName ); // DRARORO.PowerCoreDescription
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mSpeed ); // DRARORO.PowerCoreDescription
    if( success ) success = base.Serialize( context, stream, save );

    long endOffset = stream.GetOffset();
    long classSerializedSize = endOffset - startOffset;
    if( save ) {
      // Fills in the real size, measured from startOffset with the header included, so a reader
      // can skip this block. Example: 96 bytes gives 0x00000060.
      staticClassVersion = ClassVersion << 24 | (uint)classSerializedSize;
      stream.SeekAbsolute( startOffset );
      HPSerializable.Serialize( context, stream, save, ref staticClassVersion );
      stream.SeekAbsolute( endOffset );
    }

    // A mismatched size, or a hash or version mismatch that skipped every member, moves the stream
    // to the recorded end and the result is false.
    if( ! save && (long)streamClassSize != classSerializedSize ) {
      // improperly seek past this class... some extra data might have been in the stream
      // that we weren't interested in at this time
      stream.SeekAbsolute( startOffset + streamClassSize );
      success = false;
    }

    return success;
  }

  /// <summary>
  /// Only exact member names match. There are no dotted paths here, and unknown names go to the
  /// parent.
  /// </summary>
  public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save ) {
    if( memberName == "mDescriptionStringTableId" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mDescriptionStringTableId ); // DRARORO.PowerCoreDescription
    } else if( memberName == "mEventMap" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mEventMap ); // DRARORO.PowerCoreDescription
    } else if( memberName == "mLongDescriptionStringTableId" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mLongDescriptionStringTableId ); // DRARORO.PowerCoreDescription
    } else if( memberName == "mModelAssetName" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mModelAssetName ); // DRARORO.PowerCoreDescription
    } else if( memberName == "mPathVerticalOffset" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mPathVerticalOffset ); // DRARORO.PowerCoreDescription
    } else if( memberName == "mPowerCoreName" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mPowerCoreName ); // DRARORO.PowerCoreDescription
    } else if( memberName == "mSpeed" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mSpeed ); // DRARORO.PowerCoreDescription
    }
    
    return base.SerializeMember( context, memberName, stream, save );
  }

  protected override bool SerializeMemberFromXml( HPSerializationContext context, XmlNode node ) {
    bool success = true;

    switch( node.Name ) {
      case "base":
        // The "base" element's children are passed to the parent one at a time. The switch then
        // exits and returns the combined result.
        success = true;
        foreach( XmlNode child in node.ChildNodes ) {
          success &= base.SerializeMemberFromXml( context, child );
        }
        break;
      case "mDescriptionStringTableId":
        mDescriptionStringTableId = node.InnerText;
        return true;
      case "mEventMap":
        mEventMap = new SerializableList<HPStringPair>();
        foreach( XmlNode child in node.ChildNodes ) {
          // The list is rebuilt from the children. Each child was written under its runtime type
          // name, and no fixed type name is passed when it is read.
          mEventMap.Add( (HPStringPair)HPSerializable.SerializeObjectFromXml( context, child, null ) );
        }
        return true;
      case "mLongDescriptionStringTableId":
        mLongDescriptionStringTableId = node.InnerText;
        return true;
      case "mModelAssetName":
        mModelAssetName = node.InnerText;
        return true;
      case "mPathVerticalOffset":
        // float.Parse here and ToString in SerializeToXml both use the current culture's number
        // format. Text that does not parse throws.
        mPathVerticalOffset = float.Parse( node.InnerXml );
        return true;
      case "mPowerCoreName":
        mPowerCoreName = node.InnerText;
        return true;
      case "mSpeed":
        mSpeed = float.Parse( node.InnerXml );
        return true;
      default:
        return base.SerializeMemberFromXml( context, node );
    }

    return success;
  }

  protected override bool SerializeToXml( HPSerializationContext context, string nodeName ) {
    bool success = true;

    context.XmlWriter.WriteStartElement( nodeName );
    if( RefCount > 1 ) {
      context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );
    }

    success &= base.SerializeToXml( context, "base" );
    // A null string is written as an empty element, so after a reload the value is "" rather than
    // null.
    context.XmlWriter.WriteElementString( "mDescriptionStringTableId", mDescriptionStringTableId == null ? "" : mDescriptionStringTableId );
    // No element is written for a null or empty map. On load the map then keeps its initial empty
    // list.
    if( mEventMap != null && mEventMap.Count > 0 ) {
      context.XmlWriter.WriteStartElement( "mEventMap" );
      foreach( HPStringPair serializableObject in mEventMap ) {
        HPSerializable.SerializeObjectToXml( context, serializableObject, serializableObject.GetType().Name );
      }
      context.XmlWriter.WriteEndElement();
    }
    context.XmlWriter.WriteElementString( "mLongDescriptionStringTableId", mLongDescriptionStringTableId == null ? "" : mLongDescriptionStringTableId );
    context.XmlWriter.WriteElementString( "mModelAssetName", mModelAssetName == null ? "" : mModelAssetName );
    context.XmlWriter.WriteElementString( "mPathVerticalOffset", mPathVerticalOffset.ToString() );
    context.XmlWriter.WriteElementString( "mPowerCoreName", mPowerCoreName == null ? "" : mPowerCoreName );
    // Written with float.ToString, which matches the float.Parse on load.
    context.XmlWriter.WriteElementString( "mSpeed", mSpeed.ToString() );

    context.XmlWriter.WriteEndElement();

    return success;
  }
}
}
