/*
 * Pairs a model description file name with a relative placement weight and stores both in binary
 * or XML. Binary Serialize frames the two fields and the inherited data in a record headed by a
 * version/size word and a hash code. It rewrites the size after the write and rejects records
 * whose version, hash or length differ on load. XML nests inherited data under a base element
 * followed by one element per field; SerializeMember reads or writes a single named field.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
  public class TDODescription : HPSerializable
  {
    /// <summary>
    /// Null by default; XML writes null as an empty element, and loading that element gives an
    /// empty string, not null.
    /// </summary>
    private string _mModelDescriptionFilename = null;
    /// <summary>
    /// Default weight 1; nothing here clamps it, and the 0 to 1 bound exists only in the
    /// SliderRange editor attribute.
    /// </summary>
    private float _mPlacementProbability = (float)1;

    [Browsable(false)]
    public override int ClassHashCode
    {
      get { return 0x7835a4f4; }
    }

    [Browsable(false)]
    public override uint ClassVersion
    {
      get { return 0x0; }
    }

    [Browsable(false)]
    public override string FileExtension
    {
      get { return ""; }
    }

    [Browsable(false)]
    public override string DisplayName
    {
      get { return ""; }
    }

    [Browsable(false)]
    public static new int StaticClassHashCode
    {
      get { return 0x7835a4f4; }
    }

    [Browsable(false)]
    public static new uint StaticClassVersion
    {
      get { return 0x0; }
    }

    [Browsable(false)]
    public static new string StaticFileExtension
    {
      get { return ""; }
    }

    [Browsable(false)]
    public static new string StaticDisplayName
    {
      get { return ""; }
    }

    [SubAssetProperty(true)]
    [FileFilter("Model ( *.mid )|*.mid")]
    [DisplayName("Model")]
    [Description("The file name for the model description.")]
    [PropertySortOrder(0)]
    public string mModelDescriptionFilename
    {
      get { return _mModelDescriptionFilename; }
      set { _mModelDescriptionFilename = value; }
    }

    [DisplayName("Probability of HPPlacement")]
    [SliderRange((float)0, (float)1, -1)]
    [PropertySortOrder(1)]
    [Description("How likely this model is to be placed down relative to other models in the group.")]
    public float mPlacementProbability
    {
      get { return _mPlacementProbability; }
      set { _mPlacementProbability = value; }
    }

    protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
    {
      bool success = true;
      // Start offset; the size stored in the header includes the header itself.
      long szPos = stream.GetOffset();

      // Serialize class hash code and combined version/size.
      int classHashCode = StaticClassHashCode;
      // Placeholder header: version 0 in the top byte and size 0 until patched.
      uint versionAndSize = StaticClassVersion << 24;
      if (success) success = Serialize(context, stream, save, ref versionAndSize);
      uint version = versionAndSize >> 24;
      uint size = versionAndSize & 0xffffff;
      if (success) success = Serialize(context, stream, save, ref classHashCode);
      if (!save)
      {
        // A failed check skips the field reads; the size check below then moves the stream to the
        // declared record end.
        if (version != StaticClassVersion || classHashCode != StaticClassHashCode)
          success = false;
      }

      // Serialize members
      if (success) success = Serialize(context, stream, save, ref _mModelDescriptionFilename);
      if (success) success = Serialize(context, stream, save, ref _mPlacementProbability);
      // Base data comes after both fields and counts toward this record's size.
      if (success) success = base.Serialize(context, stream, save);

      // Calculate and save size
      long endPos = stream.GetOffset();
      long actualSize = endPos - szPos;
      if (save)
      {
        // Example: a 24-byte record gives 0x00000018, written over the placeholder before
        // returning to endPos.
        versionAndSize = (ClassVersion << 24) | (uint)actualSize;
        stream.SeekAbsolute(szPos);
        Serialize(context, stream, save, ref versionAndSize);
        stream.SeekAbsolute(endPos);
      }

      if (!save && size != actualSize)
      {
        stream.SeekAbsolute(szPos + size);
        success = false;
      }

      return success;
    }

    public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
    {
      if (memberName == "mModelDescriptionFilename")
        return Serialize(context, stream, save, ref _mModelDescriptionFilename);
      if (memberName == "mPlacementProbability")
        return Serialize(context, stream, save, ref _mPlacementProbability);
      // Any other name goes to the base class, which owns the inherited fields.
      return base.SerializeMember(context, memberName, stream, save);
    }

    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        case "base":
          bool success = true;
          // Inherited fields are read from inside the base element; &= keeps reading after a
          // failure.
          foreach (XmlNode child in node.ChildNodes)
            success &= base.SerializeMemberFromXml(context, child);
          return success;
        case "mModelDescriptionFilename":
          mModelDescriptionFilename = node.InnerText;
          return true;
        case "mPlacementProbability":
          // Parsed with the current culture, matching ToString on save.
          mPlacementProbability = float.Parse(node.InnerXml);
          return true;
      }
      return base.SerializeMemberFromXml(context, node);
    }

    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool success = true;
      context.XmlWriter.WriteStartElement(nodeName);
      // Only objects referenced more than once get an Xref attribute.
      if (RefCount > 1)
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

      success = success && base.SerializeToXml(context, "base");
      context.XmlWriter.WriteElementString("mModelDescriptionFilename", mModelDescriptionFilename == null ? "" : mModelDescriptionFilename);
      context.XmlWriter.WriteElementString("mPlacementProbability", mPlacementProbability.ToString());

      context.XmlWriter.WriteEndElement();
      return success;
    }
  }
}
