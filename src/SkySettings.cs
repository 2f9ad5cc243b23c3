/*
 * Sky plane settings (distance, size, texture file name and vertical offset) are exposed to a
 * property editor and stored in binary or XML. Binary Serialize wraps the four fields and the
 * inherited data in a record with a version/size word and a hash code, and writes the size back
 * once the length is known. On load, a wrong version, hash or length fails the read.
 * SerializeToXml writes a base element and then one element per field, and SerializeMemberFromXml
 * dispatches on those element names. SerializeMember handles one named field without any header.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

namespace DRARORO
{
  public class SkySettings : HPSerializable
  {
    /// <summary>
    /// Defaults are 122 for distance and 100 for size; the offset starts at 0 and the texture name
    /// at null.
    /// </summary>
    private float _mSkyPlaneDistance = (float)122;
    private float _mSkyPlaneSize = (float)100;
    /// <summary>
    /// Null until set; XML saves null as an empty element, which loads back as an empty string
    /// rather than null.
    /// </summary>
    private string _mSkyPlaneTextureFileName;
    private float _mSkyPlaneVerticalOffset;

    [Browsable(false)]
    public override int ClassHashCode
    {
      get { return 0x29c2c86; }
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
      get { return 0x29c2c86; }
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

    [DisplayName("Sky Plane Distance")]
    [PropertySortOrder(1)]
    [Description("Distance from the sky plane to the camera.")]
    public float mSkyPlaneDistance
    {
      get { return _mSkyPlaneDistance; }
      set { _mSkyPlaneDistance = value; }
    }

    [DisplayName("Sky Plane Size")]
    [PropertySortOrder(2)]
    [Description("Size of the sky plane.")]
    public float mSkyPlaneSize
    {
      get { return _mSkyPlaneSize; }
      set { _mSkyPlaneSize = value; }
    }

    [DisplayName("Sky Plane HPTexture")]
    [SubAssetProperty(true)]
    [FileFilter("Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|PS3 Graphics Texture Format (*.gtf)|*.gtf|Portable Network Graphic (*.png)|*.png|Direct Draw Surface (*.dds)|*.dds|Targa (*.tga)|*.tga|JPEG (*.jpg)|*.jpg|TIFF (*.tiff)|*.tiff|ALL (*.*)|*.*")]
    [PropertySortOrder(0)]
    [Description("HPTexture used for the sky plane.")]
    public string mSkyPlaneTextureFileName
    {
      get { return _mSkyPlaneTextureFileName; }
      set { _mSkyPlaneTextureFileName = value; }
    }

    [DisplayName("Sky Plane Vertical Offset")]
    [PropertySortOrder(3)]
    [Description("Size of the sky plane.")]
    public float mSkyPlaneVerticalOffset
    {
      get { return _mSkyPlaneVerticalOffset; }
      set { _mSkyPlaneVerticalOffset = value; }
    }

    protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
    {
      bool success = true;
      // Start of the record; the stored size spans from here to the end of the base data, header
      // included.
      long szPos = stream.GetOffset();

      // Serialize class hash code and combined version/size.
      int classHashCode = StaticClassHashCode;
      // The version sits in bits 24–31 and the size in bits 0–23, so a record must stay below
      // 0x1000000 bytes for the version to read back unchanged.
      uint versionAndSize = StaticClassVersion << 24;
      if (success) success = Serialize(context, stream, save, ref versionAndSize);
      uint version = versionAndSize >> 24;
      uint size = versionAndSize & 0xffffff;
      // On load this overwrites the local with the stored hash before the check below.
      if (success) success = Serialize(context, stream, save, ref classHashCode);
      if (!save)
      {
        // Either mismatch leaves success false, so no field is read and the size check then moves
        // past the record.
        if (version != StaticClassVersion || classHashCode != StaticClassHashCode)
          success = false;
      }

      // Serialize members
      if (success) success = Serialize(context, stream, save, ref _mSkyPlaneDistance);
      if (success) success = Serialize(context, stream, save, ref _mSkyPlaneSize);
      if (success) success = Serialize(context, stream, save, ref _mSkyPlaneTextureFileName);
      if (success) success = Serialize(context, stream, save, ref _mSkyPlaneVerticalOffset);
      if (success) success = base.Serialize(context, stream, save);

      // Calculate and save size
      long endPos = stream.GetOffset();
      long actualSize = endPos - szPos;
      if (save)
      {
        // Worked case: with version 0 and a 36-byte record the header becomes 0x00000024; seeking
        // back overwrites the placeholder, and seeking forward resumes at the record end.
        versionAndSize = (ClassVersion << 24) | (uint)actualSize;
        stream.SeekAbsolute(szPos);
        Serialize(context, stream, save, ref versionAndSize);
        stream.SeekAbsolute(endPos);
      }

      // On load the declared size must equal the bytes consumed; otherwise the stream skips to the
      // declared end and the read fails.
      if (!save && size != actualSize)
      {
        stream.SeekAbsolute(szPos + size);
        success = false;
      }

      return success;
    }

    public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
    {
      // The names match the XML element names, so the same string identifies a field in both
      // paths.
      if (memberName == "mSkyPlaneDistance")
        return Serialize(context, stream, save, ref _mSkyPlaneDistance);
      if (memberName == "mSkyPlaneSize")
        return Serialize(context, stream, save, ref _mSkyPlaneSize);
      if (memberName == "mSkyPlaneTextureFileName")
        return Serialize(context, stream, save, ref _mSkyPlaneTextureFileName);
      if (memberName == "mSkyPlaneVerticalOffset")
        return Serialize(context, stream, save, ref _mSkyPlaneVerticalOffset);
      return base.SerializeMember(context, memberName, stream, save);
    }

    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        // Children of base belong to the inherited class and are passed to it one by one; results
        // are combined with &=, so a failure does not stop the remaining children.
        case "base":
          bool success = true;
          foreach (XmlNode child in node.ChildNodes)
            success &= base.SerializeMemberFromXml(context, child);
          return success;
        case "mSkyPlaneDistance":
          mSkyPlaneDistance = float.Parse(node.InnerXml);
          return true;
        case "mSkyPlaneSize":
          mSkyPlaneSize = float.Parse(node.InnerXml);
          return true;
        case "mSkyPlaneTextureFileName":
          // InnerText is taken as it is, so an empty element gives an empty string.
          mSkyPlaneTextureFileName = node.InnerText;
          return true;
        case "mSkyPlaneVerticalOffset":
          mSkyPlaneVerticalOffset = float.Parse(node.InnerXml);
          return true;
      }
      return base.SerializeMemberFromXml(context, node);
    }

    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool success = true;
      context.XmlWriter.WriteStartElement(nodeName);
      // An Xref attribute is added only for objects with more than one reference.
      if (RefCount > 1)
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

      // Inherited data is written first, under base, before this class's fields.
      success = success && base.SerializeToXml(context, "base");
      context.XmlWriter.WriteElementString("mSkyPlaneDistance", mSkyPlaneDistance.ToString());
      context.XmlWriter.WriteElementString("mSkyPlaneSize", mSkyPlaneSize.ToString());
      context.XmlWriter.WriteElementString("mSkyPlaneTextureFileName", mSkyPlaneTextureFileName == null ? "" : mSkyPlaneTextureFileName);
      context.XmlWriter.WriteElementString("mSkyPlaneVerticalOffset", mSkyPlaneVerticalOffset.ToString());

      context.XmlWriter.WriteEndElement();
      return success;
    }
  }
}
