using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class HPMessageData_FireSpecialWeapon : HPMessageData_PropagatedMessage
    {
        #region ClassGuids
        [Browsable(false)]
        public override int ClassHashCode
        {
            get
            {
                return -580310852;
            }
        }

        [Browsable(false)]
        public new static int StaticClassHashCode
        {
            get
            {
                return -580310852;
            }
        }

        #endregion
        #region ClassVersion

        [Browsable(false)]
        public override uint ClassVersion
        {
            get
            {
                return 0;
            }
        }

        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            get
            {
                return 0;
            }
        }

        #endregion
        #region FileExtension

        [Browsable(false)]
        public override string FileExtension
        {
            get
            {
                return "";
            }
        }

        [Browsable(false)]
        public new static string StaticFileExtension
        {
            get
            {
                return "";
            }
        }


        #endregion
        #region DisplayName

        [Browsable(false)]
        public override string DisplayName
        {
            get
            {
                return "";
            }
        }

        [Browsable(false)]
        public new static string StaticDisplayName
        {
            get
            {
                return "";
            }
        }

        #endregion
        #region Serialize

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;

            // remember where we started in the stream
            Int64 startingLocation = stream.GetOffset();

            // write/read class id for validation (use int)
            int classHashCode = StaticClassHashCode;

            // write/read class version for forward/backward compatibility (use byte rather than int to save space)
            // put class version in high byte of size so that a memberwise inspection of the file
            // still sees 4 byte values which all end in 0
            UInt32 classVersion = StaticClassVersion << 24;
            // process the class version in place
            if (success)
                success = HPSerializable.Serialize<UInt32>(context, stream, save, ref classVersion);
            // we'll interpret the version and non - version portions of the data below
            UInt32 serializedClassVersion = (classVersion >> 24);
            UInt32 serializedSize = (classVersion & 0x0ffffff);

            // process the class hash code value in place
            if (success)
                success = HPSerializable.Serialize<Int32>(context, stream, save, ref classHashCode);

            // don't bother reading on if we are finding garbage data
            if (!save)
            {
                if ((serializedClassVersion != StaticClassVersion) || (classHashCode != StaticClassHashCode))
                {
                     success = false;
                }
            }

            // serialize the base class
            if (success)
                success = base.Serialize(context, stream, save);

            Int64 actualLocation = stream.GetOffset();
            Int64 actualSize = actualLocation - startingLocation;

            // if we're saving, update the class version/size header with the actual size we just wrote
            if (save)
            {
                classVersion = ((ClassVersion << 24) | (UInt32)actualSize);
                stream.SeekAbsolute(startingLocation);
                HPSerializable.Serialize<UInt32>(context, stream, save, ref classVersion);
                stream.SeekAbsolute(actualLocation);
            }

            // if we're loading, use the actual size we just measured to verify how much we read
            if ((!save) && (serializedSize != actualSize))
            {
                // move to the correct location 
                stream.SeekAbsolute(startingLocation + (Int64)serializedSize);
                // fail this serialization
                success = false;
            }

            return success;
        }


        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            return base.SerializeMember(context, memberName, stream, save);
        }

        #endregion
        #region SerializeFromXml

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        bool success = true;
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return success;
                    }
            }
            return base.SerializeMemberFromXml(context, node);
        }
        

        #endregion
        #region SerializeToXml

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            success &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();
            return success;
        }

        
        #endregion
    }
}
