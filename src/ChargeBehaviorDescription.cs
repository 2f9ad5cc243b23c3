/*
 * Extends a behavior description with a list of aura references, an angle tolerance and a stacking
 * delay, and saves or loads them as a binary record or XML. Serialize writes a header word packing
 * version and size, then the type hash, then the aura list through SerializePointer, the two
 * floats, and finally the BehaviorDescription data, and on save it rewrites the header with the
 * measured size. A header mismatch on load skips field reading and moves the stream past the
 * record by its recorded size. The XML pair writes the aura list as child elements named after
 * each item's runtime type and rebuilds the list from those children.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class ChargeBehaviorDescription : BehaviorDescription
    {
 [Browsable(false)]
public override int ClassHashCode { get { return 1409955156; } }
/// <summary>
/// Records stored with any version other than 2 fail the load check in Serialize.
/// </summary>
[Browsable(false)]
public override uint ClassVersion { get { return 2; } }
[Browsable(false)]
public override string FileExtension { get { return @""; } }
[Browsable(false)]
public override string DisplayName { get { return @""; } }
[Browsable(false)]
public static new int StaticClassHashCode { get { return 1409955156; } }
[Browsable(false)]
public static new uint StaticClassVersion { get { return 2; } }
[Browsable(false)]
public static new string StaticFileExtension { get { return @""; } }
[Browsable(false)]
public static new string StaticDisplayName { get { return @""; } }


 
 

/// <summary>
/// The list starts empty rather than null, and the XML reader leaves it unchanged when no
/// mBehaviorAuras element is present.
/// </summary>
private SerializableList<HPAuraReference> _mBehaviorAuras = new SerializableList<HPAuraReference>();
[PropertySortOrder(0)]
[DisplayName(@"Behavior Auras")]
[Description(@"Auras that this behavior will have.")]
public SerializableList<HPAuraReference> mBehaviorAuras
{
    get { return _mBehaviorAuras; }
    set { _mBehaviorAuras = value; }
}

/// <summary>
/// These defaults of 30 degrees and 0.2 seconds stay in place whenever a load does not overwrite
/// them.
/// </summary>
private float _mDegreesOfTolerance = 30f;
[DisplayName(@"Degrees of Tolerance")]
[Description(@"The allowed variance in angle between each update tick of checking.")]
[PropertySortOrder(1)]
public float mDegreesOfTolerance
{
    get { return _mDegreesOfTolerance; }
    set { _mDegreesOfTolerance = value; }
}

private float _mTimeBeforeStacking = 0.2f;
[PropertySortOrder(2)]
[DisplayName(@"Time Before Stacking")]
[Description(@"Time in seconds before next stack of speedup is applied.")]
public float mTimeBeforeStacking
{
    get { return _mTimeBeforeStacking; }
    set { _mTimeBeforeStacking = value; }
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

            // The header packs the version into the top 8 bits and the size into the low 24; for
            // example, version 2 with a 48-byte record is 0x02000030.
            uint save_version = vs >> 24;
            uint save_size = vs & 0x00ffffff;
            

            if (success) success = Serialize(context, stream, save, ref t);

            if (!save)
            {
                // A mismatch only clears success; the following field reads are skipped, and the
                // size check later repositions the stream.
                if (save_version != StaticClassVersion || t != StaticClassHashCode)
                {
                    success = false;
                    
                }
            }

  
// A null list is replaced by an empty one before the pointer call, so a saved record never carries
// a null list; unlike the floats, the list goes through SerializePointer.
if(_mBehaviorAuras == null) _mBehaviorAuras = new SerializableList<HPAuraReference>(); if (success) success = SerializePointer(context, stream, save, ref _mBehaviorAuras);
            
 

if (success) success = Serialize(context, stream, save, ref _mDegreesOfTolerance);


if (success) success = Serialize(context, stream, save, ref _mTimeBeforeStacking);


            // The base class data is stored after this class's fields and inside the same sized
            // record.
            if (success) success = base.Serialize(context, stream, save);
                

            long endOffset = stream.GetOffset();
            long savedSize = endOffset - baseOffset;

            if (save)
            {
                //fixup the sizes.
                vs = (ClassVersion << 24) | (uint)savedSize;
                // The size is known only now, so the code seeks back to rewrite the header in
                // place and then returns to the end for later writes.
                stream.SeekAbsolute(baseOffset);
                Serialize(context, stream, save, ref vs);
                stream.SeekAbsolute(endOffset);
                
            }

            // When a load consumed a different number of bytes than recorded, the stream jumps to
            // the recorded record end and the load reports failure.
            if (!save && save_size != savedSize)
            {
                stream.SeekAbsolute(baseOffset + save_size);
                success = false;
            }
    

            return success;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            
  // The aura list is serialized through SerializePointer here as well, matching how the full
  // record stores it.
  if (memberName == @"mBehaviorAuras") {  return SerializePointer(context, stream, save, ref _mBehaviorAuras); } if (memberName == @"mDegreesOfTolerance") {  return Serialize(context, stream, save, ref _mDegreesOfTolerance); } if (memberName == @"mTimeBeforeStacking") {  return Serialize(context, stream, save, ref _mTimeBeforeStacking); } 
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
    foreach(XmlNode n in node.ChildNodes)
    {
        rv &= base.SerializeMemberFromXml(context, n);
    }
    return rv;
case @"mBehaviorAuras":
    {
    // A fresh list replaces the current one, so auras already in memory are discarded rather than
    // merged; each child is built by SerializeObjectFromXml and cast to HPAuraReference, so a
    // child that yields another type makes the cast throw.
    mBehaviorAuras = new SerializableList<HPAuraReference>();                
        foreach(XmlNode n in node.ChildNodes)
        {
    mBehaviorAuras.Add((HPAuraReference)SerializeObjectFromXml(context, n));
        }
        return true;
    }
case @"mDegreesOfTolerance":
    {
    // float.Parse uses the current culture, matching the float.ToString used when writing only
    // when both run under the same decimal separator.
    mDegreesOfTolerance = float.Parse(node.InnerXml);
    return true;
    }
case @"mTimeBeforeStacking":
    {
    mTimeBeforeStacking = float.Parse(node.InnerXml);
    return true;
    }
            }
            // Names not matched above are handled by the base class.
            return base.SerializeMemberFromXml(context, node);
        }


        /////////////////////////////////////////
        //   Serial To XML                     //
        /////////////////////////////////////////

        
        
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool rv = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1) context.XmlWriter.WriteAttributeString(@"Xref", Xref.ToString());
            rv = rv && base.SerializeToXml(context, @"base");
  // A null or empty list writes no element at all, so on reading, the object keeps whatever list
  // it already holds, initially empty. Each aura's element is named after its runtime type name
  // and is handed to SerializeObjectFromXml as a child node.
  if (mBehaviorAuras != null && mBehaviorAuras.Count > 0) { context.XmlWriter.WriteStartElement("mBehaviorAuras"); foreach (HPAuraReference n in mBehaviorAuras) { SerializeObjectToXml(context, n, n.GetType().Name); } context.XmlWriter.WriteEndElement(); }
 context.XmlWriter.WriteElementString(@"mDegreesOfTolerance", mDegreesOfTolerance.ToString());
 context.XmlWriter.WriteElementString(@"mTimeBeforeStacking", mTimeBeforeStacking.ToString());
 
            // The closing tag ends the element opened with nodeName, which contains the base
            // element and every field written above.
            context.XmlWriter.WriteEndElement();
            return rv;
        }
       
    }
}
