/*
 * Holds three camera floats (height 400, field of view 60 and pitch 60 by default) and moves them
 * between an object and two stored forms, a binary stream record and an XML element. Serialize
 * writes or reads a header word packing version and size, then the type hash, then the three
 * fields in a fixed order, then the base class data, and on save it patches the header with the
 * measured size. SerializeMember reaches one field by name. SerializeToXml writes one child
 * element per field after a nested base element, and SerializeMemberFromXml parses those elements
 * back by name.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class CameraZoomSettings : HPSerializable
    {
 [Browsable(false)]
public override int ClassHashCode { get { return 1191639881; } }
[Browsable(false)]
public override uint ClassVersion { get { return 0; } }
[Browsable(false)]
public override string FileExtension { get { return @""; } }
[Browsable(false)]
public override string DisplayName { get { return @""; } }
[Browsable(false)]
public static new int StaticClassHashCode { get { return 1191639881; } }
[Browsable(false)]
public static new uint StaticClassVersion { get { return 0; } }
[Browsable(false)]
public static new string StaticFileExtension { get { return @""; } }
[Browsable(false)]
public static new string StaticDisplayName { get { return @""; } }


private float _mCameraHeight = 400f;
[PropertySortOrder(0)]
[DisplayName(@"Camera Height")]
[Description(@"Camera height value.")]
public float mCameraHeight
{
    get { return _mCameraHeight; }
    set { _mCameraHeight = value; }
}

private float _mFOV = 60f;
[Description(@"Camera height value in grid/ block coordinates.")]
[DisplayName(@"FOV")]
[PropertySortOrder(2)]
public float mFOV
{
    get { return _mFOV; }
    set { _mFOV = value; }
}

private float _mPitch = 60f;
[DisplayName(@"Pitch")]
[Description(@"Camera height value in grid/ block coordinates.")]
[PropertySortOrder(1)]
public float mPitch
{
    get { return _mPitch; }
    set { _mPitch = value; }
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

            // The top 8 bits carry the version and the low 24 bits the record size in bytes; for
            // example, a header of 0x00000014 reads as version 0 and size 20. On save these are
            // only the placeholder values, with a size of 0.
            uint save_version = vs >> 24;
            uint save_size = vs & 0x00ffffff;
            

            if (success) success = Serialize(context, stream, save, ref t);

            // A type or version mismatch only clears success; the field reads below are then
            // skipped, and the size check further down repositions the stream.
            if (!save)
            {
                if (save_version != StaticClassVersion || t != StaticClassHashCode)
                {
                    success = false;
                    
                }
            }

  
// Fields are read in the same order they are written, so reordering or inserting a field changes
// the layout and old records no longer line up.
if (success) success = Serialize(context, stream, save, ref _mCameraHeight);


if (success) success = Serialize(context, stream, save, ref _mFOV);


if (success) success = Serialize(context, stream, save, ref _mPitch);


            if (success) success = base.Serialize(context, stream, save);
                

            // savedSize runs from the start of the header to the end of the base class data, so it
            // counts the header word and the hash as well.
            long endOffset = stream.GetOffset();
            long savedSize = endOffset - baseOffset;

            // The header was first written with a size of 0 because the size was not yet known;
            // the code seeks back to overwrite it with the measured size, then returns to the end
            // so later writes follow this record.
            if (save)
            {
                //fixup the sizes.
                vs = (ClassVersion << 24) | (uint)savedSize;
                stream.SeekAbsolute(baseOffset);
                Serialize(context, stream, save, ref vs);
                stream.SeekAbsolute(endOffset);
                
            }

            // When a load consumed more or fewer bytes than the header recorded, including after a
            // failed type check, the stream is moved to the recorded end so the caller can
            // continue past this record, and the load reports failure.
            if (!save && save_size != savedSize)
            {
                stream.SeekAbsolute(baseOffset + save_size);
                success = false;
            }
    

            return success;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            
  // Reads or writes a single field chosen by its exact property name; any other name goes to the
  // base class.
  if (memberName == @"mCameraHeight") {  return Serialize(context, stream, save, ref _mCameraHeight); } if (memberName == @"mFOV") {  return Serialize(context, stream, save, ref _mFOV); } if (memberName == @"mPitch") {  return Serialize(context, stream, save, ref _mPitch); } 
            return base.SerializeMember(context, memberName, stream, save);        
            
        }

        /////////////////////////////////////////
        //   Serial From XML                   //
        /////////////////////////////////////////

        
        
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
case @"base":
    bool rv = true;
    // A base element holds the base class's own members as children, each handed to the base
    // parser; results are ANDed, so one failure fails the element while the other members are
    // still applied.
    foreach(XmlNode n in node.ChildNodes)
    {
        rv &= base.SerializeMemberFromXml(context, n);
    }
    return rv;
case @"mCameraHeight":
    {
    // float.Parse here and float.ToString in SerializeToXml both follow the current culture, so
    // text written under one decimal separator may not parse under another.
    mCameraHeight = float.Parse(node.InnerXml);
    return true;
    }
case @"mFOV":
    {
    mFOV = float.Parse(node.InnerXml);
    return true;
    }
case @"mPitch":
    {
    mPitch = float.Parse(node.InnerXml);
    return true;
    }
            }
            // Element names not matched above go to the base class.
            return base.SerializeMemberFromXml(context, node);
        }


        /////////////////////////////////////////
        //   Serial To XML                     //
        /////////////////////////////////////////

        
        
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool rv = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is added only when RefCount is above 1.
            if (RefCount > 1) context.XmlWriter.WriteAttributeString(@"Xref", Xref.ToString());
            // Base data is written first as a nested base element, the form SerializeMemberFromXml
            // expects; rv reflects only this base result, because the field writes return nothing.
            rv = rv && base.SerializeToXml(context, @"base");
 context.XmlWriter.WriteElementString(@"mCameraHeight", mCameraHeight.ToString());
 context.XmlWriter.WriteElementString(@"mFOV", mFOV.ToString());
 context.XmlWriter.WriteElementString(@"mPitch", mPitch.ToString());
 
            context.XmlWriter.WriteEndElement();
            return rv;
        }
       
    }
}
