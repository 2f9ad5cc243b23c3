/*
 * Persists an achievement task that adds one string, the achievement name, on top of
 * HPAchievementTask, in both binary and XML. Serialize both writes and reads depending on the save
 * flag. A packed version/length word and a type hash come first, then the name, then the base
 * class data. The length is back-patched on save, and everything is checked on load.
 * SerializeMember and the XML methods handle the name by member name and pass everything else to
 * the base class.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	/// <summary>
	/// handles external achievements
	/// <para />family: achievements
	/// </summary>
	public class HPMetaAchievementTask : HPAchievementTask
	{
		#region Fields & Properties
		/// <summary>
		/// Backing field for the name. It is passed by ref so a load writes straight into it, and
		/// it stays null until set.
		/// </summary>
		private string _mAchievementName;

	    [Browsable(false)]
		public override int ClassHashCode { get { return 1243867220; } }
		[Browsable(false)]
		public override uint ClassVersion { get { return 5; } }
		[Browsable(false)]
		public override string FileExtension { get { return ""; } }
		[Browsable(false)]
		public override string DisplayName { get { return ""; } }

		[Browsable(false)]
		public static new int StaticClassHashCode { get { return 1243867220; } }
		[Browsable(false)]
		public static new uint StaticClassVersion { get { return 5; } }
		[Browsable(false)]
		public static new string StaticFileExtension { get { return ""; } }
		[Browsable(false)]
		public static new string StaticDisplayName { get { return ""; } }

	    /// <summary>
	    /// DisplayName and Description give the label and help text that a property grid shows for
	    /// the name.
	    /// </summary>
	    [DisplayName(@"Achievement ID")]
		[Description(@"Achievement that needs to be achieved.")]
		[PropertySortOrder(0)]
		public string mAchievementName { get { return _mAchievementName; } set { _mAchievementName = value; } }
		#endregion



		#region Custom (De)Serialization
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;

			#region Save some fields
			long startOffset = stream.GetOffset();
			int classHashCode = StaticClassHashCode;
			// Example: version 5 gives a placeholder of 5 << 24 = 83,886,080; a 40-byte record is
			// later patched to 83,886,120, which splits back into 5 and 40 on load.
			uint classVersionOffset = ((StaticClassVersion << 24));
			#endregion
			// retrieve field 'ClassVersion'
			if (success) success = HPSerializable.Serialize(context, stream, save, ref classVersionOffset); uint readClassVersion = classVersionOffset >> 24; uint readDataOffset = (classVersionOffset & 0xFFFFFF);
			// retrieve field 'ClassHashCode'
			if (success) success = HPSerializable.Serialize(context, stream, save, ref classHashCode);
			if (!save)
			{
				// A record saved with any version other than 5, or with a different hash, fails
				// here, so neither the name nor the base data is read.
				if (readClassVersion != StaticClassVersion || classHashCode != StaticClassHashCode) success = false;
			}
			#region Member Fields
			// mAchievementName - string
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mAchievementName);
			#endregion
			// Base Class
			if (success) success = base.Serialize(context, stream, save);

			#region Fill ClassHashCode/ClassVersion & Update Data Offset
			// The name comes before the base data because save and load share this code; changing
			// the order changes the binary format.
			long endOffset = stream.GetOffset();
			long calculatedDataOffset = endOffset - startOffset;
			#endregion
			// write header information
			if (save)
			{
				// The real length goes into the low 24 bits under version 5, replacing the
				// zero-length placeholder.
				classVersionOffset = ((ClassVersion << 24) | ((uint) calculatedDataOffset));
				stream.SeekAbsolute(startOffset);
				HPSerializable.Serialize(context, stream, save, ref classVersionOffset);
				stream.SeekAbsolute(endOffset);
			}
			if (!save)
			{
				// data offset must be correct
				if (readDataOffset != calculatedDataOffset)
				{
					stream.SeekAbsolute(startOffset + readDataOffset);
					success = false;
				}
			}
			return success;
		}



		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			switch (memberName)
			{
				// Lets the name alone be read or written by member name; any other name falls
				// through to the base class.
				case "mAchievementName": return HPSerializable.Serialize(context, stream, save, ref _mAchievementName);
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
						foreach (XmlNode childNode in node.ChildNodes)
						{
							success &= base.SerializeMemberFromXml(context, childNode);
						}
						return success;
					}
				// Takes the element text as it is, so an empty element gives an empty string, not
				// null.
				case "mAchievementName": mAchievementName = node.InnerText; return true;
			}
			return base.SerializeMemberFromXml(context, node);
		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}
			success = success && base.SerializeToXml(context, "base");
			// The name is written after the "base" element, and a null name is written as an empty
			// string, so it reads back as empty rather than null.
			context.XmlWriter.WriteElementString("mAchievementName", mAchievementName == null ? "" : mAchievementName);
			context.XmlWriter.WriteEndElement();
			return success;
		}
		#endregion




	}
}
