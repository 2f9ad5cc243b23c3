/*
 * Holds the settings for one formation event: a formation type, a count, timing values, entry and
 * exit spawn names, and four parallel mob groups A to D. Each group has a selected type, a health
 * scale, a spawn delay and interval, and lists of sub-mob counts, health scales and types.
 * Serialize moves all of this through a binary stream inside one framed block that carries a
 * packed version-and-size word and a class hash, and checks both on load. SerializeMember moves a
 * single field chosen by its property name. SerializeToXml and SerializeMemberFromXml form the XML
 * round trip: the writer emits base data under a "base" element and then one element per field,
 * and the reader dispatches on each element's name.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRARORO
{
	/// <summary>
	/// Derives from ImmediateMissionEvent and overrides its identity properties and its binary and
	/// XML serialization hooks. Every hook passes base-class data or unknown member names on to the
	/// base implementation.
	/// </summary>
	public class FormationScriptData : ImmediateMissionEvent
	{
		/// <summary>
		/// Scalar settings start at zero and string settings start as null until they are set or
		/// read from a stream or XML.
		/// </summary>
		private float _mDelayBetweenFormations = 0f;
		private string _mFormationEntrySpawn;
		private string _mFormationExitSpawn;
		private int _mFormationQuantity = 0;
		private float _mFormationSpawnInterval = 0f;
		private string _mFormationType;
		private float _mMobHealthScaleTypeA = 0f;
		private float _mMobHealthScaleTypeB = 0f;
		private float _mMobHealthScaleTypeC = 0f;
		private float _mMobHealthScaleTypeD = 0f;
		/// <summary>
		/// Selected mob type names for groups A to D. A null name is written to XML as an empty
		/// element, so it reads back as an empty string rather than as null.
		/// </summary>
		private string _mSelectedMobTypeA;
		private string _mSelectedMobTypeB;
		private string _mSelectedMobTypeC;
		private string _mSelectedMobTypeD;
		/// <summary>
		/// Per-group lists start as empty instances. The property setters can still store null, and
		/// both Serialize and SerializeToXml tolerate that case.
		/// </summary>
		private SerializableList<int> _mSubMobCountsA = new SerializableList<int>();
		private SerializableList<int> _mSubMobCountsB = new SerializableList<int>();
		private SerializableList<int> _mSubMobCountsC = new SerializableList<int>();
		private SerializableList<int> _mSubMobCountsD = new SerializableList<int>();
		private SerializableList<float> _mSubMobHealthScalesA = new SerializableList<float>();
		private SerializableList<float> _mSubMobHealthScalesB = new SerializableList<float>();
		private SerializableList<float> _mSubMobHealthScalesC = new SerializableList<float>();
		private SerializableList<float> _mSubMobHealthScalesD = new SerializableList<float>();
		private float _mSubMobSpawnDelayTypeA = 0f;
		private float _mSubMobSpawnDelayTypeB = 0f;
		private float _mSubMobSpawnDelayTypeC = 0f;
		private float _mSubMobSpawnDelayTypeD = 0f;
		private float _mSubMobSpawnIntervalTypeA = 0f;
		private float _mSubMobSpawnIntervalTypeB = 0f;
		private float _mSubMobSpawnIntervalTypeC = 0f;
		private float _mSubMobSpawnIntervalTypeD = 0f;
		private SerializableList<string> _mSubMobTypesA = new SerializableList<string>();
		private SerializableList<string> _mSubMobTypesB = new SerializableList<string>();
		private SerializableList<string> _mSubMobTypesC = new SerializableList<string>();
		private SerializableList<string> _mSubMobTypesD = new SerializableList<string>();

		/// <summary>
		/// Returns the static constant so that a caller holding only a base-class reference still
		/// gets this class's hash. Serialize writes and compares the static value directly.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get { return FormationScriptData.StaticClassHashCode; }
		}

		/// <summary>
		/// Instance view of StaticClassVersion, used the same way as ClassHashCode. The save path
		/// in Serialize packs this instance value into the header word.
		/// </summary>
		[Browsable(false)]
		public override uint ClassVersion
		{
			get { return FormationScriptData.StaticClassVersion; }
		}

		[Browsable(false)]
		public override string FileExtension
		{
			get { return FormationScriptData.StaticFileExtension; }
		}

		/// <summary>
		/// Repeats the literal from StaticDisplayName instead of calling it, so the two strings
		/// have to be kept equal by hand.
		/// </summary>
		[Browsable(false)]
		public override string DisplayName
		{
			get { return "FormationScriptData"; }
		}

		[Browsable(false)]
		public static int StaticClassHashCode
		{
			// Written into every binary block and compared on load. If it changes, every block
			// saved earlier fails the identity check in Serialize.
			get { return -39516349; }
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			// Shifted left by 24 into the top byte of the header word, so only values 0 to 255
			// fit. Serialize demands an exact match on load, so raising it rejects every block
			// stored under the old value.
			get { return 0; }
		}

		[Browsable(false)]
		public static string StaticFileExtension
		{
			get { return ""; }
		}

		[Browsable(false)]
		public static string StaticDisplayName
		{
			get { return "FormationScriptData"; }
		}

		/// <summary>
		/// The PropertySortOrder values run from 0 to 33 with no gaps or repeats. The first six
		/// numbers go to the formation-wide settings. Each mob group then takes seven consecutive
		/// numbers in the same pattern: selected type, health scale, spawn interval, spawn delay,
		/// counts, health scales, types. A is 6 to 12 and D is 27 to 33. A new property has to fit
		/// into this numbering.
		/// </summary>
		[Description("mDelayBetweenFormations")]
		[PropertySortOrder(3)]
		[DisplayName("mDelayBetweenFormations")]
		public float mDelayBetweenFormations
		{
			get { return _mDelayBetweenFormations; }
			// Every setter in this class stores the value as given, with no range or null check.
			set { _mDelayBetweenFormations =  value; }
		}

		[Description("mFormationEntrySpawn")]
		[PropertySortOrder(4)]
		[DisplayName("mFormationEntrySpawn")]
		public string mFormationEntrySpawn
		{
			get { return _mFormationEntrySpawn; }
			set { _mFormationEntrySpawn =  value; }
		}

		[Description("mFormationExitSpawn")]
		[PropertySortOrder(5)]
		[DisplayName("mFormationExitSpawn")]
		public string mFormationExitSpawn
		{
			get { return _mFormationExitSpawn; }
			set { _mFormationExitSpawn =  value; }
		}

		/// <summary>
		/// An int, unlike the float timing values. Serialize and the XML reader accept any value
		/// here, including zero and negative numbers.
		/// </summary>
		[Description("mFormationQuantity")]
		[PropertySortOrder(1)]
		[DisplayName("mFormationQuantity")]
		public int mFormationQuantity
		{
			get { return _mFormationQuantity; }
			set { _mFormationQuantity =  value; }
		}

		[Description("mFormationSpawnInterval")]
		[PropertySortOrder(2)]
		[DisplayName("mFormationSpawnInterval")]
		public float mFormationSpawnInterval
		{
			get { return _mFormationSpawnInterval; }
			set { _mFormationSpawnInterval =  value; }
		}

		[Description("mFormationType")]
		[PropertySortOrder(0)]
		[DisplayName("mFormationType")]
		public string mFormationType
		{
			get { return _mFormationType; }
			set { _mFormationType =  value; }
		}

		[Description("mMobHealthScaleTypeA")]
		[PropertySortOrder(7)]
		[DisplayName("mMobHealthScaleTypeA")]
		public float mMobHealthScaleTypeA
		{
			get { return _mMobHealthScaleTypeA; }
			set { _mMobHealthScaleTypeA =  value; }
		}

		[Description("mMobHealthScaleTypeB")]
		[PropertySortOrder(14)]
		[DisplayName("mMobHealthScaleTypeB")]
		public float mMobHealthScaleTypeB
		{
			get { return _mMobHealthScaleTypeB; }
			set { _mMobHealthScaleTypeB =  value; }
		}

		[Description("mMobHealthScaleTypeC")]
		[PropertySortOrder(21)]
		[DisplayName("mMobHealthScaleTypeC")]
		public float mMobHealthScaleTypeC
		{
			get { return _mMobHealthScaleTypeC; }
			set { _mMobHealthScaleTypeC =  value; }
		}

		[Description("mMobHealthScaleTypeD")]
		[PropertySortOrder(28)]
		[DisplayName("mMobHealthScaleTypeD")]
		public float mMobHealthScaleTypeD
		{
			get { return _mMobHealthScaleTypeD; }
			set { _mMobHealthScaleTypeD =  value; }
		}

		[Description("mSelectedMobTypeA")]
		[PropertySortOrder(6)]
		[DisplayName("mSelectedMobTypeA")]
		public string mSelectedMobTypeA
		{
			get { return _mSelectedMobTypeA; }
			set { _mSelectedMobTypeA =  value; }
		}

		[Description("mSelectedMobTypeB")]
		[PropertySortOrder(13)]
		[DisplayName("mSelectedMobTypeB")]
		public string mSelectedMobTypeB
		{
			get { return _mSelectedMobTypeB; }
			set { _mSelectedMobTypeB =  value; }
		}

		[Description("mSelectedMobTypeC")]
		[PropertySortOrder(20)]
		[DisplayName("mSelectedMobTypeC")]
		public string mSelectedMobTypeC
		{
			get { return _mSelectedMobTypeC; }
			set { _mSelectedMobTypeC =  value; }
		}

		[Description("mSelectedMobTypeD")]
		[PropertySortOrder(27)]
		[DisplayName("mSelectedMobTypeD")]
		public string mSelectedMobTypeD
		{
			get { return _mSelectedMobTypeD; }
			set { _mSelectedMobTypeD =  value; }
		}

		/// <summary>
		/// The list setters keep the reference they are given, so the caller and this object share
		/// one list instance. The XML reader, by contrast, always installs a new list.
		/// </summary>
		[Description("mSubMobCountsA")]
		[PropertySortOrder(10)]
		[DisplayName("mSubMobCountsA")]
		public SerializableList<int> mSubMobCountsA
		{
			get { return _mSubMobCountsA; }
			set { _mSubMobCountsA =  value; }
		}

		[Description("mSubMobCountsB")]
		[PropertySortOrder(17)]
		[DisplayName("mSubMobCountsB")]
		public SerializableList<int> mSubMobCountsB
		{
			get { return _mSubMobCountsB; }
			set { _mSubMobCountsB =  value; }
		}

		[Description("mSubMobCountsC")]
		[PropertySortOrder(24)]
		[DisplayName("mSubMobCountsC")]
		public SerializableList<int> mSubMobCountsC
		{
			get { return _mSubMobCountsC; }
			set { _mSubMobCountsC =  value; }
		}

		[Description("mSubMobCountsD")]
		[PropertySortOrder(31)]
		[DisplayName("mSubMobCountsD")]
		public SerializableList<int> mSubMobCountsD
		{
			get { return _mSubMobCountsD; }
			set { _mSubMobCountsD =  value; }
		}

		[Description("mSubMobHealthScalesA")]
		[PropertySortOrder(11)]
		[DisplayName("mSubMobHealthScalesA")]
		public SerializableList<float> mSubMobHealthScalesA
		{
			get { return _mSubMobHealthScalesA; }
			set { _mSubMobHealthScalesA =  value; }
		}

		[Description("mSubMobHealthScalesB")]
		[PropertySortOrder(18)]
		[DisplayName("mSubMobHealthScalesB")]
		public SerializableList<float> mSubMobHealthScalesB
		{
			get { return _mSubMobHealthScalesB; }
			set { _mSubMobHealthScalesB =  value; }
		}

		[Description("mSubMobHealthScalesC")]
		[PropertySortOrder(25)]
		[DisplayName("mSubMobHealthScalesC")]
		public SerializableList<float> mSubMobHealthScalesC
		{
			get { return _mSubMobHealthScalesC; }
			set { _mSubMobHealthScalesC =  value; }
		}

		[Description("mSubMobHealthScalesD")]
		[PropertySortOrder(32)]
		[DisplayName("mSubMobHealthScalesD")]
		public SerializableList<float> mSubMobHealthScalesD
		{
			get { return _mSubMobHealthScalesD; }
			set { _mSubMobHealthScalesD =  value; }
		}

		[Description("mSubMobSpawnDelayTypeA")]
		[PropertySortOrder(9)]
		[DisplayName("mSubMobSpawnDelayTypeA")]
		public float mSubMobSpawnDelayTypeA
		{
			get { return _mSubMobSpawnDelayTypeA; }
			set { _mSubMobSpawnDelayTypeA =  value; }
		}

		[Description("mSubMobSpawnDelayTypeB")]
		[PropertySortOrder(16)]
		[DisplayName("mSubMobSpawnDelayTypeB")]
		public float mSubMobSpawnDelayTypeB
		{
			get { return _mSubMobSpawnDelayTypeB; }
			set { _mSubMobSpawnDelayTypeB =  value; }
		}

		[Description("mSubMobSpawnDelayTypeC")]
		[PropertySortOrder(23)]
		[DisplayName("mSubMobSpawnDelayTypeC")]
		public float mSubMobSpawnDelayTypeC
		{
			get { return _mSubMobSpawnDelayTypeC; }
			set { _mSubMobSpawnDelayTypeC =  value; }
		}

		[Description("mSubMobSpawnDelayTypeD")]
		[PropertySortOrder(30)]
		[DisplayName("mSubMobSpawnDelayTypeD")]
		public float mSubMobSpawnDelayTypeD
		{
			get { return _mSubMobSpawnDelayTypeD; }
			set { _mSubMobSpawnDelayTypeD =  value; }
		}

		[Description("mSubMobSpawnIntervalTypeA")]
		[PropertySortOrder(8)]
		[DisplayName("mSubMobSpawnIntervalTypeA")]
		public float mSubMobSpawnIntervalTypeA
		{
			get { return _mSubMobSpawnIntervalTypeA; }
			set { _mSubMobSpawnIntervalTypeA =  value; }
		}

		[Description("mSubMobSpawnIntervalTypeB")]
		[PropertySortOrder(15)]
		[DisplayName("mSubMobSpawnIntervalTypeB")]
		public float mSubMobSpawnIntervalTypeB
		{
			get { return _mSubMobSpawnIntervalTypeB; }
			set { _mSubMobSpawnIntervalTypeB =  value; }
		}

		[Description("mSubMobSpawnIntervalTypeC")]
		[PropertySortOrder(22)]
		[DisplayName("mSubMobSpawnIntervalTypeC")]
		public float mSubMobSpawnIntervalTypeC
		{
			get { return _mSubMobSpawnIntervalTypeC; }
			set { _mSubMobSpawnIntervalTypeC =  value; }
		}

		[Description("mSubMobSpawnIntervalTypeD")]
		[PropertySortOrder(29)]
		[DisplayName("mSubMobSpawnIntervalTypeD")]
		public float mSubMobSpawnIntervalTypeD
		{
			get { return _mSubMobSpawnIntervalTypeD; }
			set { _mSubMobSpawnIntervalTypeD =  value; }
		}

		[Description("mSubMobTypesA")]
		[PropertySortOrder(12)]
		[DisplayName("mSubMobTypesA")]
		public SerializableList<string> mSubMobTypesA
		{
			get { return _mSubMobTypesA; }
			set { _mSubMobTypesA =  value; }
		}

		[Description("mSubMobTypesB")]
		[PropertySortOrder(19)]
		[DisplayName("mSubMobTypesB")]
		public SerializableList<string> mSubMobTypesB
		{
			get { return _mSubMobTypesB; }
			set { _mSubMobTypesB =  value; }
		}

		[Description("mSubMobTypesC")]
		[PropertySortOrder(26)]
		[DisplayName("mSubMobTypesC")]
		public SerializableList<string> mSubMobTypesC
		{
			get { return _mSubMobTypesC; }
			set { _mSubMobTypesC =  value; }
		}

		[Description("mSubMobTypesD")]
		[PropertySortOrder(33)]
		[DisplayName("mSubMobTypesD")]
		public SerializableList<string> mSubMobTypesD
		{
			get { return _mSubMobTypesD; }
			set { _mSubMobTypesD =  value; }
		}

		/// <summary>
		/// Reads or writes this object as one framed block, depending on save. The block holds a
		/// header word, the class hash, every field in a fixed order, and then the base class data.
		/// The method returns false on an identity mismatch, on a failed field transfer, or when
		/// the stored size disagrees with the bytes actually read.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
				// Each call after this one runs only while ok is still true. The first failure
				// therefore stops all later field transfers, but execution still reaches the size
				// check at the end.
				bool ok = true;

				// Taken before the header is written, so the block size covers the header word and
				// the hash as well as the fields.
				long blockStart = stream.GetOffset();
				int classHashCode = FormationScriptData.StaticClassHashCode;
				// The version sits in the top 8 bits and the size in the low 24 bits. On save the
				// size starts at zero and is filled in at the end, once the real size is known.
				uint classVersionAndSize = FormationScriptData.StaticClassVersion << 24;
				// On save this writes the placeholder word. On load it replaces
				// classVersionAndSize with the stored word.
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref classVersionAndSize);
				// Example: a stored word of 0x000000C8 splits into version 0 and size 200. The
				// size field holds at most 16,777,215.
				uint classVersion = (classVersionAndSize >> 24);
				uint classSize = (classVersionAndSize & 0x00FFFFFF);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref classHashCode);
				// Only a load checks identity. A mismatch sets ok to false, so none of the fields
				// below are read into this object.
				if (!save)
				{
					if ((classVersion != FormationScriptData.StaticClassVersion) || (classHashCode != FormationScriptData.StaticClassHashCode))
					{
						ok = false;
					}
				}
				// Every list is made non-null before it is passed by ref, on both save and load.
				// Without this, a list set to null through a property would reach the serializer
				// as null.
				if (_mSubMobCountsA == null) { _mSubMobCountsA = new SerializableList<int>(); }
				if (_mSubMobCountsB == null) { _mSubMobCountsB = new SerializableList<int>(); }
				if (_mSubMobCountsC == null) { _mSubMobCountsC = new SerializableList<int>(); }
				if (_mSubMobCountsD == null) { _mSubMobCountsD = new SerializableList<int>(); }
				if (_mSubMobHealthScalesA == null) { _mSubMobHealthScalesA = new SerializableList<float>(); }
				if (_mSubMobHealthScalesB == null) { _mSubMobHealthScalesB = new SerializableList<float>(); }
				if (_mSubMobHealthScalesC == null) { _mSubMobHealthScalesC = new SerializableList<float>(); }
				if (_mSubMobHealthScalesD == null) { _mSubMobHealthScalesD = new SerializableList<float>(); }
				if (_mSubMobTypesA == null) { _mSubMobTypesA = new SerializableList<string>(); }
				if (_mSubMobTypesB == null) { _mSubMobTypesB = new SerializableList<string>(); }
				if (_mSubMobTypesC == null) { _mSubMobTypesC = new SerializableList<string>(); }
				if (_mSubMobTypesD == null) { _mSubMobTypesD = new SerializableList<string>(); }

				// This sequence is the binary layout, and save and load share it. It is
				// alphabetical by field name and does not follow the PropertySortOrder numbers.
				// Reordering, inserting or removing a line changes the format and misaligns blocks
				// that are already stored.
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mDelayBetweenFormations);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mFormationEntrySpawn);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mFormationExitSpawn);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mFormationQuantity);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mFormationSpawnInterval);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mFormationType);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mMobHealthScaleTypeA);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mMobHealthScaleTypeB);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mMobHealthScaleTypeC);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mMobHealthScaleTypeD);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSelectedMobTypeA);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSelectedMobTypeB);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSelectedMobTypeC);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSelectedMobTypeD);
				// The four count lists go in A, B, C, D order. The health-scale lists and the type
				// lists below follow the same group order.
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobCountsA);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobCountsB);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobCountsC);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobCountsD);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobHealthScalesA);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobHealthScalesB);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobHealthScalesC);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobHealthScalesD);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnDelayTypeA);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnDelayTypeB);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnDelayTypeC);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnDelayTypeD);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnIntervalTypeA);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnIntervalTypeB);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnIntervalTypeC);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnIntervalTypeD);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobTypesA);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobTypesB);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobTypesC);
				if (ok) ok = HPSerializable.Serialize(context, stream, save, ref _mSubMobTypesD);
				// The base class data goes last and inside this block, so blockSize and the stored
				// size both include it.
				if (ok) ok = base.Serialize(context, stream, save);

				// Example: if the block starts at offset 100 and ends at 180, blockSize is 80.
				long blockEnd = stream.GetOffset();
				long blockSize = blockEnd - blockStart;
				if (save)
				{
					// Rebuilds the header word with the real size. With version 0 and a blockSize
					// of 80, the word becomes 80.
					classVersionAndSize = ((ClassVersion << 24) | (uint)(blockSize));
					// The header was written first, so the method seeks back to overwrite the
					// placeholder. It then returns to blockEnd so the next writer continues after
					// this block.
					stream.SeekAbsolute(blockStart);
					// The result of this rewrite is not folded into ok.
					HPSerializable.Serialize(context, stream, save, ref classVersionAndSize);
					stream.SeekAbsolute(blockEnd);
				}

				// If the identity check failed, reading stopped early and blockSize is smaller
				// than classSize. Example: with classSize 80 but only 12 bytes consumed, the seek
				// moves to blockStart + 80, which lets the caller carry on past this block.
				if (!save && ((long)classSize != blockSize))
				{
					// Code Red!  We have a size mismatch!
					// We adjust the stream so that it is at the right offset.  We also
					// set ok to false to skip the reading of this member.  This helps us
					// if we've added or subtracted newer variables from a class, but we
					// still want the rest of the stuff to read okay.  This adjusting
					// works because likely the class will override Serialize and
					// put their new data at the end of their serialization.
					stream.SeekAbsolute(blockStart + classSize);
					// Even after the stream is realigned, the method still reports failure.
					ok = false;
				}
				// On save, false means a field or the base data failed to write. On load, it can
				// also mean an identity or size mismatch.
				return ok;
		}

		/// <summary>
		/// Transfers one field, chosen by its public property name rather than its underscore field
		/// name. No header, hash or size is written, so it cannot be read back through Serialize.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			// The case labels must match the property names exactly. A misspelled name falls to
			// the default branch.
			switch (memberName)
			{
				case "mDelayBetweenFormations":
					return HPSerializable.Serialize(context, stream, save, ref _mDelayBetweenFormations);
				case "mFormationEntrySpawn":
					return HPSerializable.Serialize(context, stream, save, ref _mFormationEntrySpawn);
				case "mFormationExitSpawn":
					return HPSerializable.Serialize(context, stream, save, ref _mFormationExitSpawn);
				case "mFormationQuantity":
					return HPSerializable.Serialize(context, stream, save, ref _mFormationQuantity);
				case "mFormationSpawnInterval":
					return HPSerializable.Serialize(context, stream, save, ref _mFormationSpawnInterval);
				case "mFormationType":
					return HPSerializable.Serialize(context, stream, save, ref _mFormationType);
				case "mMobHealthScaleTypeA":
					return HPSerializable.Serialize(context, stream, save, ref _mMobHealthScaleTypeA);
				case "mMobHealthScaleTypeB":
					return HPSerializable.Serialize(context, stream, save, ref _mMobHealthScaleTypeB);
				case "mMobHealthScaleTypeC":
					return HPSerializable.Serialize(context, stream, save, ref _mMobHealthScaleTypeC);
				case "mMobHealthScaleTypeD":
					return HPSerializable.Serialize(context, stream, save, ref _mMobHealthScaleTypeD);
				case "mSelectedMobTypeA":
					return HPSerializable.Serialize(context, stream, save, ref _mSelectedMobTypeA);
				case "mSelectedMobTypeB":
					return HPSerializable.Serialize(context, stream, save, ref _mSelectedMobTypeB);
				case "mSelectedMobTypeC":
					return HPSerializable.Serialize(context, stream, save, ref _mSelectedMobTypeC);
				case "mSelectedMobTypeD":
					return HPSerializable.Serialize(context, stream, save, ref _mSelectedMobTypeD);
				case "mSubMobCountsA":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobCountsA);
				case "mSubMobCountsB":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobCountsB);
				case "mSubMobCountsC":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobCountsC);
				case "mSubMobCountsD":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobCountsD);
				case "mSubMobHealthScalesA":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobHealthScalesA);
				case "mSubMobHealthScalesB":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobHealthScalesB);
				case "mSubMobHealthScalesC":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobHealthScalesC);
				case "mSubMobHealthScalesD":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobHealthScalesD);
				case "mSubMobSpawnDelayTypeA":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnDelayTypeA);
				case "mSubMobSpawnDelayTypeB":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnDelayTypeB);
				case "mSubMobSpawnDelayTypeC":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnDelayTypeC);
				case "mSubMobSpawnDelayTypeD":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnDelayTypeD);
				case "mSubMobSpawnIntervalTypeA":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnIntervalTypeA);
				case "mSubMobSpawnIntervalTypeB":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnIntervalTypeB);
				case "mSubMobSpawnIntervalTypeC":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnIntervalTypeC);
				case "mSubMobSpawnIntervalTypeD":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobSpawnIntervalTypeD);
				case "mSubMobTypesA":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobTypesA);
				case "mSubMobTypesB":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobTypesB);
				case "mSubMobTypesC":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobTypesC);
				case "mSubMobTypesD":
					return HPSerializable.Serialize(context, stream, save, ref _mSubMobTypesD);
				// Names this class does not own are handed to the base class. Whether that
				// succeeds depends on the base.
				default:
					return base.SerializeMember(context, memberName, stream, save);
			}
		}

		/// <summary>
		/// Loads one XML element into the matching field, choosing it by the element's name. This
		/// pairs with SerializeToXml, which writes these same element names.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				// SerializeToXml nests the base class data under an element named "base". Each
				// child of that element is passed to the base handler on its own.
				case "base":
					bool ok = true;
					// The non-short-circuit &= still evaluates every child after a failure. The
					// result is true only if all children succeed, and an empty "base" element
					// returns true.
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						ok &= base.SerializeMemberFromXml(context, node.ChildNodes[i]);
					}
					return ok;
				case "mDelayBetweenFormations":
					// Single.Parse and Int32.Parse throw on malformed or empty text rather than
					// returning false. Like the ToString calls in SerializeToXml, they use the
					// current culture's number format.
					mDelayBetweenFormations = Single.Parse(node.InnerXml);
					return true;
				case "mFormationEntrySpawn":
					// Strings take InnerText, so an empty element gives an empty string. Numbers
					// take InnerXml instead.
					mFormationEntrySpawn = (node.InnerText);
					return true;
				case "mFormationExitSpawn":
					mFormationExitSpawn = (node.InnerText);
					return true;
				case "mFormationQuantity":
					mFormationQuantity = Int32.Parse(node.InnerXml);
					return true;
				case "mFormationSpawnInterval":
					mFormationSpawnInterval = Single.Parse(node.InnerXml);
					return true;
				case "mFormationType":
					mFormationType = (node.InnerText);
					return true;
				case "mMobHealthScaleTypeA":
					mMobHealthScaleTypeA = Single.Parse(node.InnerXml);
					return true;
				case "mMobHealthScaleTypeB":
					mMobHealthScaleTypeB = Single.Parse(node.InnerXml);
					return true;
				case "mMobHealthScaleTypeC":
					mMobHealthScaleTypeC = Single.Parse(node.InnerXml);
					return true;
				case "mMobHealthScaleTypeD":
					mMobHealthScaleTypeD = Single.Parse(node.InnerXml);
					return true;
				case "mSelectedMobTypeA":
					mSelectedMobTypeA = (node.InnerText);
					return true;
				case "mSelectedMobTypeB":
					mSelectedMobTypeB = (node.InnerText);
					return true;
				case "mSelectedMobTypeC":
					mSelectedMobTypeC = (node.InnerText);
					return true;
				case "mSelectedMobTypeD":
					mSelectedMobTypeD = (node.InnerText);
					return true;
				case "mSubMobCountsA":
					// The list is replaced, not appended to, so any earlier contents are
					// discarded. When this element is absent, which SerializeToXml produces for an
					// empty list, the field keeps whatever it already held.
					mSubMobCountsA = new SerializableList<int>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						// Only each child's text is used and the child's element name is ignored.
						// A child with empty or non-numeric text makes the parse throw.
						mSubMobCountsA.Add(Int32.Parse(node.ChildNodes[i].InnerXml));
					}
					return true;
				case "mSubMobCountsB":
					mSubMobCountsB = new SerializableList<int>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobCountsB.Add(Int32.Parse(node.ChildNodes[i].InnerXml));
					}
					return true;
				case "mSubMobCountsC":
					mSubMobCountsC = new SerializableList<int>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobCountsC.Add(Int32.Parse(node.ChildNodes[i].InnerXml));
					}
					return true;
				case "mSubMobCountsD":
					mSubMobCountsD = new SerializableList<int>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobCountsD.Add(Int32.Parse(node.ChildNodes[i].InnerXml));
					}
					return true;
				case "mSubMobHealthScalesA":
					mSubMobHealthScalesA = new SerializableList<float>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobHealthScalesA.Add(Single.Parse(node.ChildNodes[i].InnerXml));
					}
					return true;
				case "mSubMobHealthScalesB":
					mSubMobHealthScalesB = new SerializableList<float>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobHealthScalesB.Add(Single.Parse(node.ChildNodes[i].InnerXml));
					}
					return true;
				case "mSubMobHealthScalesC":
					mSubMobHealthScalesC = new SerializableList<float>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobHealthScalesC.Add(Single.Parse(node.ChildNodes[i].InnerXml));
					}
					return true;
				case "mSubMobHealthScalesD":
					mSubMobHealthScalesD = new SerializableList<float>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobHealthScalesD.Add(Single.Parse(node.ChildNodes[i].InnerXml));
					}
					return true;
				case "mSubMobSpawnDelayTypeA":
					mSubMobSpawnDelayTypeA = Single.Parse(node.InnerXml);
					return true;
				case "mSubMobSpawnDelayTypeB":
					mSubMobSpawnDelayTypeB = Single.Parse(node.InnerXml);
					return true;
				case "mSubMobSpawnDelayTypeC":
					mSubMobSpawnDelayTypeC = Single.Parse(node.InnerXml);
					return true;
				case "mSubMobSpawnDelayTypeD":
					mSubMobSpawnDelayTypeD = Single.Parse(node.InnerXml);
					return true;
				case "mSubMobSpawnIntervalTypeA":
					mSubMobSpawnIntervalTypeA = Single.Parse(node.InnerXml);
					return true;
				case "mSubMobSpawnIntervalTypeB":
					mSubMobSpawnIntervalTypeB = Single.Parse(node.InnerXml);
					return true;
				case "mSubMobSpawnIntervalTypeC":
					mSubMobSpawnIntervalTypeC = Single.Parse(node.InnerXml);
					return true;
				case "mSubMobSpawnIntervalTypeD":
					mSubMobSpawnIntervalTypeD = Single.Parse(node.InnerXml);
					return true;
				case "mSubMobTypesA":
					mSubMobTypesA = new SerializableList<string>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						// A child with no text adds an empty string to the list.
						mSubMobTypesA.Add((node.ChildNodes[i].InnerText));
					}
					return true;
				case "mSubMobTypesB":
					mSubMobTypesB = new SerializableList<string>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobTypesB.Add((node.ChildNodes[i].InnerText));
					}
					return true;
				case "mSubMobTypesC":
					mSubMobTypesC = new SerializableList<string>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobTypesC.Add((node.ChildNodes[i].InnerText));
					}
					return true;
				case "mSubMobTypesD":
					mSubMobTypesD = new SerializableList<string>();
					for(int i=0;i<node.ChildNodes.Count;i++)
					{
						mSubMobTypesD.Add((node.ChildNodes[i].InnerText));
					}
					return true;

			}

			// Element names not matched above, including ones this class no longer has, are passed
			// to the base class.
			return base.SerializeMemberFromXml(context, node);
		}
		/// <summary>
		/// Writes this object as an element named nodeName. The element holds the base data under
		/// "base", followed by one child per field in the same order that Serialize uses.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool OK = true;

			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is added only when RefCount is above 1. A singly referenced
			// object carries no Xref.
			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }

			// OK starts as true, so the base call always runs. Its result is the only thing that
			// can make this method return false.
			OK = OK && base.SerializeToXml(context, "base");
			// Numbers are written with ToString under the current culture. SerializeMemberFromXml
			// parses them back with that same culture.
			context.XmlWriter.WriteElementString("mDelayBetweenFormations", mDelayBetweenFormations.ToString());
			// A null string becomes an empty element, so the element is always present.
			context.XmlWriter.WriteElementString("mFormationEntrySpawn", (mFormationEntrySpawn == null ? "" : mFormationEntrySpawn));
			context.XmlWriter.WriteElementString("mFormationExitSpawn", (mFormationExitSpawn == null ? "" : mFormationExitSpawn));
			context.XmlWriter.WriteElementString("mFormationQuantity", mFormationQuantity.ToString());
			context.XmlWriter.WriteElementString("mFormationSpawnInterval", mFormationSpawnInterval.ToString());
			context.XmlWriter.WriteElementString("mFormationType", (mFormationType == null ? "" : mFormationType));
			context.XmlWriter.WriteElementString("mMobHealthScaleTypeA", mMobHealthScaleTypeA.ToString());
			context.XmlWriter.WriteElementString("mMobHealthScaleTypeB", mMobHealthScaleTypeB.ToString());
			context.XmlWriter.WriteElementString("mMobHealthScaleTypeC", mMobHealthScaleTypeC.ToString());
			context.XmlWriter.WriteElementString("mMobHealthScaleTypeD", mMobHealthScaleTypeD.ToString());
			context.XmlWriter.WriteElementString("mSelectedMobTypeA", (mSelectedMobTypeA == null ? "" : mSelectedMobTypeA));
			context.XmlWriter.WriteElementString("mSelectedMobTypeB", (mSelectedMobTypeB == null ? "" : mSelectedMobTypeB));
			context.XmlWriter.WriteElementString("mSelectedMobTypeC", (mSelectedMobTypeC == null ? "" : mSelectedMobTypeC));
			context.XmlWriter.WriteElementString("mSelectedMobTypeD", (mSelectedMobTypeD == null ? "" : mSelectedMobTypeD));
			// A null or empty list writes no element at all. On reload the field keeps its
			// existing value, which for a new object is an empty list.
			if (mSubMobCountsA != null && mSubMobCountsA.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobCountsA");
				foreach(int el in mSubMobCountsA)
				{
					// Each item becomes an "int" element. The reader ignores that name and parses
					// only the text.
					context.XmlWriter.WriteElementString("int", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobCountsB != null && mSubMobCountsB.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobCountsB");
				foreach(int el in mSubMobCountsB)
				{
					context.XmlWriter.WriteElementString("int", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobCountsC != null && mSubMobCountsC.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobCountsC");
				foreach(int el in mSubMobCountsC)
				{
					context.XmlWriter.WriteElementString("int", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobCountsD != null && mSubMobCountsD.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobCountsD");
				foreach(int el in mSubMobCountsD)
				{
					context.XmlWriter.WriteElementString("int", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobHealthScalesA != null && mSubMobHealthScalesA.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobHealthScalesA");
				foreach(float el in mSubMobHealthScalesA)
				{
					context.XmlWriter.WriteElementString("float", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobHealthScalesB != null && mSubMobHealthScalesB.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobHealthScalesB");
				foreach(float el in mSubMobHealthScalesB)
				{
					context.XmlWriter.WriteElementString("float", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobHealthScalesC != null && mSubMobHealthScalesC.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobHealthScalesC");
				foreach(float el in mSubMobHealthScalesC)
				{
					context.XmlWriter.WriteElementString("float", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobHealthScalesD != null && mSubMobHealthScalesD.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobHealthScalesD");
				foreach(float el in mSubMobHealthScalesD)
				{
					context.XmlWriter.WriteElementString("float", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			// The spawn delays and intervals are always written, zero included, unlike the lists
			// around them.
			context.XmlWriter.WriteElementString("mSubMobSpawnDelayTypeA", mSubMobSpawnDelayTypeA.ToString());
			context.XmlWriter.WriteElementString("mSubMobSpawnDelayTypeB", mSubMobSpawnDelayTypeB.ToString());
			context.XmlWriter.WriteElementString("mSubMobSpawnDelayTypeC", mSubMobSpawnDelayTypeC.ToString());
			context.XmlWriter.WriteElementString("mSubMobSpawnDelayTypeD", mSubMobSpawnDelayTypeD.ToString());
			context.XmlWriter.WriteElementString("mSubMobSpawnIntervalTypeA", mSubMobSpawnIntervalTypeA.ToString());
			context.XmlWriter.WriteElementString("mSubMobSpawnIntervalTypeB", mSubMobSpawnIntervalTypeB.ToString());
			context.XmlWriter.WriteElementString("mSubMobSpawnIntervalTypeC", mSubMobSpawnIntervalTypeC.ToString());
			context.XmlWriter.WriteElementString("mSubMobSpawnIntervalTypeD", mSubMobSpawnIntervalTypeD.ToString());
			if (mSubMobTypesA != null && mSubMobTypesA.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobTypesA");
				foreach(string el in mSubMobTypesA)
				{
					// Each string item becomes a "string" element. The reader takes its InnerText
					// back unchanged.
					context.XmlWriter.WriteElementString("string", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobTypesB != null && mSubMobTypesB.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobTypesB");
				foreach(string el in mSubMobTypesB)
				{
					context.XmlWriter.WriteElementString("string", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobTypesC != null && mSubMobTypesC.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobTypesC");
				foreach(string el in mSubMobTypesC)
				{
					context.XmlWriter.WriteElementString("string", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mSubMobTypesD != null && mSubMobTypesD.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobTypesD");
				foreach(string el in mSubMobTypesD)
				{
					context.XmlWriter.WriteElementString("string", el.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}

			// Closes the element opened with nodeName. Every WriteStartElement above has a
			// matching end, so the nesting stays balanced.
			context.XmlWriter.WriteEndElement();

			return OK;
		}
	}
}
