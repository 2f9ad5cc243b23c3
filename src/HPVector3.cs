/*
 * A three-float vector data class. Its setters report each change to listeners and parents under
 * the member names "x", "y" and "z". Binary serialization writes the floats in X, Y, Z order. XML
 * stores them as X, Y and Z attributes, and a load accepts them either on the element itself or on
 * a child named Value.
 */
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;

namespace DRARORO
{
    [TypeConverter(typeof(BasicTypeConverter))]
    public class HPVector3 : HPSerializable
    {
        private float mX;
        private float mY;
        private float mZ;

        public HPVector3()
        {
        }

        public HPVector3(float x, float y, float z)
        {
            mX = x;
            mY = y;
            mZ = z;
        }

        /// <summary>
        /// Both null counts as equal and one null as unequal; otherwise each component must agree
        /// within 1e-05, as StaticMethods.FloatEqual judges it.
        /// </summary>
        public static bool Equivalent(HPVector3 lhs, HPVector3 rhs)
        {
            if (lhs == null && rhs == null) return true;
            HPVector3 lhs_ = lhs as HPVector3;
            HPVector3 rhs_ = rhs as HPVector3;
            if (lhs_ == null || rhs_ == null) return false;
            return StaticMethods.FloatEqual(lhs_.mX, rhs_.mX, 1e-05f) && StaticMethods.FloatEqual(lhs_.mY, rhs_.mY, 1e-05f) && StaticMethods.FloatEqual(lhs_.mZ, rhs_.mZ, 1e-05f);
        }

        /// <summary>
        /// The notice is sent even when the new value equals the old one.
        /// </summary>
        public float X { get { return mX; } set { float old = mX; mX = value; MemberValueChanged(old, mX, "x"); } }
        public float Y { get { return mY; } set { float old = mY; mY = value; MemberValueChanged(old, mY, "y"); } }
        public float Z { get { return mZ; } set { float old = mZ; mZ = value; MemberValueChanged(old, mZ, "z"); } }

        /// <summary>
        /// Uses the current culture, so under a comma-decimal culture 1.5 prints as "1,5".
        /// </summary>
        public override string ToString()
        {
            return mX.ToString() + "," + mY.ToString() + "," + mZ.ToString();
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;
            if (ret) ret = Serialize(context, stream, save, ref mX);
            if (ret) ret = Serialize(context, stream, save, ref mY);
            if (ret) ret = Serialize(context, stream, save, ref mZ);
            return ret;
        }

        /// <summary>
        /// These names match the ones the setters report.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "x")
            {
                return Serialize(context, stream, save, ref mX);
            }
            if (memberName == "y")
            {
                return Serialize(context, stream, save, ref mY);
            }
            if (memberName == "z")
            {
                return Serialize(context, stream, save, ref mZ);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// All three attributes must exist. float.Parse follows the current culture, which
        /// HPXmlSerializer sets to invariant, and throws on text it can't parse.
        /// </summary>
        protected override bool SerializeAttributesFromXml(XmlNode node)
        {
            if (node.Attributes["X"] == null || node.Attributes["Y"] == null || node.Attributes["Z"] == null)
                return false;

            mX = float.Parse(node.Attributes["X"].Value);
            mY = float.Parse(node.Attributes["Y"].Value);
            mZ = float.Parse(node.Attributes["Z"].Value);
            return true;
        }

        /// <summary>
        /// Any child other than Value returns false instead of going to the base, so unrecognized
        /// children of a vector are not kept.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            if (node.Name == "Value")
            {
                if (node.Attributes["X"] == null || node.Attributes["Y"] == null || node.Attributes["Z"] == null)
                    return false;

                mX = float.Parse(node.Attributes["X"].Value);
                mY = float.Parse(node.Attributes["Y"].Value);
                mZ = float.Parse(node.Attributes["Z"].Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the three attributes and nothing else, so the vector's element carries no
        /// children.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            context.XmlWriter.WriteStartElement(nodeName);
            context.XmlWriter.WriteAttributeString("X", mX.ToString());
            context.XmlWriter.WriteAttributeString("Y", mY.ToString());
            context.XmlWriter.WriteAttributeString("Z", mZ.ToString());
            context.XmlWriter.WriteEndElement();
            return true;
        }

    }
}
