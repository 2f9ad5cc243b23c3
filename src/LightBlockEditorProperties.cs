/*
 * Holds a light block's editor settings and moves them between objects, a binary HPStream and XML.
 * Serialize writes or reads one chunk in a fixed order: a header word with the class version in
 * its top 8 bits and the chunk length in its low 24, then the class ID, the five fields, and then
 * the base class data. When saving, it seeks back afterwards to fill in the length.
 * SerializeMember reaches one field by name, including dotted paths into the color. The XML pair
 * writes the base under a "base" element and reads members back node by node.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace DRARORO
{
	public class LightBlockEditorProperties : BlockEditorProperties
	{
		/// <summary>
		/// The defaults 200, 12 and 3 lie inside the slider ranges declared on their properties;
		/// the light type starts at the enum's zero value.
		/// </summary>
		private float _mFalloffRadius = 200f;
		private float _mFalloffStrength = 12f;
		/// <summary>
		/// Left null here; Serialize and the mLightColor getter create it with all four components
		/// 1f when first needed.
		/// </summary>
		private DRARORO.HPColor _mLightColor;
		private float _mLightIntensity = 3f;
		private LightBlockType _mLightType;
		
		#region Constructors
		public LightBlockEditorProperties()
		{
		}
		#endregion
		
		#region Serialization Methods

		/// <summary>
		/// Save and load share this path: each ref call either writes a field or overwrites it from
		/// the stream, so the call order is the file layout. Each step runs only while Success is
		/// still true.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool Success = true;

			// Backup offset for updating the class size as well as for sanity checks. Then serialize in our hopefully
			// unique class ID and our class size.
			long lClassOffset = stream.GetOffset();
			int iClassID = LightBlockEditorProperties.StaticClassHashCode;
			// Only the version goes in at first; on save the low 24 bits are filled in at the end,
			// and on load the whole word is replaced by what the stream holds.
			UInt32 lClassSize = LightBlockEditorProperties.StaticClassVersion << 24;

			if(Success)
			{
				Success = HPSerializable.Serialize(context, stream, save, ref lClassSize);
			}

			UInt32 lClassVersion = lClassSize >> 24;
			// A stored word 0x0000003C gives version 0 and a length of 60 bytes, counted from
			// lClassOffset with the header included.
			UInt32 lSkipOffset = lClassSize & 0x00FFFFFF;

			if(Success)
			{
				Success = HPSerializable.Serialize(context, stream, save, ref iClassID);
			}

			if(!save)
			{
				// On a version or ID mismatch the field reads below are skipped, and the length
				// check at the end moves the stream past the chunk.
				if(lClassVersion != LightBlockEditorProperties.StaticClassVersion || iClassID != LightBlockEditorProperties.StaticClassHashCode)
					Success = false;
			}

			// Instantiate member objects if they don't exist.
			if( this._mLightColor == null ) this._mLightColor = new DRARORO.HPColor(1f, 1f, 1f, 1f);

			// properties
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mFalloffRadius );
			// Reordering, adding or removing a field shifts every later value in the stream, so
			// data written in the old layout would no longer line up.
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mFalloffStrength );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mLightColor );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mLightIntensity );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mLightType );

			// Fallback to parent class
			if(Success)
			{
				// The base data follows this class's fields inside the same chunk, so the measured
				// length includes it.
				Success = base.Serialize(context, stream, save);
			}

			// Make sure we skipped all the data that we need to for forwards/backwards compatibility
			Int64 lCurrentStreamOffset = stream.GetOffset();
			Int64 lCurrentClassSize = lCurrentStreamOffset - lClassOffset;

			// If we're saving, then we need to update the size of this chunk
			// It MUST be forced into 4 bytes so that we can easily come back here to write it!
			if(save)
			{
				// Example: version 0 and 60 bytes give 0x0000003C. Only 24 bits hold the length.
				lClassSize = (this.ClassVersion << 24) | (UInt32)lCurrentClassSize;
				// Overwrites the placeholder header, then returns to the chunk end so the next
				// object is written after it.
				stream.SeekAbsolute(lClassOffset);
				HPSerializable.Serialize(context, stream, save, ref lClassSize);
				stream.SeekAbsolute(lCurrentStreamOffset);
			}

			// If we're loading, skip to where the next class should exist.
			if(!save && (lSkipOffset != lCurrentClassSize))
			{
				// Places the stream where the stored length says the chunk ends so the next object
				// can still be read, but reports failure.
				stream.SeekAbsolute(lClassOffset + lSkipOffset);
				Success = false;
			}

			return Success;
		}
		#endregion
		
		#region HPSerializable interface

		/// <summary>
		/// Browsable(false) hides these from property grids. The ID literal exceeds int.MaxValue,
		/// so unchecked keeps its bits as a negative int; it must equal ClassHashCode.
		/// </summary>
		[Browsable(false)]
		static public int StaticClassHashCode { get { return unchecked((int)3983320298); } }
		[Browsable(false)]
		static public uint StaticClassVersion { get { return 0; } }
		[Browsable(false)]
		static public string StaticFileExtension { get { return ""; } }
		[Browsable(false)]
		static public string StaticDisplayName { get { return ""; } }

		[Browsable(false)]
		public override int ClassHashCode { get { return unchecked((int)3983320298); } }
		[Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[Browsable(false)]
		public override string FileExtension { get { return ""; } }
		[Browsable(false)]
		public override string DisplayName { get { return ""; } }
		#endregion
		
		/// <summary>
		/// A name starting with "mLightColor." is passed to the color with that prefix removed,
		/// through the getter so the color exists. Names that match nothing go to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if(memberName == "mFalloffRadius")
				return HPSerializable.Serialize(context, stream, save, ref this._mFalloffRadius);
			if(memberName == "mFalloffStrength")
				return HPSerializable.Serialize(context, stream, save, ref this._mFalloffStrength);
			if(memberName == "mLightColor")
				return HPSerializable.Serialize(context, stream, save, ref this._mLightColor);
			if(memberName.StartsWith("mLightColor."))
				return this.mLightColor.SerializeMember(context, memberName.Substring("mLightColor.".Length), stream, save);
			if(memberName == "mLightIntensity")
				return HPSerializable.Serialize(context, stream, save, ref this._mLightIntensity);
			if(memberName == "mLightType")
				return HPSerializable.Serialize(context, stream, save, ref this._mLightType);

			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool Success = true;

			// Write out the node for this class.
			context.XmlWriter.WriteStartElement(nodeName);

			// Write Xref information...
			if(RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			// Base class Xml
			Success = Success && base.SerializeToXml(context, "base");

			// Member Xml
			context.XmlWriter.WriteElementString("mFalloffRadius", this.mFalloffRadius.ToString());
			context.XmlWriter.WriteElementString("mFalloffStrength", this.mFalloffStrength.ToString());
			// The getter never returns null, so the color is always written here, nested as an
			// object element instead of text.
			if(this.mLightColor != null) HPSerializable.SerializeObjectToXml(context, this.mLightColor, "mLightColor");
			context.XmlWriter.WriteElementString("mLightIntensity", this.mLightIntensity.ToString());
			context.XmlWriter.WriteElementString("mLightType", this.mLightType.ToString());

			// Write close Node, which popds out of this class.
			context.XmlWriter.WriteEndElement();

			return Success;
		}

		/// <summary>
		/// Field nodes set their value and return true at once. A "base" node feeds each child to
		/// the parent and is false if any child fails, though later children are still read.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
		{
			bool Success;

			switch(node.Name)
			{
				case "base":
					Success = true;
					foreach(System.Xml.XmlNode child in node.ChildNodes)
					{
						Success &= base.SerializeMemberFromXml(context, child);
					}
					break;
				case "mFalloffRadius": { this.mFalloffRadius = float.Parse(node.InnerXml); return true; } // scalar
				case "mFalloffStrength": { this.mFalloffStrength = float.Parse(node.InnerXml); return true; } // scalar
				case "mLightColor": { this.mLightColor = (DRARORO.HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor"); return true; } // class!
				case "mLightIntensity": { this.mLightIntensity = float.Parse(node.InnerXml); return true; } // scalar
				case "mLightType": { this.mLightType = (DRARORO.LightBlockType)Enum.Parse(typeof(DRARORO.LightBlockType), node.InnerXml); return true; } // enum!
				default: { return base.SerializeMemberFromXml(context, node); }
			}
			return Success;
		}

		// Property-like methods
		#region -> mFalloffRadius
		
		[DisplayName("Light Falloff Radius")]
		[Description("Falloff radius of the Light")]
		[SliderRange( 0.000000f , 1000.000000f , -1 )]
		[PropertySortOrder(3)]
		public float mFalloffRadius
		{
			get { return this._mFalloffRadius; }
			set { this._mFalloffRadius = value; }
		}
		#endregion
		#region -> mFalloffStrength
		
		[DisplayName("Light Falloff Strength")]
		[Description("Falloff strength of the Light")]
		[SliderRange( 1.000000f , 32.000000f , -1 )]
		[PropertySortOrder(4)]
		public float mFalloffStrength
		{
			get { return this._mFalloffStrength; }
			set { this._mFalloffStrength = value; }
		}
		#endregion
		#region -> mLightColor
		
		[DisplayName("Light Color")]
		[Description("Color of the light")]
		[PropertySortOrder(1)]
		public DRARORO.HPColor mLightColor
		{
			get 
			{
				if(this._mLightColor == null)
				{
					this._mLightColor = new DRARORO.HPColor(1f, 1f, 1f, 1f);
				}
				return this._mLightColor; 
			}
			set { this._mLightColor = value; }
		}
		#endregion
		#region -> mLightIntensity
		
		[DisplayName("Light Intensity")]
		[Description("Intensity of the light")]
		[SliderRange( 0.000000f , 32.000000f , -1 )]
		[PropertySortOrder(2)]
		public float mLightIntensity
		{
			get { return this._mLightIntensity; }
			set { this._mLightIntensity = value; }
		}
		#endregion
		#region -> mLightType
		
		/// <summary>
		/// Hidden from property grids but still given the lowest sort value, 0.
		/// </summary>
		[Browsable(false)]
		[PropertySortOrder(0)]
		public DRARORO.LightBlockType mLightType
		{
			get { return this._mLightType; }
			set { this._mLightType = value; }
		}
		#endregion
	}
}
