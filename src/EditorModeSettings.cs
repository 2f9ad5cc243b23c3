/*
 * Stores editor view settings: the camera's starting distance, pitch and yaw, four grid line
 * colors and the major grid interval, each with a default. Each color getter creates its default
 * color on first read, so callers never see null. Serialize writes one versioned block with all
 * eight members in alphabetical order by name, followed by the base block. SerializeMember reaches
 * single members, and dotted names reach members inside a color. SerializeToXml and
 * SerializeMemberFromXml carry the same values as XML elements named after the members.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
   // ---------------------------------------------------------------------------
   public class EditorModeSettings : HPSerializable
   {
      #region Variables
      #region Private
      /// <summary>
      /// These four color fields start as null. The matching getter or Serialize fills in the
      /// default the first time it is needed.
      /// </summary>
      private HPColor _mGridColorMajor;
      private HPColor _mGridColorMinor;
      private HPColor _mVisibilityGridColorMajor;
      private HPColor _mVisibilityGridColorMinor;
      /// <summary>
      /// Starting camera values stay in place until a load replaces them; the property descriptions
      /// give the two angles in degrees.
      /// </summary>
      private float _mCameraInitialDist = 500.0f;
      private float _mCameraInitialPhi = 60.0f;
      private float _mCameraInitialTheta = 180.0f;
      /// <summary>
      /// Defaults to 4. The XML reader fills it with UInt32.Parse, which throws on negative or
      /// non-numeric text.
      /// </summary>
      private uint _mGridIntervalMajor = 4;
      #endregion
      #region Public
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public override int ClassHashCode { get { return unchecked((int)0xd7de6d23); } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public override uint ClassVersion { get { return 1; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public override string FileExtension { get { return "editormode"; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public override string DisplayName { get { return "Editor Mode Settings"; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public static int StaticClassHashCode { get { return unchecked((int)0xd7de6d23); } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public static uint StaticClassVersion { get { return 1; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public static string StaticFileExtension { get { return "editormode"; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public static string StaticDisplayName { get { return "Editor Mode Settings"; } }

      // ------------------------------------------------------------------------
      [PropertySortOrder(5)]
      [SliderRange(0, 2000, -1)]
      [Description("Camera initial distance")]
      [DisplayName("Camera initial distance")]
      public float mCameraInitialDist
      {
         get { return _mCameraInitialDist; }
         set { _mCameraInitialDist = value; }
      }

      // ------------------------------------------------------------------------
      [DisplayName("Camera initial phi")]
      [Description("Camera rotation initial phi (pitch) in degrees")]
      [SliderRange(0, 180, -1)]
      [PropertySortOrder(4)]
      public float mCameraInitialPhi
      {
         get { return _mCameraInitialPhi; }
         set { _mCameraInitialPhi = value; }
      }

      // ------------------------------------------------------------------------
      [PropertySortOrder(3)]
      [SliderRange(0, 360, -1)]
      [DisplayName("Camera initial theta")]
      [Description("Camera rotation initial theta (yaw) in degrees")]
      public float mCameraInitialTheta
      {
         get { return _mCameraInitialTheta; }
         set { _mCameraInitialTheta = value; }
      }

      // ------------------------------------------------------------------------
      [PropertySortOrder(1)]
      [Description("The color of the major grid lines.")]
      [DisplayName("Grid color (major)")]
      public HPColor mGridColorMajor
      {
         get
         {
            // The default is created lazily: the first read stores a new color, so later reads
            // return that same instance and changes made to it stay.
            if (_mGridColorMajor == null)
            {
               _mGridColorMajor = new HPColor(0.4f, 0.0f, 0.8f, 1.0f);
            }
            return _mGridColorMajor;
         }
         // Null may be assigned; the next read or the next Serialize puts the default color back.
         set { _mGridColorMajor = value; }
      }

      // ------------------------------------------------------------------------
      [Description("The color of the minor grid lines.")]
      [PropertySortOrder(0)]
      [DisplayName("Grid color (minor)")]
      public HPColor mGridColorMinor
      {
         get
         {
            if (_mGridColorMinor == null)
            {
               // Same lazy default as the major grid color, with each value halved: 0.4 and 0.8
               // become 0.2 and 0.4.
               _mGridColorMinor = new HPColor(0.2f, 0.0f, 0.4f, 1.0f);
            }
            return _mGridColorMinor;
         }
         set { _mGridColorMinor = value; }
      }

      // ------------------------------------------------------------------------
      [SliderRange(2, 20, -1)]
      [DisplayName("Grid interval (major)")]
      [Description("The interval between major grid lines")]
      [PropertySortOrder(2)]
      public UInt32 mGridIntervalMajor
      {
         get { return _mGridIntervalMajor; }
         set { _mGridIntervalMajor = value; }
      }

      // ------------------------------------------------------------------------
      [Description("The color of the major visibility grid lines.")]
      [PropertySortOrder(7)]
      [DisplayName("Visibility Grid color (major)")]
      public HPColor mVisibilityGridColorMajor
      {
         get
         {
            if (_mVisibilityGridColorMajor == null)
            {
               // Same lazy pattern, using a different default from the two grid colors above.
               _mVisibilityGridColorMajor = new HPColor(0.0f, 0.4f, 0.8f, 1.0f);
            }
            return _mVisibilityGridColorMajor;
         }
         set { _mVisibilityGridColorMajor = value; }
      }

      // ------------------------------------------------------------------------
      [DisplayName("Visibility grid color (minor)")]
      [Description("The color of the minor visibility grid lines.")]
      [PropertySortOrder(6)]
      public HPColor mVisibilityGridColorMinor
      {
         get
         {
            if (_mVisibilityGridColorMinor == null)
            {
               // Each value is half of the major visibility color's default, the same ratio used
               // by the two grid colors.
               _mVisibilityGridColorMinor = new HPColor(0.0f, 0.2f, 0.4f, 1.0f);
            }
            return _mVisibilityGridColorMinor;
         }
         set { _mVisibilityGridColorMinor = value; }
      }
      #endregion
      #endregion
      #region Methods
      #region Public

      // ------------------------------------------------------------------------
      protected override Boolean Serialize(HPSerializationContext context, HPStream stream, Boolean save)
      {
         Boolean retVal = true;
         // store position
         long classStartOffset = stream.GetOffset();

         // Serialize magic cookie
         Int32 cookie = StaticClassHashCode;
         // The class version goes in the top 8 bits; the low 24 bits are filled with the block
         // size after the members are written. Version 1 gives 0x01000000 here.
         UInt32 version = StaticClassVersion << 24;
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref version);
         }
         // On load, splits the stored word: for 0x01000030, saveVersion is 1 and fixupOffset is
         // 0x30 = 48, the byte size of the whole block.
         UInt32 saveVersion = version >> 24;
         UInt32 fixupOffset = version & 0xffffff;

         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref cookie);
         }

         // Data with any version other than 1, or a different hash, fails the load. Every member
         // read below is then skipped, so the fields keep their values.
         if (false == save)
         {
            // check machine type
            if (saveVersion != StaticClassVersion || cookie != StaticClassHashCode)
            {
               retVal = false;
            }
         }
         // init members if needed
         // serialize members
         if (null == _mGridColorMajor)
         {
            // Serialize works on the fields directly and skips the getters, so null colors get the
            // same defaults here before writing; these values must match the ones in the getters.
            _mGridColorMajor = new HPColor(0.4f, 0.0f, 0.8f, 1.0f);
         }
         if (null == _mGridColorMinor)
         {
            _mGridColorMinor = new HPColor(0.2f, 0.0f, 0.4f, 1.0f);
         }
         if (null == _mVisibilityGridColorMajor)
         {
            _mVisibilityGridColorMajor = new HPColor(0.0f, 0.4f, 0.8f, 1.0f);
         }
         if (null == _mVisibilityGridColorMinor)
         {
            _mVisibilityGridColorMinor = new HPColor(0.0f, 0.2f, 0.4f, 1.0f);
         }
         if (retVal)
         {
            // Alphabetical by member name, this order is the stored layout: distance, phi, theta,
            // the two grid colors, the interval, then the two visibility colors. A load reads them
            // in the same order.
            retVal = Serialize(context, stream, save, ref _mCameraInitialDist);
         }
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref _mCameraInitialPhi);
         }
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref _mCameraInitialTheta);
         }
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref _mGridColorMajor);
         }
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref _mGridColorMinor);
         }
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref _mGridIntervalMajor);
         }
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref _mVisibilityGridColorMajor);
         }
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref _mVisibilityGridColorMinor);
         }
         if (retVal)
         {
            // The base class adds its own header and members as a block nested inside this one, so
            // they count toward classSize.
            retVal = base.Serialize(context, stream, save);
         }
         // updated size
         long classCurrentOffset = stream.GetOffset();
         long classSize = classCurrentOffset - classStartOffset;
         if (save)
         {
            // Patches the header with the measured size (48 bytes at version 1 becomes
            // 0x01000030), then seeks back to the end of the block so the next object is written
            // after it.
            version = (ClassVersion << 24) | (UInt32)classSize;
            stream.SeekAbsolute(classStartOffset);
            Serialize(context, stream, save, ref version);
            stream.SeekAbsolute(classCurrentOffset);
         }
         if (false == save)
         {
            // A size mismatch moves the stream to the stored end of the block, so the object after
            // it can still be read, and the load reports failure.
            if (fixupOffset != classSize)
            {
               // size mismatch: seek to fixup offset (recover from serialization mismatch)
               stream.SeekAbsolute(classStartOffset + fixupOffset);
               retVal = false;
            }
         }
         return retVal;
      }

      // ------------------------------------------------------------------------
      public override Boolean SerializeMember(HPSerializationContext context, string memberName, HPStream stream, Boolean save)
      {
         // Handles one member picked by name, using the same calls as Serialize but writing no
         // header; any name not matched here goes to the base class.
         if ("mCameraInitialDist" == memberName)
         {
            return Serialize(context, stream, save, ref _mCameraInitialDist);
         }
         if ("mCameraInitialPhi" == memberName)
         {
            return Serialize(context, stream, save, ref _mCameraInitialPhi);
         }
         if ("mCameraInitialTheta" == memberName)
         {
            return Serialize(context, stream, save, ref _mCameraInitialTheta);
         }
         if ("mGridColorMajor" == memberName)
         {
            return Serialize(context, stream, save, ref _mGridColorMajor);
         }
         else if (memberName.StartsWith("mGridColorMajor."))
         {
            // A dotted name passes its remainder to the color. "mGridColorMajor." is 16
            // characters, so "mGridColorMajor.X" forwards "X". Going through the getter first
            // creates the default color if the field is null.
            return mGridColorMajor.SerializeMember(context, memberName.Substring(16), stream, save);
         }
         if ("mGridColorMinor" == memberName)
         {
            return Serialize(context, stream, save, ref _mGridColorMinor);
         }
         else if (memberName.StartsWith("mGridColorMinor."))
         {
            // "mGridColorMinor." is also 16 characters long, so the same cut leaves only the part
            // after the dot.
            return mGridColorMinor.SerializeMember(context, memberName.Substring(16), stream, save);
         }
         if ("mGridIntervalMajor" == memberName)
         {
            return Serialize(context, stream, save, ref _mGridIntervalMajor);
         }
         if ("mVisibilityGridColorMajor" == memberName)
         {
            return Serialize(context, stream, save, ref _mVisibilityGridColorMajor);
         }
         else if (memberName.StartsWith("mVisibilityGridColorMajor."))
         {
            // "mVisibilityGridColorMajor." is 26 characters long, so Substring(26) leaves only the
            // part after the dot.
            return mVisibilityGridColorMajor.SerializeMember(context, memberName.Substring(26), stream, save);
         }
         if ("mVisibilityGridColorMinor" == memberName)
         {
            return Serialize(context, stream, save, ref _mVisibilityGridColorMinor);
         }
         else if (memberName.StartsWith("mVisibilityGridColorMinor."))
         {
            // The minor visibility prefix is also 26 characters long, so the same offset applies.
            return mVisibilityGridColorMinor.SerializeMember(context, memberName.Substring(26), stream, save);
         }
         return base.SerializeMember(context, memberName, stream, save);
      }

      // ------------------------------------------------------------------------
      protected override Boolean SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
      {
         // Applies one XML child element, chosen by its name. Names not listed here go to the base
         // class.
         switch (node.Name)
         {
            case "base":
               Boolean retVal = true;
               foreach (XmlNode child in node.ChildNodes)
               {
                  // &= still runs every base child after one fails, and the result is false if any
                  // of them failed.
                  retVal &= base.SerializeMemberFromXml(context, child);
               }
               return retVal;
            case "mCameraInitialDist":
               // float.Parse uses the current culture and throws on text it cannot parse.
               mCameraInitialDist = float.Parse(node.InnerXml);
               return true;
            case "mCameraInitialPhi":
               mCameraInitialPhi = float.Parse(node.InnerXml);
               return true;
            case "mCameraInitialTheta":
               mCameraInitialTheta = float.Parse(node.InnerXml);
               return true;
            case "mGridColorMajor":
               // The element is read as a whole HPColor object and replaces the current instance
               // instead of changing it in place.
               mGridColorMajor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
               return true;
            case "mGridColorMinor":
               mGridColorMinor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
               return true;
            case "mGridIntervalMajor":
               // UInt32.Parse throws on text that is outside the UInt32 range or not a number.
               mGridIntervalMajor = UInt32.Parse(node.InnerXml);
               return true;
            case "mVisibilityGridColorMajor":
               mVisibilityGridColorMajor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
               return true;
            case "mVisibilityGridColorMinor":
               mVisibilityGridColorMinor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
               return true;
         }
         return base.SerializeMemberFromXml(context, node);
      }

      // ------------------------------------------------------------------------
      protected override Boolean SerializeToXml(HPSerializationContext context, string nodeName)
      {
         Boolean retVal = true;
         // Start node for this class
         context.XmlWriter.WriteStartElement(nodeName);
         // The Xref attribute is written only when more than one reference points at this object.
         if (1 < RefCount)
         {
            context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
         }
         retVal = retVal && base.SerializeToXml(context, "base");
         // ToString formats with the current culture, the same culture float.Parse uses when the
         // value is read back.
         context.XmlWriter.WriteElementString("mCameraInitialDist", this.mCameraInitialDist.ToString());
         context.XmlWriter.WriteElementString("mCameraInitialPhi", this.mCameraInitialPhi.ToString());
         context.XmlWriter.WriteElementString("mCameraInitialTheta", this.mCameraInitialTheta.ToString());
         if (null != mGridColorMajor)
         {
            // Reading through the getter means a color that was never set is written with its
            // default values.
            SerializeObjectToXml(context, mGridColorMajor, "mGridColorMajor");
         }
         if (null != mGridColorMinor)
         {
            SerializeObjectToXml(context, mGridColorMinor, "mGridColorMinor");
         }
         context.XmlWriter.WriteElementString("mGridIntervalMajor", this.mGridIntervalMajor.ToString());
         if (null != mVisibilityGridColorMajor)
         {
            SerializeObjectToXml(context, mVisibilityGridColorMajor, "mVisibilityGridColorMajor");
         }
         if (null != mVisibilityGridColorMinor)
         {
            SerializeObjectToXml(context, mVisibilityGridColorMinor, "mVisibilityGridColorMinor");
         }
         // Close node for this class
         context.XmlWriter.WriteEndElement();
         return retVal;
      }
      #endregion
      #endregion
   }
}
