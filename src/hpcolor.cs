/*
 * Represents an RGBA colour as four floats, which the byte-based constructors scale into 0 to 1.
 * It converts from byte components, from a packed ARGB uint and to and from System.Drawing.Color.
 * It serializes in three ways. The binary form is a raw run of R, G, B and A floats with no
 * header. In HPSerializable XML the components are attributes, either of the element named by the
 * caller or of a "Value" child. IXmlSerializable writes them on a nested "Values" element instead.
 * Setters report each change through MemberValueChanged under the same lower-case keys that
 * SerializeMember accepts.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRARORO
{
    [TypeConverter(typeof(BasicTypeConverter))]
    [Editor(typeof(ColorEditor), typeof(BaseUITypeEditor))]
    public class HPColor : HPSerializable, IXmlSerializable
    {
        private float mR;
        private float mG;
        private float mB;
        private float mA;

        public System.Xml.Schema.XmlSchema GetSchema() { return (null); }

        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement();

            // After ReadStartElement the reader sits on the inner element written by WriteXml, so
            // these calls read its attributes; TryParse leaves a component at 0 when its attribute
            // is missing or malformed.
            float.TryParse(reader.GetAttribute("R"), out this.mR);
            float.TryParse(reader.GetAttribute("G"), out this.mG);
            float.TryParse(reader.GetAttribute("B"), out this.mB);
            float.TryParse(reader.GetAttribute("A"), out this.mA);

            // Steps past the inner element before consuming the end tag of the wrapper.
            reader.Read();
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Values");
            writer.WriteAttributeString("R", this.R.ToString());
            writer.WriteAttributeString("G", this.G.ToString());
            writer.WriteAttributeString("B", this.B.ToString());
            writer.WriteAttributeString("A", this.A.ToString());
            writer.WriteEndElement();
        }

        public HPColor()
        {
        }

        public HPColor(System.Drawing.Color color)
        {
            // Byte values are scaled by 1/255; e.g. 128 becomes about 0.502.
            mR = (float)(((float)color.R) / 0xff);
            mG = (float)(((float)color.G) / 0xff);
            mB = (float)(((float)color.B) / 0xff);
            mA = (float)(((float)color.A) / 0xff);
        }
        public HPColor(float r, float g, float b, float a)
        {
            mR = r;
            mG = g;
            mB = b;
            mA = a;
        }
        public HPColor(int r, int g, int b)
        {
            mR = (float)(((float)r) / 0xff);
            mG = (float)(((float)g) / 0xff);
            mB = (float)(((float)b) / 0xff);
            // Alpha defaults to fully opaque when only RGB is given.
            mA = (float)1;
        }
        public HPColor(int r, int g, int b, int a)
        {
            mR = (float)(((float)r) / 0xff);
            mG = (float)(((float)g) / 0xff);
            mB = (float)(((float)b) / 0xff);
            mA = (float)(((float)a) / 0xff);
        }

        public HPColor(uint colorValue)
        {
            // The packing is ARGB from the high byte down; e.g. 0x80FF0000 gives A ≈ 0.502, R = 1,
            // G = 0, B = 0.
            mR = ((float)((colorValue >> 16) & 0xff)) / 255.0f;
            mG = ((float)((colorValue >> 8) & 0xff)) / 255.0f;
            mB = ((float)(colorValue & 0xff)) / 255.0f;
            mA = ((float)((colorValue >> 24) & 0xff)) / 255.0f;
        }

        /// <summary>
        /// The key passed to MemberValueChanged matches the name SerializeMember uses for the same
        /// component.
        /// </summary>
        public float R { get { return mR; } set { float old = mR; mR = value; MemberValueChanged(old, mR, "r"); } }
        public float G { get { return mG; } set { float old = mG; mG = value; MemberValueChanged(old, mG, "g"); } }
        public float B { get { return mB; } set { float old = mB; mB = value; MemberValueChanged(old, mB, "b"); } }
        public float A { get { return mA; } set { float old = mA; mA = value; MemberValueChanged(old, mA, "a"); } }

        /// <summary>
        /// Scales back by 255 and truncates. A component outside 0 to 1 yields a value outside 0 to
        /// 255, which Color.FromArgb rejects with an exception.
        /// </summary>
        public System.Drawing.Color Color { get { return System.Drawing.Color.FromArgb((int)(this.mA * 255.0f), (int)(this.mR * 255.0f), (int)(this.mG * 255.0f), (int)(this.mB * 255.0f)); } }

        public static bool Equivalent(object lhs, object rhs)
        {
            // Two nulls match, while one null or a non-HPColor operand does not. Components are
            // compared with a tolerance of 1e-05 passed to StaticMethods.FloatEqual.
            if (lhs == null && rhs == null) return true;
            HPColor lhs_ = lhs as HPColor;
            HPColor rhs_ = rhs as HPColor;
            if (lhs_ == null || rhs_ == null) return false;
            return StaticMethods.FloatEqual(lhs_.mR, rhs_.mR, 1e-05f) && StaticMethods.FloatEqual(lhs_.mG, rhs_.mG, 1e-05f) && StaticMethods.FloatEqual(lhs_.mB, rhs_.mB, 1e-05f) && StaticMethods.FloatEqual(lhs_.mA, rhs_.mA, 1e-05f);
        }
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;
            // No header, version or size is written, so the binary layout is exactly these four
            // floats in this order.
            if (ret) ret = Serialize(context, stream, save, ref mR);
            if (ret) ret = Serialize(context, stream, save, ref mG);
            if (ret) ret = Serialize(context, stream, save, ref mB);
            if (ret) ret = Serialize(context, stream, save, ref mA);
            return ret;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "r")
            {
                return Serialize(context, stream, save, ref mR);
            }
            if (memberName == "g")
            {
                return Serialize(context, stream, save, ref mG);
            }
            if (memberName == "b")
            {
                return Serialize(context, stream, save, ref mB);
            }
            if (memberName == "a")
            {
                return Serialize(context, stream, save, ref mA);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeAttributesFromXml(XmlNode node)
        {
            // All four attributes are checked before any is assigned, so a missing one returns
            // false with the colour unchanged; float.Parse can still throw on malformed text.
            if (node.Attributes["R"] == null || node.Attributes["G"] == null || node.Attributes["B"] == null || node.Attributes["A"] == null)
                return false;

            mR = float.Parse(node.Attributes["R"].Value);
            mG = float.Parse(node.Attributes["G"].Value);
            mB = float.Parse(node.Attributes["B"].Value);
            mA = float.Parse(node.Attributes["A"].Value);
            return true;
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            // Only a child named "Value" is handled here; other names go to the base class.
            if (node.Name == "Value")
            {
                if (node.Attributes["R"] == null || node.Attributes["G"] == null || node.Attributes["B"] == null || node.Attributes["A"] == null)
                    return false;

                mR = float.Parse(node.Attributes["R"].Value);
                mG = float.Parse(node.Attributes["G"].Value);
                mB = float.Parse(node.Attributes["B"].Value);
                mA = float.Parse(node.Attributes["A"].Value);
                return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            context.XmlWriter.WriteStartElement(nodeName);
            // Uses the same attribute names that SerializeAttributesFromXml expects, written with
            // the current culture's number format.
            context.XmlWriter.WriteAttributeString("R", mR.ToString());
            context.XmlWriter.WriteAttributeString("G", mG.ToString());
            context.XmlWriter.WriteAttributeString("B", mB.ToString());
            context.XmlWriter.WriteAttributeString("A", mA.ToString());
            context.XmlWriter.WriteEndElement();
            return true;
        }
    }
}
