/*
 * Holds a named, switchable curve of points, each storing a time t in X and a value in Y, and
 * converts it to and from a binary stream and an XML element. Both writers emit at most cMaxPoints
 * points, so any further points in memory are dropped when saving. The XML reader has no such cap.
 * The binary form carries the enabled flag, a one-byte count and then the t/value pairs, but not
 * the name. The XML form carries the name, the flag and the points.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace DRARORO
{
    public class HPParticleValue : HPSerializable
    {
        #region Member Variables

        /// <summary>
        /// Upper bound on the points written by both serializers. It also keeps the count within
        /// the single byte used in the binary form.
        /// </summary>
        public const byte cMaxPoints = 7;
        string mName = "";
        bool mEnabled = true; 
        /// <summary>
        /// Each entry pairs t (X) with value (Y). Every serializer below reads and writes them in
        /// that order.
        /// </summary>
        List<PointF> mPoints = new List<PointF>();

        #endregion Member Variables

        #region Properties

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// The setter stores the caller's list itself rather than a copy, so later changes the
        /// caller makes to it show up here.
        /// </summary>
        public List<PointF> Points
        {
            get { return mPoints; }
            set { mPoints = value; }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        #endregion Properties

        #region Constructors

        public HPParticleValue()
        {
        }

        public HPParticleValue(string name)
        {
            mName = name;
        }

        // copy constructor
        public HPParticleValue(HPParticleValue other)
        {
            mName = other.mName;
            mEnabled = other.mEnabled;

            // All points are value types so we can clone them by
            // copying our list of points.
            mPoints = new List<PointF>(other.mPoints);
        }

        #endregion Constructors
               
        #region Serialization

        /// <summary>
        /// Reads or writes, depending on save, the enabled flag, a one-byte point count and then
        /// one t/value float pair per point. On load the list is rebuilt entirely from the stream.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;

            // Cap the number of points to max because there are potentially many
            // particle values that we'd like to avoid the added up size otherwise.
            byte pointCount = (byte)mPoints.Count;
            if (pointCount > cMaxPoints)
                pointCount = cMaxPoints;

            // Serialize our members
            success = success && Serialize(context, stream, save, ref mEnabled);
            // On load this overwrites pointCount with the stored byte, so the read loop below uses
            // the file's count instead of the current list size.
            success = success && Serialize(context, stream, save, ref pointCount);

            if(save)
            {
                // Serialize our each of our points
                for (uint pointIndex = 0; pointIndex < pointCount; ++pointIndex)
                {
                    // Only the first pointCount entries are written. With 9 points in the list,
                    // entries 7 and 8 never reach the stream.
                    float t = mPoints[(int)pointIndex].X;
                    float value = mPoints[(int)pointIndex].Y;

                    success = success && Serialize(context, stream, save, ref t);
                    success = success && Serialize(context, stream, save, ref value);
                }
            }
            else
            {
                // We'll be reading points in so wipe it out.
                mPoints.Clear();
                // Presizing to the stored count avoids regrowth while the points are added.
                mPoints.Capacity = pointCount;

                for(uint pointIndex = 0; pointIndex < pointCount; ++pointIndex)
                {
                    float t = 0.0f;
                    float value = 0.0f;

                    success = success && Serialize(context, stream, save, ref t);
                    success = success && Serialize(context, stream, save, ref value);

                    // A point is added even after a read has failed, because t and value keep
                    // their 0 defaults. The list therefore always ends with pointCount entries,
                    // and any unread ones are (0, 0).
                    mPoints.Add(new PointF(t, value));
                }
            }            

            return (success);
        }
        
        /// <summary>
        /// Returns false for every member name, so nothing in this class can be serialized on its
        /// own.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            return false;
        }

        /// <summary>
        /// Handles only a node whose name equals the runtime type's name and passes any other node
        /// to the base. A missing Name attribute rejects the node before any field changes.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            if (node.Name == GetType().Name)
            {
                if(node.Attributes["Name"] == null)
                    return false;

                mName = node.Attributes["Name"].Value;
                
                // A missing Enabled attribute, or one that bool.Parse cannot read, leaves mEnabled
                // unchanged.
                try
                {
                   for (int i = 0; i < node.Attributes.Count; ++i)
                   {
                       if(node.Attributes[i].Name == "Enabled" )
                           mEnabled = bool.Parse(node.Attributes[i].Value);
                   }
                }
                catch(Exception)
                {
                }

                // Old points are discarded first. If a later Point lacks t or value, the method
                // returns false, keeping the points read so far and skipping the rest.
                mPoints.Clear();

                // Children with any other name are ignored. The count is not capped here, so a
                // node with 10 Point children loads all 10.
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == "Point")
                    {
                        if (child.Attributes["t"] == null || child.Attributes["value"] == null)
                            return false;

                        PointF pt = new PointF();
                        // float.Parse uses the current culture, as does ToString in
                        // SerializeToXml. Text it cannot parse throws out of this method.
                        pt.X = float.Parse(child.Attributes["t"].Value);
                        pt.Y = float.Parse(child.Attributes["value"].Value);

                        mPoints.Add(pt);
                    }
                }

                return (true);
            }
            else
                return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Writes a wrapper element named nodeName that contains one element named after the
        /// runtime type. That inner element holds Name and Enabled attributes and up to cMaxPoints
        /// Point children. It is the shape SerializeMemberFromXml reads.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;

            context.XmlWriter.WriteStartElement(nodeName);
            context.XmlWriter.WriteStartElement(GetType().Name);

            context.XmlWriter.WriteAttributeString("Name", mName);
            context.XmlWriter.WriteAttributeString("Enabled", mEnabled.ToString());

            for (int i = 0; i < mPoints.Count && i < cMaxPoints; ++i)
            {
                context.XmlWriter.WriteStartElement("Point");

                context.XmlWriter.WriteAttributeString("t", mPoints[i].X.ToString());
                context.XmlWriter.WriteAttributeString("value", mPoints[i].Y.ToString());

                context.XmlWriter.WriteEndElement();
            }

            // Closes the type-named element. The following call closes the nodeName wrapper.
            context.XmlWriter.WriteEndElement();

            context.XmlWriter.WriteEndElement();     

            return (success);
        }

        #endregion Serialization
    }
}
