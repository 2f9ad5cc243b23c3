/*
 * Defines two editor-property classes that share one binary layout. GameObjectEditorProperties
 * holds a list of message-target handles, and MultiBlockEditorProperties extends it with a
 * walkability override. Each Serialize writes a header word (version in the top byte, byte size in
 * the low 24 bits) and a class hash, then its own members, and then the parent's block, so every
 * level of a subclass nests inside the level above it. The XML methods match each other by element
 * name, and each level's parent data sits inside a "base" element. OnPropertyChanged passes the
 * whole object to the engine.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
namespace DRARORO {
public class GameObjectEditorProperties : HPSerializable {
  /// <summary>
  /// Starts empty. Serialize creates a new list again if a caller sets it to null.
  /// </summary>
  private SerializableList<uint> _mMsgTgtHandles = new SerializableList<uint>();

  [System.ComponentModel.Browsable(false)]
  public override int ClassHashCode {
    get { return 0x3e71f6cc; }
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
    get { return 0x3e71f6cc; }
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

  [System.ComponentModel.Browsable(false)]
  [PropertySortOrder(0)]
  public SerializableList<uint> mMsgTgtHandles {
    get {
      return _mMsgTgtHandles;
    }

    set {
      _mMsgTgtHandles = value;
    }
  }

  protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save ) {
    bool success = true;

    long startOffset = stream.GetOffset();

    int staticClassHashCode = StaticClassHashCode;
    // A placeholder with the version in the top byte and a size of 0. On save the real size is
    // filled in later. On load the value read from the stream replaces it.
    uint staticClassVersion = StaticClassVersion << 24;
    
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref staticClassVersion );
    uint classVersion = staticClassVersion >> 24;
    // Masking with 0x00ffffff keeps the size bits. Example: 0x00000030 gives version 0 and size
    // 48.
    uint streamClassSize = staticClassVersion & 0x00ffffff;

    if( success ) success = HPSerializable.Serialize( context, stream, save, ref staticClassHashCode );
    if( ! save ) {
      // After a mismatch no member is read, so only the header has been consumed. The size check
      // below then skips to the block's recorded end.
      if( classVersion != StaticClassVersion || staticClassHashCode != StaticClassHashCode ) success = false;
    }

    if( _mMsgTgtHandles == null ) {
      _mMsgTgtHandles = new SerializableList<uint>();
    }
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mMsgTgtHandles ); // DRARORO.GameObjectEditorProperties
    // The parent's block is written after this class's members and counts toward this class's
    // size.
    if( success ) success = base.Serialize( context, stream, save );

    long endOffset = stream.GetOffset();
    long classSerializedSize = endOffset - startOffset;
    if( save ) {
      // The size runs from startOffset, header included, and must fit in 24 bits. The stream goes
      // back to endOffset so the caller carries on after this block.
      staticClassVersion = ClassVersion << 24 | (uint)classSerializedSize;
      stream.SeekAbsolute( startOffset );
      HPSerializable.Serialize( context, stream, save, ref staticClassVersion );
      stream.SeekAbsolute( endOffset );
    }

    if( ! save && (long)streamClassSize != classSerializedSize ) {
      // improperly seek past this class... some extra data might have been in the stream
      // that we weren't interested in at this time
      stream.SeekAbsolute( startOffset + streamClassSize );
      success = false;
    }

    return success;
  }

  public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save ) {
    if( memberName == "mMsgTgtHandles" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mMsgTgtHandles ); // DRARORO.GameObjectEditorProperties
    }
    
    return base.SerializeMember( context, memberName, stream, save );
  }

  protected override bool SerializeMemberFromXml( HPSerializationContext context, XmlNode node ) {
    bool success = true;

    switch( node.Name ) {
      case "base":
        // This case breaks out of the switch and returns the combined result below. The other
        // cases return directly.
        success = true;
        foreach( XmlNode child in node.ChildNodes ) {
          success &= base.SerializeMemberFromXml( context, child );
        }
        break;
      case "mMsgTgtHandles":
        mMsgTgtHandles = new SerializableList<uint>();
        foreach( XmlNode child in node.ChildNodes ) {
          // Each child's text must be a valid uint, or uint.Parse throws.
          mMsgTgtHandles.Add( uint.Parse( child.InnerXml ) );
        }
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

    // The `&=` operator does not short-circuit, so the members below are written even if the base
    // class reports failure.
    success &= base.SerializeToXml( context, "base" );
    // No element is written for a null or empty list.
    if( mMsgTgtHandles != null && mMsgTgtHandles.Count > 0 ) {
      context.XmlWriter.WriteStartElement( "mMsgTgtHandles" );
      foreach( uint serializableObject in mMsgTgtHandles ) {
        context.XmlWriter.WriteElementString( "uint", serializableObject.ToString() );
      }
      context.XmlWriter.WriteEndElement();
    }

    context.XmlWriter.WriteEndElement();

    return success;
  }

  /// <summary>
  /// Passes this object to the engine's selected-object setter. Any change made in the editor
  /// reaches the engine only when this method is called.
  /// </summary>
  public void OnPropertyChanged() {
    EngineInterface.SetSelectedGameObjectProperties( this );
  }
}
/// <summary>
/// Adds only a walkability override on top of the base class's handle list. The header, hash check
/// and size handling follow the same layout as its parent.
/// </summary>
public class MultiBlockEditorProperties : GameObjectEditorProperties {
  private BlockWalkableOverride _mWalkableOverride;

  [System.ComponentModel.Browsable(false)]
  public override int ClassHashCode {
    get { return 0x753d387a; }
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
    get { return 0x753d387a; }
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

  [System.ComponentModel.Description("Override the block description's walkability.")]
  [System.ComponentModel.DisplayName("Walkable")]
  [PropertySortOrder(0)]
  public BlockWalkableOverride mWalkableOverride {
    get {
      return _mWalkableOverride;
    }

    set {
      _mWalkableOverride = value;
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

    // An enum value cannot be null, so unlike the parent's list this field needs no null check
    // before it is serialized.
    if( success ) success = HPSerializable.Serialize( context, stream, save, ref _mWalkableOverride ); // DRARORO.MultiBlockEditorProperties
    if( success ) success = base.Serialize( context, stream, save );

    long endOffset = stream.GetOffset();
    long classSerializedSize = endOffset - startOffset;
    if( save ) {
      staticClassVersion = ClassVersion << 24 | (uint)classSerializedSize;
      stream.SeekAbsolute( startOffset );
      HPSerializable.Serialize( context, stream, save, ref staticClassVersion );
      stream.SeekAbsolute( endOffset );
    }

    // Same recovery as in the parent: a size mismatch moves the stream to the recorded end and the
    // result is false.
    if( ! save && (long)streamClassSize != classSerializedSize ) {
      // improperly seek past this class... some extra data might have been in the stream
      // that we weren't interested in at this time
      stream.SeekAbsolute( startOffset + streamClassSize );
      success = false;
    }

    return success;
  }

  public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save ) {
    if( memberName == "mWalkableOverride" ) {
      return HPSerializable.Serialize( context, stream, save, ref _mWalkableOverride ); // DRARORO.MultiBlockEditorProperties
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
      case "mWalkableOverride":
        // The text must match an enum member name, as written by ToString in SerializeToXml, or
        // Enum.Parse throws.
        mWalkableOverride = (BlockWalkableOverride)Enum.Parse( typeof( BlockWalkableOverride ), node.InnerXml );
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
    // Always written, after the "base" element.
    context.XmlWriter.WriteElementString( "mWalkableOverride", mWalkableOverride.ToString() );

    context.XmlWriter.WriteEndElement();

    return success;
  }
}
}
