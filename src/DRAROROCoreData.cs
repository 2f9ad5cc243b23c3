/*
 * Defines six serializable data records, each with a binary form and an XML form: an effect tint,
 * a list of user settings, spotlight settings, a model level-of-detail entry and two message
 * payloads with no fields of their own. Each class pairs fixed static identity values (a hash code
 * and a version) with instance overrides that return them. Binary Serialize writes those values as
 * a header, then the class's own fields in a fixed order, then the base class's data, and finally
 * goes back to patch the record size into the header. SerializeMember reads or writes a single
 * field by name. The XML pair writes or reads the same fields as child elements, with the base
 * class's data nested under a "base" element.
 */
using System;
using System.Collections.Generic;
using DRARORO;
using System.Xml;

namespace DRARORO
{
  /// <summary>
  /// Tint for effects, made of a color, a strength, an additive-or-alpha switch and a category
  /// name. PropertySortOrder sets the editor order (name, color, strength, additive). That order
  /// differs from the binary order in Serialize, which is color, intensity, additive, name.
  /// </summary>
  public class ItemEffectTint : HPSerializable
  {
    [System.ComponentModel.Description("Color to tint effects (towers only right now) - alpha is ignored")]
    [PropertySortOrder(1)]
    [System.ComponentModel.DisplayName("Tint Color")]
    public HPColor mTintColor
    {
      // Creates a black color on first read, so callers and SerializeToXml get an instance even if
      // the field was never set or was assigned null.
      get
      {
        if (_mTintColor == null)
        {
          _mTintColor = new HPColor(0, 0, 0);
        }
        return _mTintColor;
      }
      set { _mTintColor = value; }
    }
    HPColor _mTintColor;
    [PropertySortOrder(2)]
    [System.ComponentModel.Description("How strong the tint is.  1.0 = 100 in particle editor")]
    [System.ComponentModel.DisplayName("Tint Strength")]
    public float mTintIntensity
    {
      get
      {
        return _mTintIntensity;
      }
      set { _mTintIntensity = value; }
    }
    float _mTintIntensity;
    [System.ComponentModel.Description("Is the tint additive?  False = alpha, True = add"), System.ComponentModel.DisplayName("Is Additive?")]
    [PropertySortOrder(3)]
    public bool mTintIsAdditive
    {
      get
      {
        return _mTintIsAdditive;
      }
      set { _mTintIsAdditive = value; }
    }
    /// <summary>
    /// New tints default to additive blending; a load replaces the value with the stored one.
    /// </summary>
    bool _mTintIsAdditive = true;
    [PropertySortOrder(0)]
    [System.ComponentModel.DisplayName("Tint Name")]
    [System.ComponentModel.Description("Name of this tint category (fire, ice, etc)")]
    public string mTintName
    {
      get
      {
        return _mTintName;
      }
      set { _mTintName = value; }
    }
    /// <summary>
    /// Starts empty rather than null, but the setter accepts null, which SerializeToXml writes as
    /// an empty element.
    /// </summary>
    string _mTintName = "";
    /// <summary>
    /// Instance hooks that return the static identity values, so code holding an HPSerializable
    /// reference can read this class's hash, version, extension and name.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override int ClassHashCode
    {
      get
      {
        return ItemEffectTint.StaticClassHashCode;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override uint ClassVersion
    {
      get
      {
        return ItemEffectTint.StaticClassVersion;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string FileExtension
    {
      get
      {
        return StaticFileExtension;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string DisplayName
    {
      get
      {
        return ItemEffectTint.StaticDisplayName;
      }
    }

    /// <summary>
    /// Identity value written right after the version word in the binary header; a load that finds
    /// any other value here fails.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    static public int StaticClassHashCode
    {
      get
      {
        return 636766792;
      }
    }
    /// <summary>
    /// Packed into the top 8 bits of the header word; a record saved under a different version is
    /// rejected on load.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    static public uint StaticClassVersion
    {
      get
      {
        return 1;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticFileExtension
    {
      get
      {
        return "";
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticDisplayName
    {
      get
      {
        return "";
      }
    }

		/// <summary>
		/// Reads or writes this record in one pass, with save choosing the direction, so the read
		/// order and the write order cannot drift apart. Layout: header word (version in bits
		/// 24–31, record size in bits 0–23), class hash code, mTintColor, mTintIntensity,
		/// mTintIsAdditive, mTintName, then base-class data. Returns false on any failed step, on a
		/// version or hash mismatch, or when the length read differs from the stored size.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;
			long startOffset, endOffset;
			// Start of the record; the size patched in later is measured from here, so it includes
			// the header itself.
			startOffset = stream.GetOffset();

			int classHashCode = ItemEffectTint.StaticClassHashCode;
			// On save this is a placeholder whose size bits are still zero until the header is
			// rewritten at the end; on load the next call replaces it with the stored word.
			uint classVersion = ItemEffectTint.StaticClassVersion << 24;

			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classVersion);
			}
			// Unpacking example: a stored word 0x01000028 gives version 1 and offset 40, the
			// record length measured when it was saved.
			uint version = (classVersion >> 24);
			uint offset = (classVersion & 0xFFFFFF);
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classHashCode);
			}
			// Only loads are checked. After a mismatch retVal stays false, so every field step
			// below is skipped, and the size check at the end then moves the stream to the stored
			// end of the record.
			if (!save)
			{
				if (version != ItemEffectTint.StaticClassVersion || classHashCode != ItemEffectTint.StaticClassHashCode)
				{
					retVal = false;
				}
			}
			// Makes sure a color instance exists before it is passed by ref, matching what the
			// property getter guarantees.
			if (_mTintColor == null)
			{
				_mTintColor = new HPColor(0, 0, 0);
			}
			if (retVal)
			{
				retVal = Serialize<HPColor>(context, stream, save, ref _mTintColor);
			}
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref _mTintIntensity);
			}
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref _mTintIsAdditive);
			}
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref _mTintName);
			}
			// Base-class data comes last in the binary layout, after this class's own fields; the
			// XML writer puts it first instead.
			if (retVal)
			{
				retVal = base.Serialize(context, stream, save);
			}

			endOffset = stream.GetOffset();
			// Length of the whole record including its header, e.g. startOffset 100 and endOffset
			// 140 give 40.
			long tempSize = endOffset - startOffset;

			// When we are done saving, we come back and put the version number and size into start
			if (save)
			{
				// Packs the current version into the top 8 bits and the measured size into the low
				// 24, e.g. (1 << 24) | 40 = 0x01000028; only sizes up to 0xFFFFFF (16,777,215) fit
				// in the size bits.
				classVersion = (ClassVersion << 24) | (uint)tempSize;

				// Go back to the start
				stream.SeekAbsolute(startOffset);
				// Overwrites the placeholder header in place; the seek that follows returns the
				// stream to the end of the record, so the next record is written after this one.
				Serialize(context, stream, save, ref classVersion);

				// Return to the end once we are done.
				stream.SeekAbsolute(endOffset);
			}
			// Otherwise, if the size doesn't match, we skip to the recorded end (so we end up in the right place)
			if (!save && offset != tempSize)
			{
				// When the length read differs from the stored size, for example after the version
				// or hash check failed and the fields were skipped, this jumps to where the stored
				// size says the record ends, so the next read starts at the following record's
				// header.
				stream.SeekAbsolute(startOffset + offset);
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// Reads or writes one named field on its own, with no header, hash or size. Names not
		/// matched here go to the base class, and names starting with "mTintColor." are forwarded
		/// into the color.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mTintColor")
			{
				return Serialize<HPColor>(context, stream, save, ref _mTintColor);
			}
			else if (memberName.StartsWith("mTintColor."))
			{
				// Substring(11) drops the 11-character prefix "mTintColor.", so "mTintColor.X"
				// becomes "X"; going through the property creates the color first if it is null.
				return mTintColor.SerializeMember(context, memberName.Substring(11), stream, save);
			}
			else if (memberName == "mTintIntensity")
			{
				return Serialize(context, stream, save, ref _mTintIntensity);
			}
			else if (memberName == "mTintIsAdditive")
			{
				return Serialize(context, stream, save, ref _mTintIsAdditive);
			}
			else if (memberName == "mTintName")
			{
				return Serialize(context, stream, save, ref _mTintName);
			}
			// if we didn't find the member locally, call the base class
			return base.SerializeMember(context, memberName, stream, save);
		}

    /// <summary>
    /// Applies one XML child element to the field of the same name and returns whether it was
    /// handled. A "base" element holds the base class's fields as children; each child is passed to
    /// the base implementation, and the result is false if any child fails. Any other name also
    /// goes to the base class.
    /// </summary>
    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        case "base":
          bool wasSuccessful = true;
          foreach (XmlNode nd in node.ChildNodes)
          {
            wasSuccessful &= base.SerializeMemberFromXml(context, nd);
          }
          return wasSuccessful;
          
        case "mTintColor":
					mTintColor = (HPColor)SerializeObjectFromXml(context, node, "HPColor"); return true;
        case "mTintIntensity":
					// float.Parse here and ToString in SerializeToXml both use the current
					// culture, so text written under one decimal separator parses as intended only
					// under a culture using the same one.
					mTintIntensity = float.Parse(node.InnerXml); return true;
        case "mTintIsAdditive":
					// bool.Parse accepts the "True"/"False" text written by bool.ToString,
					// ignoring case; any other text throws rather than returning false.
					mTintIsAdditive = bool.Parse(node.InnerXml); return true;
        case "mTintName":
          // An empty element gives "" here, so a null name saved as an empty element comes back as
          // an empty string.
          mTintName = node.InnerText; return true;
        default:
          return base.SerializeMemberFromXml(context, node);
      }
    }

    /// <summary>
    /// Writes this object as one element named nodeName. It carries an Xref attribute when RefCount
    /// is above 1, then a "base" child holding the base class's data, then one child per field,
    /// named after its property. The return value reflects only the base call.
    /// </summary>
    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool retVal = true;

      context.XmlWriter.WriteStartElement(nodeName);
      // The Xref attribute is written only when RefCount is above 1; an object with a single
      // reference carries no id.
      if (RefCount > 1)
      {
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
      }

        // If the base call returns false, && keeps retVal false, but the fields below are still
        // written.
        retVal = retVal && base.SerializeToXml(context, "base");
        // Reading mTintColor through the property creates a black color when the field is null, so
        // this element is written whenever the method runs.
        if (mTintColor != null)
        {
          SerializeObjectToXml(context, mTintColor, "mTintColor");
        }
        context.XmlWriter.WriteElementString("mTintIntensity", mTintIntensity.ToString());
        context.XmlWriter.WriteElementString("mTintIsAdditive", mTintIsAdditive.ToString());
        context.XmlWriter.WriteElementString("mTintName", mTintName == null ? "" : mTintName);
      context.XmlWriter.WriteEndElement();
      return retVal;
    }
  }

  /// <summary>
  /// Holds a list of HPUserSetting entries. Unlike the other classes here, it has its own file
  /// extension ("user") and display name ("User Settings").
  /// </summary>
  public class HPUserSettings : HPSerializable
  {
    /// <summary>
    /// Starts as an empty list. The setter accepts null: Serialize replaces null with a new empty
    /// list, and SerializeToXml writes no element for it.
    /// </summary>
    private SerializableList<HPUserSetting> _mUserSettings = new SerializableList<HPUserSetting>();

		[System.ComponentModel.Description("User specific settings."), System.ComponentModel.DisplayName("User Settings")]
    [PropertySortOrder(0)]
    public SerializableList<HPUserSetting> mUserSettings
    {
      get { return _mUserSettings; }
      set { _mUserSettings = value; }
    }
    [System.ComponentModel.Browsable(false)]
    public override int ClassHashCode
    {
      get
      {
        return HPUserSettings.StaticClassHashCode;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override uint ClassVersion
    {
      get
      {
        return HPUserSettings.StaticClassVersion;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string FileExtension
    {
      get
      {
        return StaticFileExtension;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string DisplayName
    {
      get
      {
        return HPUserSettings.StaticDisplayName;
      }
    }

    [System.ComponentModel.Browsable(false)]
    static public int StaticClassHashCode
    {
      get
      {
        return -699453193;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public uint StaticClassVersion
    {
      get
      {
        return 0;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticFileExtension
    {
      get
      {
        return "user";
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticDisplayName
    {
      get
      {
        return "User Settings";
      }
    }

		/// <summary>
		/// Same framing as ItemEffectTint.Serialize, but with version 0, so the header word is just
		/// the size, e.g. a 52-long record stores 0x00000034. Layout: header, hash code, the
		/// settings list, then base data.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;
			long startOffset, endOffset;
			startOffset = stream.GetOffset();

			int classHashCode = HPUserSettings.StaticClassHashCode;
			uint classVersion = HPUserSettings.StaticClassVersion << 24;

			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classVersion);
			}
			uint version = (classVersion >> 24);
			uint offset = (classVersion & 0xFFFFFF);
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classHashCode);
			}
			if (!save)
			{
				if (version != HPUserSettings.StaticClassVersion || classHashCode != HPUserSettings.StaticClassHashCode)
				{
					retVal = false;
				}
			}
			// A null list is replaced with an empty one, so the list call below always receives an
			// instance, whether saving or loading.
			if (_mUserSettings == null)
			{
				_mUserSettings = new SerializableList<HPUserSetting>();
			}
			if (retVal)
			{
				// The element type is given explicitly, and the list goes by ref, so the call is
				// able to replace the list object on load.
				retVal = Serialize<HPUserSetting>(context, stream, save, ref _mUserSettings);
			}
			if (retVal)
			{
				retVal = base.Serialize(context, stream, save);
			}

			endOffset = stream.GetOffset();
			long tempSize = endOffset - startOffset;

			// When we are done saving, we come back and put the version number and size into start
			if (save)
			{
				classVersion = (ClassVersion << 24) | (uint)tempSize;

				// Go back to the start
				stream.SeekAbsolute(startOffset);
				Serialize(context, stream, save, ref classVersion);

				// Return to the end once we are done.
				stream.SeekAbsolute(endOffset);
			}
			// Otherwise, if the size doesn't match, we skip to the recorded end (so we end up in the right place)
			if (!save && offset != tempSize)
			{
				stream.SeekAbsolute(startOffset + offset);
				retVal = false;
			}
			return retVal;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mUserSettings")
			{
				// Same list call as in Serialize, without the header and size framing.
				return Serialize<HPUserSetting>(context, stream, save, ref _mUserSettings);
			}
			// if we didn't find the member locally, call the base class
			return base.SerializeMember(context, memberName, stream, save);
		}

    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        case "base":
          bool wasSuccessful = true;
          foreach (XmlNode nd in node.ChildNodes)
          {
            wasSuccessful &= base.SerializeMemberFromXml(context, nd);
          }
          return wasSuccessful;
          
        case "mUserSettings":
          // Replaces the list instead of appending to it, so entries already present are
          // discarded. Each child is built by SerializeObjectFromXml with no type name and then
          // cast; a child that produces another type throws InvalidCastException.
          mUserSettings = new SerializableList<HPUserSetting>();
          foreach (XmlNode nd in node.ChildNodes)
          {
            mUserSettings.Add((HPUserSetting)(object)SerializeObjectFromXml(context, nd, null));
          }
					return true;
        default:
          return base.SerializeMemberFromXml(context, node);
      }
    }

    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool retVal = true;

      context.XmlWriter.WriteStartElement(nodeName);
      if (RefCount > 1)
      {
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
      }

        retVal = retVal && base.SerializeToXml(context, "base");
        // A null or empty list writes no mUserSettings element, so on read the member is left at
        // its current value, which for a new object is the constructor's empty list.
        if (mUserSettings != null && mUserSettings.Count > 0)
        {
					context.XmlWriter.WriteStartElement("mUserSettings");
          foreach (HPUserSetting nd in mUserSettings)
          {
            // Each entry's element is named after its runtime type name, not a fixed tag.
            SerializeObjectToXml(context, nd, nd.GetType().Name);
          }
					context.XmlWriter.WriteEndElement();
        }
      context.XmlWriter.WriteEndElement();
      return retVal;
    }
  }

  /// <summary>
  /// Spotlight parameters added to the base class's placed-light settings: a range and inner and
  /// outer cone angles in degrees. The editor shows inner angle, outer angle, distance, while
  /// binary and XML use the order distance, inner, outer.
  /// </summary>
  public class HPPlacedSpotLightSettings : HPPlacedLightSettings
  {
    private float _mDistance;
    private float _mInnerAngle;
    private float _mOuterAngle;

    /// <summary>
    /// SliderRange bounds only the editor slider (0–1000 here, 0–360 for the angles); the setters
    /// store any value.
    /// </summary>
    [PropertySortOrder(2)]
    [SliderRange(0f, 1000f, -1)]
    [System.ComponentModel.Description("Maximum range of the spotlight")]
    [System.ComponentModel.DisplayName("Distance")]
    public float mDistance
    {
      get { return _mDistance; }
      set { _mDistance = value; }
    }

		[SliderRange(0, 360, -1)]
		[System.ComponentModel.Description("Angle within which the light is full brightness in degrees"), System.ComponentModel.DisplayName("Inner Angle")]
    [PropertySortOrder(0)]
    public float mInnerAngle
    {
      get { return _mInnerAngle; }
      set { _mInnerAngle = value; }
    }

    [System.ComponentModel.Description("Maximum angle of the spotlight in degrees"), System.ComponentModel.DisplayName("Outer Angle")]
    [SliderRange(0, 360, -1)]
    [PropertySortOrder(1)]
    public float mOuterAngle
    {
      get { return _mOuterAngle; }
      set { _mOuterAngle = value; }
    }

    [System.ComponentModel.Browsable(false)]
    public override int ClassHashCode
    {
      get
      {
        return HPPlacedSpotLightSettings.StaticClassHashCode;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override uint ClassVersion
    {
      get
      {
        return HPPlacedSpotLightSettings.StaticClassVersion;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string FileExtension
    {
      get
      {
        return StaticFileExtension;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string DisplayName
    {
      get
      {
        return HPPlacedSpotLightSettings.StaticDisplayName;
      }
    }

    [System.ComponentModel.Browsable(false)]
    static public int StaticClassHashCode
    {
      get
      {
        return -733485151;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public uint StaticClassVersion
    {
      get
      {
        return 0;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticFileExtension
    {
      get
      {
        return "";
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticDisplayName
    {
      get
      {
        return "";
      }
    }

		/// <summary>
		/// Same header and size handling as the other Serialize methods, with fields in distance,
		/// inner, outer order before HPPlacedLightSettings data. Because the version stays 0,
		/// reordering these calls would still pass the header checks on old records but load each
		/// value into the wrong field.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;
			long startOffset, endOffset;
			startOffset = stream.GetOffset();

			int classHashCode = HPPlacedSpotLightSettings.StaticClassHashCode;
			uint classVersion = HPPlacedSpotLightSettings.StaticClassVersion << 24;

			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classVersion);
			}
			uint version = (classVersion >> 24);
			uint offset = (classVersion & 0xFFFFFF);
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classHashCode);
			}
			if (!save)
			{
				if (version != HPPlacedSpotLightSettings.StaticClassVersion || classHashCode != HPPlacedSpotLightSettings.StaticClassHashCode)
				{
					retVal = false;
				}
			}
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref _mDistance);
			}
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref _mInnerAngle);
			}
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref _mOuterAngle);
			}
			if (retVal)
			{
				retVal = base.Serialize(context, stream, save);
			}

			endOffset = stream.GetOffset();
			long tempSize = endOffset - startOffset;

			// When we are done saving, we come back and put the version number and size into start
			if (save)
			{
				classVersion = (ClassVersion << 24) | (uint)tempSize;

				// Go back to the start
				stream.SeekAbsolute(startOffset);
				Serialize(context, stream, save, ref classVersion);

				// Return to the end once we are done.
				stream.SeekAbsolute(endOffset);
			}
			// Otherwise, if the size doesn't match, we skip to the recorded end (so we end up in the right place)
			if (!save && offset != tempSize)
			{
				stream.SeekAbsolute(startOffset + offset);
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// Names match the public property names; anything else is resolved by
		/// HPPlacedLightSettings.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mDistance")
			{
				return Serialize(context, stream, save, ref _mDistance);
			}
			else if (memberName == "mInnerAngle")
			{
				return Serialize(context, stream, save, ref _mInnerAngle);
			}
			else if (memberName == "mOuterAngle")
			{
				return Serialize(context, stream, save, ref _mOuterAngle);
			}
			// if we didn't find the member locally, call the base class
			return base.SerializeMember(context, memberName, stream, save);
		}

    /// <summary>
    /// The "base" case unwraps the nested element written by SerializeToXml; each angle and the
    /// distance is parsed as current-culture float text.
    /// </summary>
    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        case "base":
          bool wasSuccessful = true;
          foreach (XmlNode nd in node.ChildNodes)
          {
            wasSuccessful &= base.SerializeMemberFromXml(context, nd);
          }
          return wasSuccessful;
          
        case "mDistance":
					mDistance = float.Parse(node.InnerXml); return true;
        case "mInnerAngle":
					mInnerAngle = float.Parse(node.InnerXml); return true;
        case "mOuterAngle":
					mOuterAngle = float.Parse(node.InnerXml); return true;
        default:
          return base.SerializeMemberFromXml(context, node);
      }
    }

    /// <summary>
    /// Writes base data first, then mDistance, mInnerAngle and mOuterAngle as current-culture text.
    /// </summary>
    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool retVal = true;

      context.XmlWriter.WriteStartElement(nodeName);
      if (RefCount > 1)
      {
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
      }

        retVal = retVal && base.SerializeToXml(context, "base");
        context.XmlWriter.WriteElementString("mDistance", mDistance.ToString());
        context.XmlWriter.WriteElementString("mInnerAngle", mInnerAngle.ToString());
        context.XmlWriter.WriteElementString("mOuterAngle", mOuterAngle.ToString());
      context.XmlWriter.WriteEndElement();
      return retVal;
    }
  }

  /// <summary>
  /// One level of detail for a model instance: a model file, material list files and the minimum
  /// camera distance at which it shows. The editor order is model file, distance, materials, while
  /// serialization writes materials, distance, model file.
  /// </summary>
  public class HPModelInstanceLOD : HPSerializable
  {
    private SerializableList<string> _mMaterialListName = new SerializableList<string>();
    /// <summary>
    /// The default of 100 applies to new objects; a load overwrites it with the stored value.
    /// </summary>
    private float _mMinViewingDistance = 100f;
    /// <summary>
    /// Null until set; SerializeToXml writes null as an empty element, which reads back as an empty
    /// string rather than null.
    /// </summary>
    private string _mModelFileName;

		[System.ComponentModel.Description("This is the file name of the materials used for this model instance."), System.ComponentModel.DisplayName("Material List File")]
    [FileFilter("Material List Description ( *.materials )|*.materials")]
    [SubAssetProperty(true)]
    [PropertySortOrder(2)]
    public SerializableList<string> mMaterialListName
    {
      get { return _mMaterialListName; }
      set { _mMaterialListName = value; }
    }

    [System.ComponentModel.Description("The minimum distance we must be from the camera to display this model.")]
    [System.ComponentModel.DisplayName("Minimum Distance From Camera")]
    [PropertySortOrder(1)]
    [SliderRange(0, 10000, -1)]
    public float mMinViewingDistance
    {
      get { return _mMinViewingDistance; }
      set { _mMinViewingDistance = value; }
    }

		[System.ComponentModel.Description("The name of the model file."), System.ComponentModel.DisplayName("Model File Name")]
    [FileFilter("Granny Model ( *.gr2 )|*.gr2")]  // filter for combox
    [SubAssetProperty(true)]
    [PropertySortOrder(0)]
    public string mModelFileName
    {
      get { return _mModelFileName; }
      set { _mModelFileName = value; }
    }

    [System.ComponentModel.Browsable(false)]
    public override int ClassHashCode
    {
      get
      {
        return HPModelInstanceLOD.StaticClassHashCode;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override uint ClassVersion
    {
      get
      {
        return HPModelInstanceLOD.StaticClassVersion;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string FileExtension
    {
      get
      {
        return StaticFileExtension;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string DisplayName
    {
      get
      {
        return HPModelInstanceLOD.StaticDisplayName;
      }
    }

    [System.ComponentModel.Browsable(false)]
    static public int StaticClassHashCode
    {
      get
      {
        return -1884900907;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public uint StaticClassVersion
    {
      get
      {
        return 0;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticFileExtension
    {
      get
      {
        return "";
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticDisplayName
    {
      get
      {
        return "";
      }
    }

		/// <summary>
		/// Header and hash code, then material list, minimum distance, model file name and base
		/// data, with the same size patching and mismatch skip as the other classes.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;
			long startOffset, endOffset;
			startOffset = stream.GetOffset();

			int classHashCode = HPModelInstanceLOD.StaticClassHashCode;
			uint classVersion = HPModelInstanceLOD.StaticClassVersion << 24;

			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classVersion);
			}
			uint version = (classVersion >> 24);
			uint offset = (classVersion & 0xFFFFFF);
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classHashCode);
			}
			if (!save)
			{
				if (version != HPModelInstanceLOD.StaticClassVersion || classHashCode != HPModelInstanceLOD.StaticClassHashCode)
				{
					retVal = false;
				}
			}
			// Guarantees a list instance before it is passed by ref below.
			if (_mMaterialListName == null)
			{
				_mMaterialListName = new SerializableList<string>();
			}
			if (retVal)
			{
				retVal = Serialize<string>(context, stream, save, ref _mMaterialListName);
			}
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref _mMinViewingDistance);
			}
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref _mModelFileName);
			}
			if (retVal)
			{
				retVal = base.Serialize(context, stream, save);
			}

			endOffset = stream.GetOffset();
			long tempSize = endOffset - startOffset;

			// When we are done saving, we come back and put the version number and size into start
			if (save)
			{
				classVersion = (ClassVersion << 24) | (uint)tempSize;

				// Go back to the start
				stream.SeekAbsolute(startOffset);
				Serialize(context, stream, save, ref classVersion);

				// Return to the end once we are done.
				stream.SeekAbsolute(endOffset);
			}
			// Otherwise, if the size doesn't match, we skip to the recorded end (so we end up in the right place)
			if (!save && offset != tempSize)
			{
				stream.SeekAbsolute(startOffset + offset);
				retVal = false;
			}
			return retVal;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mMaterialListName")
			{
				return Serialize<string>(context, stream, save, ref _mMaterialListName);
			}
			else if (memberName == "mMinViewingDistance")
			{
				return Serialize(context, stream, save, ref _mMinViewingDistance);
			}
			else if (memberName == "mModelFileName")
			{
				return Serialize(context, stream, save, ref _mModelFileName);
			}
			// if we didn't find the member locally, call the base class
			return base.SerializeMember(context, memberName, stream, save);
		}

    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        case "base":
          bool wasSuccessful = true;
          foreach (XmlNode nd in node.ChildNodes)
          {
            wasSuccessful &= base.SerializeMemberFromXml(context, nd);
          }
          return wasSuccessful;
          
        case "mMaterialListName":
          // Rebuilds the list from scratch; each child contributes its InnerText whatever its
          // element name, so the "string" tag written by SerializeToXml is not checked.
          mMaterialListName = new SerializableList<string>();
          foreach (XmlNode nd in node.ChildNodes)
          {

            mMaterialListName.Add(nd.InnerText);
          }
					return true;

				case "mMinViewingDistance":
					mMinViewingDistance = float.Parse(node.InnerXml); return true;
				case "mModelFileName":
					mModelFileName = node.InnerText; return true;
        default:
          return base.SerializeMemberFromXml(context, node);
      }
    }

    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool retVal = true;

      context.XmlWriter.WriteStartElement(nodeName);
      if (RefCount > 1)
      {
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
      }

        retVal = retVal && base.SerializeToXml(context, "base");
        // A null or empty list writes no element, so it reads back as whatever list the object
        // already holds, which for a new object is empty.
        if (mMaterialListName != null && mMaterialListName.Count > 0)
        {
					context.XmlWriter.WriteStartElement("mMaterialListName");
          foreach (string nd in mMaterialListName)
          {
            // Each material file name becomes its own "string" child inside mMaterialListName.
            context.XmlWriter.WriteElementString("string", nd.ToString());
          }
					context.XmlWriter.WriteEndElement();
				}
        context.XmlWriter.WriteElementString("mMinViewingDistance", mMinViewingDistance.ToString());
        // A null model file name is written as an empty element.
        context.XmlWriter.WriteElementString("mModelFileName", mModelFileName == null ? "" : mModelFileName);
      context.XmlWriter.WriteEndElement();
      return retVal;
    }
  }

  /// <summary>
  /// Message payload with no fields of its own. Its binary record holds only the header, the hash
  /// code and the base class's data, and its XML holds only the "base" element.
  /// </summary>
  public class HPMessageData_SpawnCores : HPSerializable
  {
    [System.ComponentModel.Browsable(false)]
    public override int ClassHashCode
    {
      get
      {
        return HPMessageData_SpawnCores.StaticClassHashCode;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override uint ClassVersion
    {
      get
      {
        return HPMessageData_SpawnCores.StaticClassVersion;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string FileExtension
    {
      get
      {
        return StaticFileExtension;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string DisplayName
    {
      get
      {
        return HPMessageData_SpawnCores.StaticDisplayName;
      }
    }

    [System.ComponentModel.Browsable(false)]
    static public int StaticClassHashCode
    {
      get
      {
        return 58351122;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public uint StaticClassVersion
    {
      get
      {
        return 0;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticFileExtension
    {
      get
      {
        return "";
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticDisplayName
    {
      get
      {
        return "";
      }
    }

		/// <summary>
		/// Even without fields, the header and hash are kept, so a load can verify the record type
		/// and skip to its stored end on a mismatch.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;
			long startOffset, endOffset;
			startOffset = stream.GetOffset();

			int classHashCode = HPMessageData_SpawnCores.StaticClassHashCode;
			uint classVersion = HPMessageData_SpawnCores.StaticClassVersion << 24;

			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classVersion);
			}
			uint version = (classVersion >> 24);
			uint offset = (classVersion & 0xFFFFFF);
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classHashCode);
			}
			if (!save)
			{
				if (version != HPMessageData_SpawnCores.StaticClassVersion || classHashCode != HPMessageData_SpawnCores.StaticClassHashCode)
				{
					retVal = false;
				}
			}
			if (retVal)
			{
				retVal = base.Serialize(context, stream, save);
			}

			endOffset = stream.GetOffset();
			long tempSize = endOffset - startOffset;

			// When we are done saving, we come back and put the version number and size into start
			if (save)
			{
				classVersion = (ClassVersion << 24) | (uint)tempSize;

				// Go back to the start
				stream.SeekAbsolute(startOffset);
				Serialize(context, stream, save, ref classVersion);

				// Return to the end once we are done.
				stream.SeekAbsolute(endOffset);
			}
			// Otherwise, if the size doesn't match, we skip to the recorded end (so we end up in the right place)
			if (!save && offset != tempSize)
			{
				stream.SeekAbsolute(startOffset + offset);
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// No local members, so every name is resolved by the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			// if we didn't find the member locally, call the base class
			return base.SerializeMember(context, memberName, stream, save);
		}

    /// <summary>
    /// Only unwraps the nested "base" element; any other element name goes straight to the base
    /// class.
    /// </summary>
    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        case "base":
          bool wasSuccessful = true;
          foreach (XmlNode nd in node.ChildNodes)
          {
            wasSuccessful &= base.SerializeMemberFromXml(context, nd);
          }
          return wasSuccessful;
          
        default:
          return base.SerializeMemberFromXml(context, node);
      }
    }

    /// <summary>
    /// Produces an element whose only child is "base", plus the Xref attribute when the object is
    /// shared.
    /// </summary>
    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool retVal = true;

      context.XmlWriter.WriteStartElement(nodeName);
      if (RefCount > 1)
      {
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
      }

        retVal = retVal && base.SerializeToXml(context, "base");
      context.XmlWriter.WriteEndElement();
      return retVal;
    }
  }

  /// <summary>
  /// Network game settings message with no fields beyond those of HPMessageData_NetworkBase. Its
  /// records wrap the base data in this class's header and hash code, and its XML wraps the base
  /// data in a "base" element.
  /// </summary>
  public class HPMessageData_NetworkGameSettings : HPMessageData_NetworkBase
  {
    [System.ComponentModel.Browsable(false)]
    public override int ClassHashCode
    {
      get
      {
        return HPMessageData_NetworkGameSettings.StaticClassHashCode;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override uint ClassVersion
    {
      get
      {
        return HPMessageData_NetworkGameSettings.StaticClassVersion;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string FileExtension
    {
      get
      {
        return StaticFileExtension;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public override string DisplayName
    {
      get
      {
        return HPMessageData_NetworkGameSettings.StaticDisplayName;
      }
    }

    [System.ComponentModel.Browsable(false)]
    static public int StaticClassHashCode
    {
      get
      {
        return 1639622552;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public uint StaticClassVersion
    {
      get
      {
        return 0;
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticFileExtension
    {
      get
      {
        return "";
      }
    }
    [System.ComponentModel.Browsable(false)]
    static public string StaticDisplayName
    {
      get
      {
        return "";
      }
    }

		/// <summary>
		/// Header, hash check and size patching around HPMessageData_NetworkBase data only; a wrong
		/// hash or version fails the load and moves to the stored end of the record.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;
			long startOffset, endOffset;
			startOffset = stream.GetOffset();

			int classHashCode = HPMessageData_NetworkGameSettings.StaticClassHashCode;
			uint classVersion = HPMessageData_NetworkGameSettings.StaticClassVersion << 24;

			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classVersion);
			}
			uint version = (classVersion >> 24);
			uint offset = (classVersion & 0xFFFFFF);
			if (retVal)
			{
				retVal = Serialize(context, stream, save, ref classHashCode);
			}
			if (!save)
			{
				if (version != HPMessageData_NetworkGameSettings.StaticClassVersion || classHashCode != HPMessageData_NetworkGameSettings.StaticClassHashCode)
				{
					retVal = false;
				}
			}
			if (retVal)
			{
				retVal = base.Serialize(context, stream, save);
			}

			endOffset = stream.GetOffset();
			long tempSize = endOffset - startOffset;

			// When we are done saving, we come back and put the version number and size into start
			if (save)
			{
				classVersion = (ClassVersion << 24) | (uint)tempSize;

				// Go back to the start
				stream.SeekAbsolute(startOffset);
				Serialize(context, stream, save, ref classVersion);

				// Return to the end once we are done.
				stream.SeekAbsolute(endOffset);
			}
			// Otherwise, if the size doesn't match, we skip to the recorded end (so we end up in the right place)
			if (!save && offset != tempSize)
			{
				stream.SeekAbsolute(startOffset + offset);
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// Every member name belongs to HPMessageData_NetworkBase or above.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			// if we didn't find the member locally, call the base class
			return base.SerializeMember(context, memberName, stream, save);
		}

    /// <summary>
    /// The "base" case hands each nested child to HPMessageData_NetworkBase; other names go to it
    /// directly.
    /// </summary>
    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        case "base":
          bool wasSuccessful = true;
          foreach (XmlNode nd in node.ChildNodes)
          {
            wasSuccessful &= base.SerializeMemberFromXml(context, nd);
          }
          return wasSuccessful;
          
        default:
          return base.SerializeMemberFromXml(context, node);
      }
    }

    /// <summary>
    /// Writes only the element, the optional Xref attribute and the nested base data; the return
    /// value is the base class's result.
    /// </summary>
    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool retVal = true;

      context.XmlWriter.WriteStartElement(nodeName);
      if (RefCount > 1)
      {
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
      }

        retVal = retVal && base.SerializeToXml(context, "base");
      context.XmlWriter.WriteEndElement();
      return retVal;
    }
  }
}
