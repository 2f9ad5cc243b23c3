/*
 * Editor properties for a road block: a fillet distance and a road description name, both exposed
 * to the property grid. They are saved in a binary block behind the usual version, size and
 * class-hash header, followed by the base class's data. The XML form writes the base class's
 * members in a nested "base" element before the two fields, and SerializeMemberFromXml reads them
 * back by element name.
 */
using System;
using System.ComponentModel;
using System.Xml;
namespace DRARORO
{
public class RoadBlockEditorProperties : BlockEditorProperties
{
[Browsable(false)]
public override int ClassHashCode
{
get { return 0x7c9e1a1f; }
}
[Browsable(false)]
public override UInt32 ClassVersion
{
get { return 0x00; }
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
/// <summary>
/// Defaults to 1.0, inside the 0 to 8 slider range; the setter does not enforce that range.
/// </summary>
private float _mFilletDistance = 1.0f;
[DisplayName("Fillet Distance")]
[Description("Fillet distance.")]
[SliderRange(0.0f, 8.0f)]
[PropertySortOrder(0)]
public float mFilletDistance
{
get { return _mFilletDistance; }
set { _mFilletDistance = value; }
}
/// <summary>
/// Starts empty rather than null.
/// </summary>
private string _mRoadDescriptionName = "";
[DisplayName("Road Description Name")]
[Description("")]
[DropDownListFunctionWithFallback("DG2Editor.MainForm", "DG2Editor.MainForm", "GetRoadMaterials")]
[PropertySortOrder(1)]
public string mRoadDescriptionName
{
get { return _mRoadDescriptionName; }
set { _mRoadDescriptionName = value; }
}
#region Inherited Overrides
#region From HPSerializable
[Browsable(false)]
new public static int StaticClassHashCode
{
get { return 0x7c9e1a1f; }
}
[Browsable(false)]
new public static UInt32 StaticClassVersion
{
get { return 0x00; }
}
[Browsable(false)]
new public static string StaticFileExtension
{
get { return ""; }
}
[Browsable(false)]
new public static string StaticDisplayName
{
get { return ""; }
}
/// <summary>
/// In save mode the values are written; otherwise they are read into the same fields by reference.
/// </summary>
protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
{
bool Result = true;
long LastLoopPos = stream.GetOffset();
int ClassHash = StaticClassHashCode;
UInt32 VersionAndSize = StaticClassVersion << 24;
if (Result)
Result = Serialize<UInt32>(context, stream, save, ref VersionAndSize);
UInt32 Version = VersionAndSize >> 24;
UInt32 StoredSize = VersionAndSize & 0x00ffffff;
if (Result)
Result = Serialize<int>(context, stream, save, ref ClassHash);
if (!save)
{
if ((Version != StaticClassVersion) || (ClassHash != StaticClassHashCode))
Result = false;
}
// Float first, then the string; loading relies on this exact order.
if (Result)
Result &= HPSerializable.Serialize<float>(context, stream, save, ref _mFilletDistance);
// Uses the untyped overload, which the string field resolves to.
if (Result)
Result &= HPSerializable.Serialize(context, stream, save, ref _mRoadDescriptionName);
if (Result)
Result &= base.Serialize(context, stream, save);
long thisLastPos = stream.GetOffset();
long Size = thisLastPos - LastLoopPos;
if (save)
{
VersionAndSize = ClassVersion << 24 | (UInt32)Size;
stream.SeekAbsolute(LastLoopPos);
Serialize<UInt32>(context, stream, save, ref VersionAndSize);
stream.SeekAbsolute(thisLastPos);
}
// StoredSize is compared with the bytes actually consumed; on difference the stream is moved to
// the block's stored end.
if (!save && ((long)StoredSize != Size))
{
stream.SeekAbsolute(LastLoopPos + StoredSize);
Result = false;
}
return Result;
}
#endregion // From HPSerializable
#region From BlockEditorProperties
/// <summary>
/// Serializes one field by name; unmatched names go to the base class.
/// </summary>
public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
{
if (memberName == "mFilletDistance")
return Serialize(context, stream, save, ref _mFilletDistance);
if (memberName == "mRoadDescriptionName")
return Serialize(context, stream, save, ref _mRoadDescriptionName);
return base.SerializeMember(context, memberName, stream, save);
}
/// <summary>
/// A "base" element's children are each fed to the base class; other element names are matched
/// against this class's two fields.
/// </summary>
protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
{
string NodeName = node.Name;
switch (NodeName)
{
case "base":
bool ReturnValue = true;
foreach (XmlNode child in node.ChildNodes)
ReturnValue &= base.SerializeMemberFromXml(context, child);
return ReturnValue;
case "mFilletDistance":
mFilletDistance = float.Parse(node.InnerXml);
return true;
case "mRoadDescriptionName":
// InnerText yields the decoded text of the element, so escaped characters come back as written.
mRoadDescriptionName = node.InnerText;
return true;
}
return base.SerializeMemberFromXml(context, node);
}
protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
{
bool Result = true;
context.XmlWriter.WriteStartElement(nodeName);
if (RefCount > 1)
context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
Result = Result && base.SerializeToXml(context, "base");
context.XmlWriter.WriteElementString("mFilletDistance", mFilletDistance.ToString());
// A null name is written as an empty element, so it reads back as "" rather than null.
context.XmlWriter.WriteElementString("mRoadDescriptionName", mRoadDescriptionName == null ? "" : mRoadDescriptionName);
context.XmlWriter.WriteEndElement();
return Result;
}
#endregion // From BlockEditorProperties
#endregion // Inherited Overrides
} // class RoadBlockEditorProperties
} // namespace DRARORO
