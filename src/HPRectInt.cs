/*
 * Holds a rectangle as two HPVector2Int<T> corners and fits it into the HPSerializable framework
 * in binary and XML form. The property setters pass the old value, the new value and the property
 * name to MemberValueChanged. The serialization overrides read and write the fields directly and
 * raise no such notification.
 */
using System.Xml;

namespace DRARORO
{
    public class HPRectInt<T> : HPSerializable
    {
        #region Members

        private HPVector2Int<T> mTopLeft;
        private HPVector2Int<T> mBottomRight;

        #endregion

        #region Constructors
        
        public HPRectInt()
        {
        }

        public HPRectInt(HPVector2Int<T> topLeft, HPVector2Int<T> bottomRight)
        {
            mTopLeft = topLeft;
            mBottomRight = bottomRight;
        }

        /// <summary>
        /// The new rectangle receives the same corner values through the constructor, which raises
        /// no change notification.
        /// </summary>
        public HPRectInt<T> Clone()
        {
            return new HPRectInt<T>(mTopLeft, mBottomRight);
        }

        #endregion

        #region Properties

        public HPVector2Int<T> TopLeft
        {
            get { return mTopLeft; }
            set 
            { 
                HPVector2Int<T> old = mTopLeft;
                mTopLeft = value;
                MemberValueChanged(old, mTopLeft, "TopLeft");
            }
        }

        public HPVector2Int<T> BottomRight
        {
            get { return mBottomRight; }
            set 
            { 
                HPVector2Int<T> old = mBottomRight;
                mBottomRight = value;
                MemberValueChanged(old, mBottomRight, "BottomRight");
            }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return mTopLeft + "," + mBottomRight;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Top-left goes first, then bottom-right, and reading must keep that order; the second
        /// corner is skipped once the first fails.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            if (success)
            {
                success = Serialize(context, stream, save, ref mTopLeft);
            }
            if (success)
            {
                success = Serialize(context, stream, save, ref mBottomRight);
            }
            return success;
        }

        /// <summary>
        /// The member names here are topLeft and bottomRight, unlike the mTopLeft and mBottomRight
        /// element names used in XML; any other name goes to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "topLeft")
            {
                return HPSerializable.Serialize(context, stream, save, ref mTopLeft);
            }
            if (memberName == "bottomRight")
            {
                return HPSerializable.Serialize(context, stream, save, ref mBottomRight);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            if (node.Name == "mTopLeft")
            {
                // The type name is built from T's runtime name, so for T of int it asks for
                // "HPVector2Int<Int32>".
                mTopLeft = (HPVector2Int<T>)HPSerializable.SerializeObjectFromXml(context, node, "HPVector2Int<" + typeof(T).Name + ">");
                return true;
            }

            if (node.Name == "mBottomRight")
            {
                mBottomRight = (HPVector2Int<T>)HPSerializable.SerializeObjectFromXml(context, node, "HPVector2Int<" + typeof(T).Name + ">");
                return true;
            }

            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            context.XmlWriter.WriteStartElement(nodeName);

            // A null corner writes no element, so reading the XML back leaves that corner as the
            // receiving object already had it.
            if (mTopLeft != null)
            {
                SerializeObjectToXml(context, mTopLeft, "mTopLeft");
            }

            if (mBottomRight != null)
            {
                SerializeObjectToXml(context, mBottomRight, "mBottomRight");
            }

            context.XmlWriter.WriteEndElement();
            return true;
        }

        #endregion
    }
}
