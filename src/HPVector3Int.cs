using System;
using System.Xml;

namespace DRARORO
{
    /// <summary>
    /// A generic 3D Int Vector
    /// </summary>
    /// <typeparam name="T">Type of number</typeparam>
    public class HPVector3Int<T> : HPSerializable
    {
        private T mX;
        private T mY;
        private T mZ;

        ///<summary>
        /// Default constructor for HPVector3Int.
        ///</summary>
        public HPVector3Int()
        {
        }

        ///<summary>
        /// Constructor for HPVector3Int with parameters
        ///<param name="x">x-value for HPVector3Int</param>
        ///<param name="y">y-value for HPVector3Int</param>
        ///<param name="z">z-value for HPVector3Int</param>
        ///</summary>
        public HPVector3Int(T x , T y, T z)
        {
            mX = x;
            mY = y;
            mZ = z;
        }

        /// <summary>
        /// A static function that is used to check if objects are equal instances of this class.
        /// </summary>
        /// <param name="lhs">The first object.</param>
        /// <param name="rhs">The second object.</param>
        /// <returns>A boolean, which is true, if they are both instances with equal values (or both null), otherwise, false.</returns>
        public static bool Equivalent(Object lhs, Object rhs)
        {
            if (lhs == null && rhs == null)
            {
                return true;
            }

            HPVector3Int<T> first = lhs as HPVector3Int<T>;
            HPVector3Int<T> second = rhs as HPVector3Int<T>;
            if (first == null || second == null)
            {
                return false;
            }

            return object.Equals(first.mX, second.mX) && object.Equals(first.mY, second.mY) && object.Equals(first.mZ, second.mZ);
        }

        /// <summary>
        /// Copy HPVector3Int
        /// </summary>
        /// <returns>HPVector3Int of type T to be copied</returns>
        public HPVector3Int<T> Clone()
        {
            return new HPVector3Int<T>(mX, mY, mZ);
        }

        /// <summary>
        /// X-value for 3D HPVector3Int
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
        /// Y-value for 3D HPVector3Int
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
        /// Z-value for 3D HPVector3Int
        /// </summary>
        public T Z
        {
            get
            {
                return mZ;
            }

            set
            {
                T oldValue = mZ;
                mZ = value;
                MemberValueChanged(oldValue, mZ, "z");
            }
        } // Z

        /// <summary>
        /// To string function that returns a string of the 3 values, of type T, being represented in the Vector.
        /// </summary>
        /// <returns>A string conversion of the 3 values being represented in the Vector.</returns>
        public override string ToString()
        {
            return mX.ToString() + "," + mY.ToString() + "," + mZ.ToString();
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
            if (retVal)
                retVal = Serialize<T>(context, stream, save, ref mX);
            if (retVal)
                retVal = Serialize<T>(context, stream, save, ref mY);
            if (retVal)
                retVal = Serialize<T>(context, stream, save, ref mZ);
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
            if (memberName == "x")
                return Serialize<T>(context, stream, save, ref mX);
            else if (memberName == "y")
                return Serialize<T>(context, stream, save, ref mY);
            else if (memberName == "z")
                return Serialize<T>(context, stream, save, ref mZ);
            else
                return base.SerializeMember(context, memberName, stream, save);
        } // SerializeMember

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
                if (node.Attributes["X"] == null || node.Attributes["Y"] == null || node.Attributes["Z"] == null)
                    return false;
                mX = (T)Convert.ChangeType(long.Parse(node.Attributes["X"].Value), typeof(T));
                mY = (T)Convert.ChangeType(long.Parse(node.Attributes["Y"].Value), typeof(T));
                mZ = (T)Convert.ChangeType(long.Parse(node.Attributes["Z"].Value), typeof(T));
                return true;
            }
            return base.SerializeMemberFromXml(context, node);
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
            context.XmlWriter.WriteAttributeString("Z", mZ.ToString());
            context.XmlWriter.WriteEndElement();
            context.XmlWriter.WriteEndElement();
            return true;
        } // SerializeToXml
    } // HPVector3Int
} // DRARORO
