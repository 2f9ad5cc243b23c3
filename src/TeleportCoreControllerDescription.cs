/*
 * Holds the settings of a special weapon controller, adding a teleport particle effect name, and
 * converts them to and from a binary stream and XML. Serialize writes a header word holding the
 * class version and measured byte size, then the class hash code, the particle effect name and
 * finally base class data. SerializeMember, SerializeToXml and SerializeMemberFromXml handle the
 * same field by name or by XML element.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Xml;
 
namespace DRARORO
{
	public class TeleportCoreControllerDescription : SpecialWeaponControllerDescription
	{
		[Browsable(false)]
		public override int ClassHashCode
		{
			get { return StaticClassHashCode; }
		}
		[Browsable(false)]
		public override uint ClassVersion
		{
			get { return StaticClassVersion; }
		}
		[Browsable(false)]
		public override string FileExtension
		{
			get { return StaticFileExtension; }
		}
		[Browsable(false)]
		public override string DisplayName
		{
			get { return StaticDisplayName; }
		}
		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return (int)(-1657777190);
			}
		}
		[Browsable(false)]
		public static uint StaticClassVersion
		{
			// Version 1 sits in the top 8 bits of the header, so a 40-byte record is stored as
			// 0x01000028 and read back as version 1, size 40; a stored version other than 1 fails
			// the load.
			get
			{
				return (uint)(1);
			}
		}
		[Browsable(false)]
		public static string StaticFileExtension
		{
			get
			{
				return "";
			}
		}
		[Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return ("");
			}
		}
		/// <summary>
		/// Starts as an empty string, not null; the property grid edits it through the drop-down
		/// named by the attribute below.
		/// </summary>
		private string _mTeleportParticleEffect = "";
		[
		DropDownListFunction("AMP.FormMain", "GetParticleEffectNames"),
		System.ComponentModel.DisplayName("TeleportParticleEffect"),
		System.ComponentModel.Description("Select Particle Effect to spawn."),
		PropertySortOrder(0)
		]
		public string mTeleportParticleEffect
		{
			get { return (_mTeleportParticleEffect); }
			set { _mTeleportParticleEffect = (value); }
		}
		/// <summary>
		/// Follows the same header, hash check, size patching and resync steps as
		/// PlaySoundMissionEvent: on save the header is rewritten with the real size, and on load a
		/// size mismatch seeks to start plus stored size and returns false.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long startOffset = stream.GetOffset();
			int classHashCode = StaticClassHashCode;
			uint classVersionAndSize = (StaticClassVersion<<24) | 0; // NOTE: size is not known yet
			if (success) success = HPSerializable.Serialize(context, stream, save, ref classVersionAndSize);
			uint classVersion = classVersionAndSize >> 24;
			uint sizeClass = classVersionAndSize & 0xFFFFFF;
			if (success) success = HPSerializable.Serialize(context, stream, save, ref classHashCode);
			if (!save)
			{
				if (classVersion != StaticClassVersion || classHashCode != StaticClassHashCode)
					success = false;
			}
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mTeleportParticleEffect);
			// The particle name comes before base class data, and load reads it in the same order.
			if (success) success = base.Serialize(context, stream, save);
			
			long endOffset = stream.GetOffset();
			long calculatedClassSize = endOffset - startOffset;
			if (save)
			{
				// save size now that it's known
				classVersionAndSize = (ClassVersion<<24) | (uint)(calculatedClassSize);
				stream.SeekAbsolute(startOffset);
				HPSerializable.Serialize(context, stream, save, ref classVersionAndSize);
				stream.SeekAbsolute(endOffset); // go back to end
			}
			if (!save && sizeClass != calculatedClassSize)
			{
				// correct any stream reading errors
				stream.SeekAbsolute(startOffset + sizeClass);
				success = false;
			}
			return (success);
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mTeleportParticleEffect") return (HPSerializable.Serialize(context, stream, save, ref _mTeleportParticleEffect));
			return (base.SerializeMember(context, memberName, stream, save));
		}
		/// <summary>
		/// A "base" element passes each child to the base handler; the particle name takes the
		/// element text, so a null name written as an empty element loads back as an empty string.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
					bool success = true;
					foreach (XmlNode childNode in node.ChildNodes)
						success &= base.SerializeMemberFromXml(context, childNode);
					return (success);
				case "mTeleportParticleEffect": mTeleportParticleEffect = node.InnerText; return (true);
			}
			return (base.SerializeMemberFromXml(context, node));
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute appears only when RefCount exceeds 1, and base data is nested
			// first under a "base" element.
			if (RefCount > 1)
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			success = success && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mTeleportParticleEffect", mTeleportParticleEffect == null ? "" : mTeleportParticleEffect);
			context.XmlWriter.WriteEndElement();
			return (success);
		}
	}
}
