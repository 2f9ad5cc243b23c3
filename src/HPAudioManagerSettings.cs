/*
 * Holds six audio settings as editor-visible properties and reads or writes them in two forms: a
 * binary block through Serialize and an XML element through SerializeToXml and
 * SerializeMemberFromXml. The binary block starts with a packed version-and-size word and the
 * class hash, then the fields in a fixed order, then the base class's data. On load the header is
 * checked first and the consumed size is compared at the end. SerializeMember reads or writes a
 * single field chosen by its property name.
 */
using System;
using System.ComponentModel;
using System.Xml;
namespace DRARORO
{
public class HPAudioManagerSettings : HPSerializable
{
private float _mDialogueVolume = 0.5f;
private float _mEffectsVolume = 0.5f;
private float _mMasterVolume = 0.5f;
private bool _mMusicEnabled = false;
private float _mMusicIntensity = 0;
private float _mMusicVolume = 0.5f;
/// <summary>
/// Must stay equal to StaticClassHashCode, which is the value Serialize writes and checks on load.
/// </summary>
[Browsable(false)]
public override int ClassHashCode
{
get { return 0x440f6dad; }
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
/// The setter stores any value as given; nothing here clamps it to the slider range.
/// </summary>
[DisplayName("Dialogue Volume")]
[Description("Attenuates spoken dialogue. Should be between zero and 1.0")]
[SliderRange(0.0f, 1.0f)]
[PropertySortOrder(4)]
public float mDialogueVolume
{
get { return _mDialogueVolume; }
set { _mDialogueVolume = value; }
}
[DisplayName("Sound Effects Volume")]
[Description("Attenuates sound effects. Should be between zero and 1.0")]
[SliderRange(0.0f, 1.0f)]
[PropertySortOrder(3)]
public float mEffectsVolume
{
get { return _mEffectsVolume; }
set { _mEffectsVolume = value; }
}
[DisplayName("Master Volume")]
[Description("Applies attenuation to all game audio. Should be between zero and 1.0")]
[SliderRange(0.0f, 1.0f)]
[PropertySortOrder(0)]
public float mMasterVolume
{
get { return _mMasterVolume; }
set { _mMasterVolume = value; }
}
[DisplayName("Music On")]
[Description("Enable background music")]
[PropertySortOrder(2)]
public bool mMusicEnabled
{
get { return _mMusicEnabled; }
set { _mMusicEnabled = value; }
}
[DisplayName("Music Intensity")]
[Description("")]
[SliderRange(0.0f, 100.0f)]
[PropertySortOrder(5)]
public float mMusicIntensity
{
get { return _mMusicIntensity; }
set { _mMusicIntensity = value; }
}
[DisplayName("Music Volume")]
[Description("Attenuates background music. Should be between zero and 1.0")]
[SliderRange(0.0f, 1.0f)]
[PropertySortOrder(1)]
public float mMusicVolume
{
get { return _mMusicVolume; }
set { _mMusicVolume = value; }
}

#region Inherited Overrides
#region From HPSerializable
[Browsable(false)]
new public static int StaticClassHashCode
{
get { return 0x440f6dad; }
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
/// Runs in both directions: with save true each Serialize call writes the referenced value,
/// otherwise it fills that value from the stream.
/// </summary>
protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
{
bool Result = true;
// Start of this block; the recorded size is measured from here, so it includes the header itself.
long LastLoopPos = stream.GetOffset();
int ClassHash = StaticClassHashCode;
// Version sits in the top 8 bits and size in the low 24; on save this first write is a placeholder
// with size zero, patched at the end.
UInt32 VersionAndSize = StaticClassVersion << 24;
if (Result)
Result = Serialize<UInt32>(context, stream, save, ref VersionAndSize);
UInt32 Version = VersionAndSize >> 24;
UInt32 StoredSize = VersionAndSize & 0x00ffffff;
if (Result)
Result = Serialize<int>(context, stream, save, ref ClassHash);
if (!save)
{
// A mismatch leaves Result false, so every guarded field read below is skipped.
if ((Version != StaticClassVersion) || (ClassHash != StaticClassHashCode))
Result = false;
}
// The order of these calls is the binary layout: loading reads in the same order it was saved, so
// reordering fields changes the format.
if (Result)
Result &= HPSerializable.Serialize<float>(context, stream, save, ref _mDialogueVolume);
if (Result)
Result &= HPSerializable.Serialize<float>(context, stream, save, ref _mEffectsVolume);
if (Result)
Result &= HPSerializable.Serialize<float>(context, stream, save, ref _mMasterVolume);
if (Result)
Result &= HPSerializable.Serialize<bool>(context, stream, save, ref _mMusicEnabled);
if (Result)
Result &= HPSerializable.Serialize<float>(context, stream, save, ref _mMusicIntensity);
if (Result)
Result &= HPSerializable.Serialize<float>(context, stream, save, ref _mMusicVolume);
// The base class's data follows inside this block, so the measured Size covers it too.
if (Result)
Result &= base.Serialize(context, stream, save);
long thisLastPos = stream.GetOffset();
long Size = thisLastPos - LastLoopPos;
if (save)
{
// Back-patch the header with the real size, then return to the end; for example, a 40-byte block
// with version 0 gives 0x00000028. Only sizes below 0x1000000 fit beside the version byte.
VersionAndSize = ClassVersion << 24 | (UInt32)Size;
stream.SeekAbsolute(LastLoopPos);
Serialize<UInt32>(context, stream, save, ref VersionAndSize);
stream.SeekAbsolute(thisLastPos);
}
// When a failed check stopped reading early, or the byte count differs, jump to the stored end so
// the stream sits just past this block.
if (!save && ((long)StoredSize != Size))
{
stream.SeekAbsolute(LastLoopPos + StoredSize);
Result = false;
}
return Result;
}
#endregion // From HPSerializable
#region From HPSerializable
/// <summary>
/// Reads or writes one field through the typed overload; names not listed here go to the base
/// class.
/// </summary>
public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
{
if (memberName == "mDialogueVolume")
return Serialize(context, stream, save, ref _mDialogueVolume);
if (memberName == "mEffectsVolume")
return Serialize(context, stream, save, ref _mEffectsVolume);
if (memberName == "mMasterVolume")
return Serialize(context, stream, save, ref _mMasterVolume);
if (memberName == "mMusicEnabled")
return Serialize(context, stream, save, ref _mMusicEnabled);
if (memberName == "mMusicIntensity")
return Serialize(context, stream, save, ref _mMusicIntensity);
if (memberName == "mMusicVolume")
return Serialize(context, stream, save, ref _mMusicVolume);
return base.SerializeMember(context, memberName, stream, save);
}
/// <summary>
/// Handles one child element of this object's node; a "base" element is unpacked child by child
/// into the base class's handler, matching the nesting SerializeToXml writes.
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
case "mDialogueVolume":
// float.Parse uses the current culture, as does ToString when writing, and throws on malformed
// text.
mDialogueVolume = float.Parse(node.InnerXml);
return true;
case "mEffectsVolume":
mEffectsVolume = float.Parse(node.InnerXml);
return true;
case "mMasterVolume":
mMasterVolume = float.Parse(node.InnerXml);
return true;
case "mMusicEnabled":
mMusicEnabled = bool.Parse(node.InnerXml);
return true;
case "mMusicIntensity":
mMusicIntensity = float.Parse(node.InnerXml);
return true;
case "mMusicVolume":
mMusicVolume = float.Parse(node.InnerXml);
return true;
}
return base.SerializeMemberFromXml(context, node);
}
protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
{
bool Result = true;
context.XmlWriter.WriteStartElement(nodeName);
// The Xref attribute is written only when RefCount exceeds one.
if (RefCount > 1)
context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
// Base members go first, inside a "base" child; Result reflects only that call, since the element
// writes below return nothing.
Result = Result && base.SerializeToXml(context, "base");
context.XmlWriter.WriteElementString("mDialogueVolume", mDialogueVolume.ToString());
context.XmlWriter.WriteElementString("mEffectsVolume", mEffectsVolume.ToString());
context.XmlWriter.WriteElementString("mMasterVolume", mMasterVolume.ToString());
context.XmlWriter.WriteElementString("mMusicEnabled", mMusicEnabled.ToString());
context.XmlWriter.WriteElementString("mMusicIntensity", mMusicIntensity.ToString());
context.XmlWriter.WriteElementString("mMusicVolume", mMusicVolume.ToString());
context.XmlWriter.WriteEndElement();
return Result;
}
#endregion // From HPSerializable
#endregion // Inherited Overrides
} // class HPAudioManagerSettings
} // namespace DRARORO
