/*
 * Defines a road asset saved with the "road" extension. It holds a material list file, an ordered
 * list of segments and a sequence mode. Serialize writes a header word (version in the top byte,
 * byte size in the low 24 bits) and a class hash, then the three members, then the parent's block,
 * and finally fills in the size. SerializeMember reads or writes one member by exact name. The XML
 * writer and reader match each other by element name, and the parent's data sits inside a "base"
 * element.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
namespace DRARORO {
public class RoadDescription : HPSerializable {
  private string _mMaterialListName;
  /// <summary>
  /// An enum, so it defaults to its zero value and needs no null check.
  /// </summary>
  private RoadSequenceMode _mSequenceMode;

  [System.ComponentModel.Browsable(false)]
  public override int ClassHashCode {
    get { return 0x514971df; }
  }

  [System.ComponentModel.Browsable(false)]
  public override uint ClassVersion {
    get { return 0; }
  }

  [System.ComponentModel.Browsable(false)]
  public override string FileExtension {
    get { return "road"; }
  }

  [System.ComponentModel.Browsable(false)]
  public override string DisplayName {
    get { return "Road Description"; }
  }

  [System.ComponentModel.Browsable(false)]
  public static int StaticClassHashCode {
    get { return 0x514971df; }
  }

  [System.ComponentModel.Browsable(false)]
  public static uint StaticClassVersion {
    get { return 0; }
  }

  [System.ComponentModel.Browsable(false)]
  public static string StaticFileExtension {
    get { return "road"; }
  }

  [System.ComponentModel.Browsable(false)]
  public static string StaticDisplayName {
    get { return "Road Description"; }
  }

  [PropertySortOrder(2)]
  [System.ComponentModel.Description("This is the file name of the materials used for this model instance.")]
  [FileFilter("Material List Description ( *.materials )|*.materials")]
  [System.ComponentModel.DisplayName("Material File")]
  [SubAssetProperty(true)]
  public string mMaterialListName {
    get {
      return _mMaterialListName;
    }

    set {
      _mMaterialListName = value;
    }
  }

  /// <summary>
  /// Starts empty. Serialize creates a new list if a caller has set it to null.
  /// </summary>
  private SerializableList<RoadSegment> _mRoadSegments = new SerializableList<RoadSegment>();
  [System.ComponentModel.Description("Road Segments")]
  [PropertySortOrder(1)]
  [System.ComponentModel.DisplayName("Road Segments")]
  public SerializableList<RoadSegment> mRoadSegments {
    get {
      return _mRoadSegments;
    }

    set {
      _mRoadSegments = value;
    }
  }

  [PropertySortOrder(0)]
  [System.ComponentModel.Description("The sequence mode specifies how segment blocks are ordered within roads.")]
  [System.ComponentModel.DisplayName("Sequence Mode")]
  public RoadSequenceMode mSequenceMode {
    get {
      return _mSequenceMode;
    }

    set {
      _mSequenceMode = value;
    }
  }

  protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save ) {
    bool success = true;

    long startOffset = stream.GetOffset();

    int staticClassHashCode = StaticClassHashCode;
    uint staticClassVersion = StaticClassVersion << 24;
    
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref staticClassVersion );
    uint classVersion = staticClassVersion >> 24;
    // Example: a header of 0x00000040 gives version 0 and a recorded size of 64 bytes.
    uint streamClassSize = staticClassVersion & 0x00ffffff;

    if( success ) success = HPSerializable.Serialize( context, stream, save, ref staticClassHashCode );
    if( ! save ) {
      if( classVersion != StaticClassVersion || staticClassHashCode != StaticClassHashCode ) success = false;
    }

    // This check runs on both save and load, so the list serializer gets an object.
    if( _mRoadSegments == null ) {
      _mRoadSegments = new SerializableList<RoadSegment>();
    }
    // This order is the binary layout. Save and load go through these same lines, so they stay in
    // step.
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mMaterialListName ); // DRARORO.RoadDescription
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mRoadSegments ); // DRARORO.RoadDescription
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mSequenceMode ); // DRARORO.RoadDescription
    if( success ) success = base.Serialize( context, stream, save );

    long endOffset = stream.GetOffset();
    long classSerializedSize = endOffset - startOffset;
    if( save ) {
      // The size, measured from startOffset, must fit in the low 24 bits, and the stream returns
      // to endOffset afterwards.
      staticClassVersion = ClassVersion << 24 | (uint)classSerializedSize;
      stream.SeekAbsolute( startOffset );
      HPSerializable.Serialize( context, stream, save, ref staticClassVersion );
      stream.SeekAbsolute( endOffset );
    }

    if( ! save && (long)streamClassSize != classSerializedSize ) {
      // improperly seek past this class... some extra data might have been in the stream
      // that we weren't interested in at this time
      stream.SeekAbsolute( startOffset + streamClassSize );
      // After a failed check the stream is already at the recorded end, so the caller can go on to
      // the next object.
      success = false;
    }

    return success;
  }

  public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save ) {
    if( memberName == "mMaterialListName" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mMaterialListName ); // DRARORO.RoadDescription
    } else if( memberName == "mRoadSegments" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mRoadSegments ); // DRARORO.RoadDescription
    } else if( memberName == "mSequenceMode" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mSequenceMode ); // DRARORO.RoadDescription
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
      case "mMaterialListName":
        mMaterialListName = node.InnerText;
        return true;
      case "mRoadSegments":
        // Any existing segments are discarded. The new list holds one segment per child element,
        // in document order.
        mRoadSegments = new SerializableList<RoadSegment>();
        foreach( XmlNode child in node.ChildNodes ) {
          mRoadSegments.Add( (RoadSegment)HPSerializable.SerializeObjectFromXml( context, child, null ) );
        }
        return true;
      case "mSequenceMode":
        // The text must be an exact RoadSequenceMode member name, as ToString writes it, or
        // Enum.Parse throws.
        mSequenceMode = (RoadSequenceMode)Enum.Parse( typeof( RoadSequenceMode ), node.InnerXml );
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
    context.XmlWriter.WriteElementString( "mMaterialListName", mMaterialListName == null ? "" : mMaterialListName );
    // No element is written for a null or empty segment list, so loading such a file keeps the
    // empty default.
    if( mRoadSegments != null && mRoadSegments.Count > 0 ) {
      context.XmlWriter.WriteStartElement( "mRoadSegments" );
      foreach( RoadSegment serializableObject in mRoadSegments ) {
        HPSerializable.SerializeObjectToXml( context, serializableObject, serializableObject.GetType().Name );
      }
      context.XmlWriter.WriteEndElement();
    }
    // Always written by name, after the segments.
    context.XmlWriter.WriteElementString( "mSequenceMode", mSequenceMode.ToString() );

    context.XmlWriter.WriteEndElement();

    return success;
  }
}
}
