using System;
using System.Xml;

namespace DRARORO
{
    /// <summary>
    /// A generic 2D Int Vector
    /// </summary>
    /// <typeparam name="T">Type of number</typeparam>
    public class HPVector2Int<T> : HPSerializable
    {
        private T mX;
        private T mY;

        ///<summary>
        /// Default constructor for HPVector2Int.
        ///</summary>
        public HPVector2Int()
        {
        } // HPVector2Int

        ///<summary>
        /// Constructor for HPVector2Int with parameters
        ///<param name="x">x-value for HPVector2Int</param>
        ///<param name="y">y-value for HPVector2Int</param>
        ///</summary>
        public HPVector2Int(T x, T y)
        {
            mX = x;
            mY = y;
        } // HPVector2Int

        /// <summary>
        /// A static function that is used to check if objects are equal instances of this class.
        /// </summary>
        /// <param name="lhs">The first object.</param>
        /// <param name="rhs">The second object.</param>
        /// <returns>A boolean, which is true, if they are both instances with equal values (or both null), otherwise, false.</returns>
        public static bool Equivalent(Object lhs, Object rhs)
        {
            if (lhs == null && rhs == null) { return true; }

            HPVector2Int<T> first = lhs as HPVector2Int<T>;
            HPVector2Int<T> second = rhs as HPVector2Int<T>;
            if (first == null || second == null)
            {
                return false;
            }

            return object.Equals(first.mX, second.mX) && object.Equals(first.mY, second.mY);
        } // Equivalent

        /// <summary>
        /// Copy HPVector2Int
        /// </summary>
        /// <returns>HPVector2Int of type T to be copied</returns>
        public HPVector2Int<T> Clone()
        {
            return new HPVector2Int<T>(mX, mY);
        } // Clone

        /// <summary>
        /// X-value for 2D HPVector2Int
        /// </summary>
        public T X
        {
            get
            {
                return mX;
            }

            set
            {
                T oldValue = mX;
                mX = value;
                MemberValueChanged(oldValue, mX, "x");
            }
        } // X

        /// <summary>
        /// Y-value for 2D HPVector2Int
        /// </summary>
        public T Y
        {
            get
            {
                return mY;
            }

            set
            {
                T oldValue = mY;
                mY = value;
                MemberValueChanged(oldValue, mY, "y");
            }
        } // Y

        /// <summary>
        /// To string function that returns a string of the 2 values, of type T, being represented in the Vector.
        /// </summary>
        /// <returns>A string conversion of the 2 values being represented in the Vector.</returns>
        public override string ToString()
        {
            return mX.ToString() + "," + mY.ToString();
        } // ToString

        /// <summary>
        /// Serializing member values
        /// </summary>
        /// <param name="context"></param>
        /// <param name="stream"></param>
        /// <param name="save"></param>
        /// <returns>A boolean, which is true, if serializing was fruitful, otherwise,
        /// false.</returns>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool retVal = true;
            if (retVal) { retVal = Serialize<T>(context, stream, save, ref mX); }
            if (retVal) { retVal = Serialize<T>(context, stream, save, ref mY); }
            return retVal;
        } // Serialize

        /// <summary>
        /// Serialize member by name
        /// </summary>
        /// <param name="context"></param>
        /// <param name="memberName"></param>
        /// <param name="stream"></param>
        /// <param name="save"></param>
        /// <returns></returns>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "x") { return Serialize<T>(context, stream, save, ref mX); }
            else if (memberName == "y") { return Serialize<T>(context, stream, save, ref mY); }
            else { return base.SerializeMember(context, memberName, stream, save); }
        } // SerializeMember
             
        /// <summary>
        /// Serializing member values from XmlNode attributes
        /// </summary>
        /// <param name="node"></param>
        /// <returns>A boolean, which is true, if serializing was fruitful, otherwise,
        /// false.</returns>
        protected override bool SerializeAttributesFromXml(XmlNode node)
        {
            if (node.Attributes["X"] == null || node.Attributes["Y"] == null) return false;
            mX = (T)Convert.ChangeType(long.Parse(node.Attributes["X"].Value), typeof(T));
            mY = (T)Convert.ChangeType(long.Parse(node.Attributes["Y"].Value), typeof(T));
            return true;
        } // SerializeAttributesFromXml

        /// <summary>
        /// Serializing member values from XmlNode
        /// </summary>
        /// <param name="context"></param>
        /// <param name="node"></param>
        /// <returns>A boolean, which is true, if serializing was fruitful, otherwise,
        /// false.</returns>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            if (node.Name == "Value")
            {
                if (node.Attributes["X"] == null || node.Attributes["Y"] == null) return false;
                mX = (T)Convert.ChangeType(long.Parse(node.Attributes["X"].Value), typeof(T));
                mY = (T)Convert.ChangeType(long.Parse(node.Attributes["Y"].Value), typeof(T));
                return true;
            }
            return false;
        } // SerializeMemberFromXml

        /// <summary>
        /// Serializing member values to XmlNode
        /// </summary>
        /// <param name="context"></param>
        /// <param name="nodeName"></param>
        /// <returns>A boolean, which is true, if serializing was fruitful, otherwise,
        /// false.</returns>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            context.XmlWriter.WriteStartElement(nodeName);
            context.XmlWriter.WriteStartElement("Value");
            context.XmlWriter.WriteAttributeString("X", mX.ToString());
            context.XmlWriter.WriteAttributeString("Y", mY.ToString());
            context.XmlWriter.WriteEndElement();
            context.XmlWriter.WriteEndElement();
            return true;
        } // SerializeToXml
    } // HPVector2Int
} // DRARORO
