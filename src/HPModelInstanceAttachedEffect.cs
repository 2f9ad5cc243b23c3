/*
 * Describes a particle effect attached to a named bone of a model instance, with a flag for using
 * the effect's start time. Serialize writes the bone name, effect name and flag in a record that
 * starts with a packed version/size word and a type hash, ahead of the base class's data.
 * SerializeMember reads or writes one named field. The XML pair writes the base data under "base"
 * and then one element per field, and reads them back by element name.
 */
using System;
using System.CodeDom;
using DRARORO;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Xml;

namespace DRARORO
{
	public class HPModelInstanceAttachedEffect : HPSerializable

	{
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode { get { return 1807347544; } }
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode { get { return 1807347544; } }
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticDisplayName { get { return ""; } }
		[PropertySortOrder(0)]
		[DropDownListFunction("AMP.GrannyModelAsset", "GetBoneNames")]
		[System.ComponentModel.DisplayName("Bone Name")]
		[System.ComponentModel.Description("The name of the bone in the model to attach the effect to.")]
		public string mBoneName
		{
			get { return _mBoneName; }
			set { _mBoneName = value; }
		}
		[PropertySortOrder(1)]
		[DropDownListFunction("AMP.HPSerializableAsset", "GetParticleEffectNames")]
		[System.ComponentModel.DisplayName("Particle Effect Name")]
		[System.ComponentModel.Description("The name of the particle effect.")]
		public string mParticleEffectName
		{
			get { return _mParticleEffectName; }
			set { _mParticleEffectName = value; }
		}
		/// <summary>
		/// Both strings start empty rather than null, and the XML reader below never produces null.
		/// </summary>
		private string _mBoneName = "";
		private string _mParticleEffectName = "";
		private bool _mUseStartTime = false;

		[System.ComponentModel.DisplayName("Use Start Time")]
		[PropertySortOrder(2)]
		[System.ComponentModel.Description("Use the start time from the particle effect.")]
		public bool mUseStartTime
		{
			get { return _mUseStartTime; }
			set { _mUseStartTime = value; }
		}
		protected override bool Serialize(HPSerializationContext	context
																					, HPStream							stream
																					, bool									save)
		{
			bool success				= true;

			long classStartOffset = stream.GetOffset();
			int hashCode = StaticClassHashCode;
			// The top 8 bits hold the version and the low 24 the byte size; on save the size is a
			// 0 placeholder patched after the body is written.
			uint classVersion = StaticClassVersion << 24;
			if (success) { success = Serialize<uint>(context, stream, save, ref classVersion); }
			uint classLoadingVersion	= classVersion >> 24;
			// For example, a stored word 0x00000030 means version 0 and a 48-byte record counted
			// from classStartOffset.
			uint classTotalSize				= classVersion & 0x00ffffff;
			if (success) { success = Serialize<int>(context, stream, save, ref hashCode); }
			if (!save)
			{
				// A wrong version or hash skips all field reads, and the size check below then
				// moves the stream past the record.
				if (classLoadingVersion != StaticClassVersion || hashCode != StaticClassHashCode) { success = false; }
			}
			// Strings use the non-generic Serialize overload. The two strings and then the bool
			// make up the binary layout, so this order must not change.
			if (success) { success = Serialize(context, stream, save, ref _mBoneName); }
			if (success) { success = Serialize(context, stream, save, ref _mParticleEffectName); }
			if (success) { success = Serialize<bool>(context, stream, save, ref _mUseStartTime); }
			if (success) { success = base.Serialize(context, stream, save); }
			long classEndOffset = stream.GetOffset();
			long classActualSize = classEndOffset - classStartOffset;
			if (save)
			{
				// The size must be under 2^24 or it spills into the version byte. The header is
				// then rewritten in place.
				classVersion = ClassVersion << 24 | (uint) classActualSize;
				stream.SeekAbsolute(classStartOffset);
				Serialize<uint>(context, stream, save, ref classVersion);
				stream.SeekAbsolute(classEndOffset);
			}
			if (!save && classTotalSize != classActualSize)
			{
				// Resynchronises the stream to the recorded end, so the caller's next read starts
				// at the following object.
				stream.SeekAbsolute(classStartOffset + classTotalSize);
				success = false;
			}
			return success;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			// The names matched are the public property names; anything else goes to the base
			// class.
			if (memberName == "mBoneName")
			{
				return Serialize(context, stream, save, ref _mBoneName);
			}
			else if (memberName == "mParticleEffectName")
			{
				return Serialize(context, stream, save, ref _mParticleEffectName);
			}
			else if (memberName == "mUseStartTime")
			{
				return Serialize<bool>(context, stream, save, ref _mUseStartTime);
			}
			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
				{
					bool success = true;
					foreach (XmlNode child in node.ChildNodes)
					{
						success &= base.SerializeMemberFromXml(context, child);
					}
					return success;
				}
				case "mBoneName":
				{
					// InnerText decodes escaped characters, so a name containing & or <
					// round-trips through WriteElementString.
					this.mBoneName = node.InnerText;
					return true;
				}
				case "mParticleEffectName":
				{
					this.mParticleEffectName = node.InnerText;
					return true;
				}
				case "mUseStartTime":
				{
					// Boolean.Parse accepts "True" or "False" in any case, which is the form
					// bool.ToString writes, and throws on other text.
					this.mUseStartTime = Boolean.Parse(node.InnerXml);
					return true;
				}
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }
			success = (success && base.SerializeToXml(context, "base"));
			// A null string is written as an empty element, so it reads back as "".
			context.XmlWriter.WriteElementString("mBoneName", (mBoneName==null?"":mBoneName));
			context.XmlWriter.WriteElementString("mParticleEffectName", (mParticleEffectName==null?"":mParticleEffectName));
			context.XmlWriter.WriteElementString("mUseStartTime", (mUseStartTime.ToString()));
			context.XmlWriter.WriteEndElement();
			return success;
		}
	}
}
