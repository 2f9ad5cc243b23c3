using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace DRARORO
{
	public class HPStringPair : HPSerializable
	{
		private string _mKey = "";
		private string _mValue = "";
		
		#region Constructors
		public HPStringPair()
		{
		}
		#endregion
		
		#region Serialization Methods

		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool Success = true;

			// Backup offset for updating the class size as well as for sanity checks. Then serialize in our hopefully
			// unique class ID and our class size.
			long lClassOffset = stream.GetOffset();
			int iClassID = HPStringPair.StaticClassHashCode;
			UInt32 lClassSize = HPStringPair.StaticClassVersion << 24;

			if(Success)
			{
				Success = HPSerializable.Serialize(context, stream, save, ref lClassSize);
			}

			UInt32 lClassVersion = lClassSize >> 24;
			UInt32 lSkipOffset = lClassSize & 0x00FFFFFF;

			if(Success)
			{
				Success = HPSerializable.Serialize(context, stream, save, ref iClassID);
			}

			if(!save)
			{
				if(lClassVersion != HPStringPair.StaticClassVersion || iClassID != HPStringPair.StaticClassHashCode)
					Success = false;
			}


			// properties
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mKey );
			if( Success ) Success = HPSerializable.Serialize( context, stream, save, ref this._mValue );

			// Fallback to parent class
			if(Success)
			{
				Success = base.Serialize(context, stream, save);
			}

			// Make sure we skipped all the data that we need to for forwards/backwards compatibility
			Int64 lCurrentStreamOffset = stream.GetOffset();
			Int64 lCurrentClassSize = lCurrentStreamOffset - lClassOffset;

			// If we're saving, then we need to update the size of this chunk
			// It MUST be forced into 4 bytes so that we can easily come back here to write it!
			if(save)
			{
				lClassSize = (this.ClassVersion << 24) | (UInt32)lCurrentClassSize;
				stream.SeekAbsolute(lClassOffset);
				HPSerializable.Serialize(context, stream, save, ref lClassSize);
				stream.SeekAbsolute(lCurrentStreamOffset);
			}

			// If we're loading, skip to where the next class should exist.
			if(!save && (lSkipOffset != lCurrentClassSize))
			{
				stream.SeekAbsolute(lClassOffset + lSkipOffset);
				Success = false;
			}

			return Success;
		}
		#endregion
		
		#region HPSerializable interface

		[Browsable(false)]
		static public int StaticClassHashCode { get { return 545842804; } }
		[Browsable(false)]
		static public uint StaticClassVersion { get { return 0; } }
		[Browsable(false)]
		static public string StaticFileExtension { get { return ""; } }
		[Browsable(false)]
		static public string StaticDisplayName { get { return ""; } }

		[Browsable(false)]
		public override int ClassHashCode { get { return 545842804; } }
		[Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[Browsable(false)]
		public override string FileExtension { get { return ""; } }
		[Browsable(false)]
		public override string DisplayName { get { return ""; } }
		#endregion
		
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if(memberName == "mKey")
				return HPSerializable.Serialize(context, stream, save, ref this._mKey);
			if(memberName == "mValue")
				return HPSerializable.Serialize(context, stream, save, ref this._mValue);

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
			context.XmlWriter.WriteElementString("mKey", this.mKey == null ? "" : this.mKey);
			context.XmlWriter.WriteElementString("mValue", this.mValue == null ? "" : this.mValue);

			// Write close Node, which popds out of this class.
			context.XmlWriter.WriteEndElement();

			return Success;
		}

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
				case "mKey": { this.mKey = node.InnerText; return true; } // scalar
				case "mValue": { this.mValue = node.InnerText; return true; } // scalar
				default: { return base.SerializeMemberFromXml(context, node); }
			}
			return Success;
		}

		// Property-like methods
		#region -> mKey
		
		[DisplayName("Key")]
		[Description("The key for this string pair.")]
		[PropertySortOrder(0)]
		public string mKey
		{
			get { return this._mKey; }
			set { this._mKey = value; }
		}
		#endregion
		#region -> mValue
		
		[DisplayName("Value")]
		[Description("The value for this string pair.")]
		[PropertySortOrder(1)]
		public string mValue
		{
			get { return this._mValue; }
			set { this._mValue = value; }
		}
		#endregion
	}
}
