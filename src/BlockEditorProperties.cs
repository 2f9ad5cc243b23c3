/*
 * Stores one block's editor settings: where it sits (grid cell, translation, rotation), its
 * material, a walkability override, bone names, attached particle effects and events. It converts
 * them to and from a binary stream and to and from XML. Serialize writes a header, this class's
 * members in a fixed order, and then the base class's own block, and it fills in the header's size
 * once the end offset is known. SerializeMember reads or writes one member by name, including
 * dotted paths into nested objects. The XML writer and reader match each other by element name,
 * and the base class's data sits inside a "base" element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class BlockEditorProperties : GameObjectEditorProperties
	{
		/// <summary>
		/// Starts as an empty list. Serialize creates a new one if a caller has set it to null.
		/// </summary>
		private SerializableList<BlockParticleEffectEditorProperties> _mAttachedParticleEffects = new SerializableList<BlockParticleEffectEditorProperties>();
		/// <summary>
		/// This constant and StaticClassHashCode return the same value. Serialize writes and checks
		/// the static copy, so the two must stay equal.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode { get { return 555437648; } }
		/// <summary>
		/// Serialize uses ClassVersion when it fills in the header on save, but checks
		/// StaticClassVersion on load. They must match or a saved file will not load again.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode { get { return 555437648; } }
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticDisplayName { get { return ""; } }

		[System.ComponentModel.DisplayName("Attached Particle Effects")]
		[System.ComponentModel.Description("List of bone/particle effect pairs attached to the block.")]
		[PropertySortOrder(8)]
		public SerializableList<DRARORO.BlockParticleEffectEditorProperties> mAttachedParticleEffects
		{
			get { return _mAttachedParticleEffects; }
			set { _mAttachedParticleEffects = value; }
		}

		private uint _mBlockId;
		[System.ComponentModel.Browsable(false)]
		[PropertySortOrder(0)]
		public uint mBlockId
		{
			get { return _mBlockId; }
			set { _mBlockId = value; }
		}

		private SerializableList<string> _mBoneNames = new SerializableList<string>();
		[System.ComponentModel.Browsable(false)]
		[PropertySortOrder(1)]
		public SerializableList<string> mBoneNames
		{
			get { return _mBoneNames; }
			set { _mBoneNames = value; }
		}

		/// <summary>
		/// The getter creates an empty description when the field is null. The property never
		/// returns null, even just after null is assigned.
		/// </summary>
		private EventsDescription _mEventsDescription;
		[System.ComponentModel.DisplayName("Events")]
		[System.ComponentModel.Description("Array of events that this block can execute when their names are called.")]
		[PropertySortOrder(9)]
		public EventsDescription mEventsDescription
		{
			get
			{
				if (_mEventsDescription == null)
				{
					_mEventsDescription = new EventsDescription();
				}
				return _mEventsDescription;
			}
			set { _mEventsDescription = value; }
		}

		/// <summary>
		/// Created on first read, like mEventsDescription. Dotted SerializeMember paths go through
		/// this getter, so the nested call always has an object.
		/// </summary>
		private HPVector3Int<int> _mGridCoordinates;
		[System.ComponentModel.DisplayName("Grid Coordinates")]
		[System.ComponentModel.Description("Position of this block in the world grid.")]
		[PropertySortOrder(2)]
		public HPVector3Int<int> mGridCoordinates
		{
			get
			{
				if (_mGridCoordinates == null)
				{
					_mGridCoordinates = new HPVector3Int<int>();
				}
				return _mGridCoordinates;
			}
			set { _mGridCoordinates = value; }
		}

		private string _mMaterial = "";
		[System.ComponentModel.DisplayName("Material")]
		[System.ComponentModel.Description("Material to skin this object with.")]
		[DropDownListFunction("DG2Editor.MainForm", "GetBlockSupportedMaterials")]
		[PropertySortOrder(6)]
		public string mMaterial
		{
			get { return _mMaterial; }
			set { _mMaterial = value; }
		}

		private SerializableList<string> _mMaterialNames = new SerializableList<string>();
		[System.ComponentModel.Browsable(false)]
		[PropertySortOrder(5)]
		public SerializableList<string> mMaterialNames
		{
			get { return _mMaterialNames; }
			set { _mMaterialNames = value; }
		}

		/// <summary>
		/// Defaults to a zero vector the first time it is read.
		/// </summary>
		private HPVector3 _mRotation;
		[System.ComponentModel.DisplayName("Rotations")]
		[System.ComponentModel.Description("Model rotations on the 3 axes.")]
		[PropertySortOrder(4)]
		public HPVector3 mRotation
		{
			get
			{
				if (_mRotation == null)
				{
					_mRotation = new HPVector3(0.0f, 0.0f, 0.0f);
				}
				return _mRotation;
			}
			set { _mRotation = value; }
		}

		private HPVector3 _mTranslation;
		[System.ComponentModel.DisplayName("Translations")]
		[System.ComponentModel.Description("Model translations on the 3 axes.")]
		[PropertySortOrder(3)]
		public HPVector3 mTranslation
		{
			get
			{
				if (_mTranslation == null)
				{
					_mTranslation = new HPVector3(0.0f, 0.0f, 0.0f);
				}
				return _mTranslation;
			}
			set { _mTranslation = value; }
		}

		/// <summary>
		/// An enum field, so it never needs a null check. Its default is the enum's zero value.
		/// </summary>
		private BlockWalkableOverride _mWalkableOverride;
		[System.ComponentModel.DisplayName("Walkable")]
		[System.ComponentModel.Description("Override the block description's walkability.")]
		[PropertySortOrder(7)]
		public BlockWalkableOverride mWalkableOverride
		{
			get { return _mWalkableOverride; }
			set { _mWalkableOverride = value; }
		}

		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool allOk = true;
			// The size is measured from here, so the recorded size includes the header itself.
			long classStartPos = stream.GetOffset();
			int classHashCode = DRARORO.BlockEditorProperties.StaticClassHashCode;
			// A placeholder header with the version in the top byte and a size of 0. On save it is
			// filled in later. On load the stream's value replaces it.
			uint classSizeVersion = DRARORO.BlockEditorProperties.StaticClassVersion << 24;
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref classSizeVersion);
			}
			uint classVersion = (classSizeVersion >> 24);
			// Both parts are split from one 32-bit value. Shifting right then left keeps only the
			// top byte, and the XOR with the original clears that byte, leaving the low 24 bits.
			// Example: 0x000001A4 gives version 0 and size 0x1A4 (420).
			uint classSize = ((classSizeVersion >> 24) << 24) ^ classSizeVersion;
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref classHashCode);
			}

			// On a version or hash mismatch, allOk becomes false, every member step below is
			// skipped, and the size check at the end moves the stream past this block.
			if (!save)
			{
				if (classVersion != DRARORO.BlockEditorProperties.StaticClassVersion ||
					classHashCode != DRARORO.BlockEditorProperties.StaticClassHashCode)
				{
					allOk = false;
				}
			}

			// These checks run before both save and load, so every ref argument below points to an
			// object.
			if (_mAttachedParticleEffects == null)
			{
				_mAttachedParticleEffects = new SerializableList<DRARORO.BlockParticleEffectEditorProperties>();
			}
			if (_mBoneNames == null)
			{
				_mBoneNames = new SerializableList<string>();
			}
			if (_mEventsDescription == null)
			{
				_mEventsDescription = new EventsDescription();
			}
			if (_mGridCoordinates == null)
			{
				_mGridCoordinates = new HPVector3Int<int>();
			}
			if (_mMaterialNames == null)
			{
				_mMaterialNames = new SerializableList<string>();
			}
			if (_mRotation == null)
			{
				_mRotation = new HPVector3(0.0f, 0.0f, 0.0f);
			}
			if (_mTranslation == null)
			{
				_mTranslation = new HPVector3(0.0f, 0.0f, 0.0f);
			}
			// Members go to the stream in this fixed order. Save and load share this code, so
			// changing the order changes the layout for both, and files written with the old order
			// will no longer load correctly.
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mAttachedParticleEffects);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mBlockId);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mBoneNames);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mEventsDescription);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mGridCoordinates);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mMaterial);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mMaterialNames);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mRotation);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mTranslation);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mWalkableOverride);
			}
			// The base class writes its own header and block after this class's members. That
			// block lies inside this class's recorded size.
			if (allOk)
			{
				allOk = base.Serialize(context, stream, save);
			}
			long classEndPos = stream.GetOffset();
			long curSize = classEndPos - classStartPos;
			// The header is rewritten at startOffset with the real size, and then the stream
			// returns to the end so later writes follow this block. Example: 420 bytes gives
			// 0x000001A4. The size must fit in 24 bits to stay out of the version byte.
			if (save)
			{
				classSizeVersion = (ClassVersion << 24) | (uint)curSize;
				stream.SeekAbsolute(classStartPos);
				HPSerializable.Serialize(context, stream, save, ref classSizeVersion);
				stream.SeekAbsolute(classEndPos);
			}

			// On load, when the bytes read differ from the recorded size, the stream jumps to the
			// recorded end so the next object starts in the right place, and the result is false.
			if (!save && classSize != (ulong)curSize)
			{
				stream.SeekAbsolute(classStartPos + classSize);
				allOk = false;
			}

			return allOk;
		}

		/// <summary>
		/// Exact names are checked before dotted prefixes. So "mRotation" reads or writes the whole
		/// vector, while "mRotation.&lt;rest&gt;" drops the prefix and passes &lt;rest&gt; on.
		/// Names not handled here go to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mAttachedParticleEffects")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mAttachedParticleEffects);
			}
			else
			if (memberName == "mBlockId")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mBlockId);
			}
			else
			if (memberName == "mBoneNames")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mBoneNames);
			}
			else
			if (memberName == "mEventsDescription")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mEventsDescription);
			}
			else
			if (memberName.StartsWith("mEventsDescription."))
			{
				// The number 19 is the length of "mEventsDescription.". The call goes through the
				// property, so a null field is created first.
				return mEventsDescription.SerializeMember(context, memberName.Substring(19), stream, save);
			}
			else
			if (memberName == "mGridCoordinates")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mGridCoordinates);
			}
			else
			if (memberName.StartsWith("mGridCoordinates."))
			{
				return mGridCoordinates.SerializeMember(context, memberName.Substring(17), stream, save);
			}
			else
			if (memberName == "mMaterial")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mMaterial);
			}
			else
			if (memberName == "mMaterialNames")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mMaterialNames);
			}
			else
			if (memberName == "mRotation")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mRotation);
			}
			else
			if (memberName.StartsWith("mRotation."))
			{
				return mRotation.SerializeMember(context, memberName.Substring(10), stream, save);
			}
			else
			if (memberName == "mTranslation")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mTranslation);
			}
			else
			if (memberName.StartsWith("mTranslation."))
			{
				return mTranslation.SerializeMember(context, memberName.Substring(13), stream, save);
			}
			else
			if (memberName == "mWalkableOverride")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mWalkableOverride);
			}
			else
			{
				return base.SerializeMember(context, memberName, stream, save);
			}
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
		{
			switch (node.Name)
			{
				// This matches the "base" element that SerializeToXml writes. The `&=` operator
				// does not short-circuit, so every child is still passed to the base class after
				// one fails, and any failure makes the result false.
				case "base":
				{
					bool allOk = true;
					foreach (XmlNode n in node.ChildNodes)
					{
						allOk &= base.SerializeMemberFromXml(context, n);
					}
					return allOk;
				}

				case "mAttachedParticleEffects":
				{
					// The list is replaced, not appended to. Each child was written under its
					// runtime type name and is read back with no fixed type name passed.
					mAttachedParticleEffects = new SerializableList<DRARORO.BlockParticleEffectEditorProperties>();
					foreach (XmlNode n in node.ChildNodes)
					{
						mAttachedParticleEffects.Add((DRARORO.BlockParticleEffectEditorProperties)HPSerializable.SerializeObjectFromXml(
							context,
							n,
							null));
					}

					return true;
				}

				case "mBlockId":
				{
					// uint.Parse throws on text that is not a number or is outside the uint range.
					mBlockId = uint.Parse(node.InnerXml);

					return true;
				}

				case "mBoneNames":
				{
					mBoneNames = new SerializableList<string>();
					foreach (XmlNode n in node.ChildNodes)
					{
						// The names of the child elements are ignored. Only their text is kept, in
						// document order.
						mBoneNames.Add(n.InnerText);
					}

					return true;
				}

				case "mEventsDescription":
				{
					mEventsDescription = (DRARORO.EventsDescription)HPSerializable.SerializeObjectFromXml(
						context,
						node,
						"EventsDescription");

					return true;
				}

				case "mGridCoordinates":
				{
					mGridCoordinates = (DRARORO.HPVector3Int<int>)HPSerializable.SerializeObjectFromXml(
						context,
						node,
						"HPVector3Int<int>");

					return true;
				}

				case "mMaterial":
				{
					mMaterial = node.InnerText;

					return true;
				}

				case "mMaterialNames":
				{
					mMaterialNames = new SerializableList<string>();
					foreach (XmlNode n in node.ChildNodes)
					{
						mMaterialNames.Add(n.InnerText);
					}

					return true;
				}

				case "mRotation":
				{
					mRotation = (DRARORO.HPVector3)HPSerializable.SerializeObjectFromXml(
						context,
						node,
						"HPVector3");

					return true;
				}

				case "mTranslation":
				{
					mTranslation = (DRARORO.HPVector3)HPSerializable.SerializeObjectFromXml(
						context,
						node,
						"HPVector3");

					return true;
				}

				case "mWalkableOverride":
				{
					// Expects the enum member name that SerializeToXml writes. Enum.Parse throws
					// on a name it does not recognise.
					mWalkableOverride = (DRARORO.BlockWalkableOverride)Enum.Parse(
						typeof(DRARORO.BlockWalkableOverride),
						node.InnerXml);

					return true;
				}

				default:
				{
					return base.SerializeMemberFromXml(context, node);
				}
			}
		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool allOk = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is written only when more than one reference points to this
			// object.
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}
			// The base class is written first, inside its own "base" element, which
			// SerializeMemberFromXml unpacks.
			allOk = allOk && base.SerializeToXml(context, "base");
			// A null or empty list writes no element. When the file is read back, the list keeps
			// its current value, which is empty by default.
			if (mAttachedParticleEffects != null && mAttachedParticleEffects.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mAttachedParticleEffects");
				foreach (DRARORO.BlockParticleEffectEditorProperties item in mAttachedParticleEffects)
				{
					HPSerializable.SerializeObjectToXml(context, item, item.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}

			// mBlockId is always written, even when it is 0.
			context.XmlWriter.WriteElementString("mBlockId", mBlockId.ToString());
			if (mBoneNames != null && mBoneNames.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mBoneNames");
				foreach (string item in mBoneNames)
				{
					context.XmlWriter.WriteElementString("string", item.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}

			if (mEventsDescription != null)
			{
				HPSerializable.SerializeObjectToXml(context, mEventsDescription, "mEventsDescription");
			}

			if (mGridCoordinates != null)
			{
				HPSerializable.SerializeObjectToXml(context, mGridCoordinates, "mGridCoordinates");
			}
			// A null material is written as an empty element, so it reloads as "" rather than
			// null.
			context.XmlWriter.WriteElementString("mMaterial", mMaterial == null ? "" : mMaterial);
			if (mMaterialNames != null && mMaterialNames.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mMaterialNames");
				foreach (string item in mMaterialNames)
				{
					context.XmlWriter.WriteElementString("string", item.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}

			if (mRotation != null)
			{
				HPSerializable.SerializeObjectToXml(context, mRotation, "mRotation");
			}

			if (mTranslation != null)
			{
				HPSerializable.SerializeObjectToXml(context, mTranslation, "mTranslation");
			}
			// The enum is written by name, which matches Enum.Parse on load.
			context.XmlWriter.WriteElementString("mWalkableOverride", mWalkableOverride.ToString());
			context.XmlWriter.WriteEndElement();

			return allOk;
		}
	}

}
