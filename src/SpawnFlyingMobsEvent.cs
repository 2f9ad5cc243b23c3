/*
 * Extends a mob-spawning event with one string, a spline name. Serialize writes a header word
 * (version in the top byte, byte size in the low 24 bits) and a class hash, then the spline name,
 * then the parent's block, and fills in the size once the end is known. The XML methods match each
 * other by element name, and the parent's data sits inside a "base" element.
 */
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
namespace DRARORO {
public class SpawnFlyingMobsEvent : SpawnMobsEvent {
  /// <summary>
  /// Null by default. Serialize passes it on without a null check.
  /// </summary>
  private string _mSplineName;

  [System.ComponentModel.Browsable(false)]
  public override int ClassHashCode {
    get { return 0x6a13d59a; }
  }

  [System.ComponentModel.Browsable(false)]
  public override uint ClassVersion {
    get { return 0; }
  }

  [System.ComponentModel.Browsable(false)]
  public override string FileExtension {
    get { return ""; }
  }

  [System.ComponentModel.Browsable(false)]
  public override string DisplayName {
    get { return ""; }
  }

  [System.ComponentModel.Browsable(false)]
  public static int StaticClassHashCode {
    get { return 0x6a13d59a; }
  }

  [System.ComponentModel.Browsable(false)]
  public static uint StaticClassVersion {
    get { return 0; }
  }

  [System.ComponentModel.Browsable(false)]
  public static string StaticFileExtension {
    get { return ""; }
  }

  [System.ComponentModel.Browsable(false)]
  public static string StaticDisplayName {
    get { return ""; }
  }

  [System.ComponentModel.DisplayName("SplineName")]
  [System.ComponentModel.Description("Spline to use for spawning.")]
  [PropertySortOrder(0)]
  public string mSplineName {
    get {
      return _mSplineName;
    }

    set {
      _mSplineName = value;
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

    // The parent's whole block follows this one member and counts toward this block's recorded
    // size.
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mSplineName ); // DRARORO.SpawnFlyingMobsEvent
    if( success ) success = base.Serialize( context, stream, save );

    long endOffset = stream.GetOffset();
    long classSerializedSize = endOffset - startOffset;
    if( save ) {
      // Example: 40 bytes from startOffset gives a header of 0x00000028, which is written at the
      // start of the block.
      staticClassVersion = ClassVersion << 24 | (uint)classSerializedSize;
      stream.SeekAbsolute( startOffset );
      HPSerializable.Serialize( context, stream, save, ref staticClassVersion );
      stream.SeekAbsolute( endOffset );
    }

    // On load, a recorded size that differs from the bytes read moves the stream to the recorded
    // end, and the result is false.
    if( ! save && (long)streamClassSize != classSerializedSize ) {
      // improperly seek past this class... some extra data might have been in the stream
      // that we weren't interested in at this time
      stream.SeekAbsolute( startOffset + streamClassSize );
      success = false;
    }

    return success;
  }

  public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save ) {
    if( memberName == "mSplineName" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mSplineName ); // DRARORO.SpawnFlyingMobsEvent
    }
    
    return base.SerializeMember( context, memberName, stream, save );
  }

  protected override bool SerializeMemberFromXml( HPSerializationContext context, XmlNode node ) {
    bool success = true;

    switch( node.Name ) {
      case "base":
        success = true;
        foreach( XmlNode child in node.ChildNodes ) {
          success &= base.SerializeMemberFromXml( context, child );
        }
        break;
      case "mSplineName":
        // InnerText of an empty element is "", so a spline name that was null before saving comes
        // back as "".
        mSplineName = node.InnerText;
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
    // Null is written as an empty element, after the "base" element.
    context.XmlWriter.WriteElementString( "mSplineName", mSplineName == null ? "" : mSplineName );

    context.XmlWriter.WriteEndElement();

    return success;
  }
}
}
