/*
 * Holds gameplay configuration (numbers, flags and strings for a two-player fighter mode, several
 * nested settings objects and two lists) and converts it to and from a binary stream and XML.
 * Serialize writes or reads a versioned, size-prefixed block, and the order of its field calls
 * fixes the binary layout. SerializeMember handles one named field, or passes a dotted path on to
 * a nested object. SerializeMemberFromXml and SerializeToXml map one XML element to each field.
 * The getters create missing nested objects, and Serialize also fills them in first. Base-class
 * data comes after this class's fields in binary and before them in XML.
 */
using System;
using System.ComponentModel;
using FreeImageAPI;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;

namespace DRARORO {
	/// <summary>
	/// The values from ClassHashCode and ClassVersion are written into every binary block and
	/// compared on load, so a block saved under another class version or class is rejected.
	/// </summary>
	public class GameSettings : HPSerializable {
		/// <summary>
		/// These defaults apply to new instances. Binary loading overwrites every field, while XML
		/// loading overwrites only fields whose elements appear.
		/// </summary>
		private float _mDGFighterMaxDuration = 240;
		private float _mDGFighterMobHealthMultiplier = 1.1F;
		private bool _mDGFighterRespawnExitedMobs = true;
		private float _mDGFighterRespawnExitedMobsHealthMultiplier = 1.1F;
		private bool _mDGFighterSpawnAtSpawnPoint = true;

		private string _mDGFighterTeleportArriveEffect = "";
		private string _mDGFighterTeleportDepartEffect = "";
		/// <summary>
		/// Both lists start as empty lists, so the properties return a usable list. A setter can
		/// still store null, which Serialize replaces and SerializeToXml skips.
		/// </summary>
		private DRARORO.SerializableList<System.String> _mEventsFileNames = new DRARORO.SerializableList<System.String>();
		private DRARORO.SerializableList<DRARORO.ReticleSettings> _mReticleSettingsArray = new DRARORO.SerializableList<DRARORO.ReticleSettings>();

		/// <summary>
		/// Browsable(false) hides these identity members from the property grid. The instance and
		/// static pairs must return the same values: Serialize writes and checks the header with
		/// the static ones but patches it on save with the instance ClassVersion.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode {
			// Compared on load against the hash read from the stream.
			get { return -1983435640; }
		}
		[Browsable(false)]
		public override uint ClassVersion {
			get { return 12; }
		}
		[Browsable(false)]
		public override string FileExtension {
			get { return "game"; }
		}
		[Browsable(false)]
		public override string DisplayName {
			get { return "Game Settings"; }
		}

		[Browsable(false)]
		public static int StaticClassHashCode {
			get { return -1983435640; }
		}
		[Browsable(false)]
		public static uint StaticClassVersion {
			get { return 12; }
		}
		[Browsable(false)]
		public static string StaticFileExtension {
			get { return "game"; }
		}
		[Browsable(false)]
		public static string StaticDisplayName {
			get { return "Game Settings"; }
		}
		/// <summary>
		/// Left null until first needed; both the getter below and Serialize create a default
		/// instance when it is null.
		/// </summary>
		private AuraDisplaySettings _mAuraDisplaySettings;
		/// <summary>
		/// The PropertySortOrder values across the public settings run 0 to 15 with no repeats.
		/// </summary>
		[PropertySortOrder(5)]
		[DisplayName("Aura Display Settings")]
		[Description("Settings for aura display in mob and tower info screens.")]
		public AuraDisplaySettings mAuraDisplaySettings {
			// A default object is created whenever the field is null, even after the setter was
			// given null, so this getter never returns null.
			get {
				if (_mAuraDisplaySettings == null) {
					_mAuraDisplaySettings = new AuraDisplaySettings();
				}
				return _mAuraDisplaySettings;
			}
			set { _mAuraDisplaySettings = value; }
		}
		[DisplayName("DGFighter Max Duration")]
		[PropertySortOrder(7)]
		[Description("Time in seconds that the multiplayer mode should last before mission summary appears.")]
		public float mDGFighterMaxDuration {
			get { return _mDGFighterMaxDuration; }
			set { _mDGFighterMaxDuration = value; }
		}
		[Description("Multiplier to increase mob health scale each time they die in dgfighter")]
		[PropertySortOrder(6)]
		[DisplayName("DGFighter Health Multiplier")]
		public float mDGFighterMobHealthMultiplier {
			get { return _mDGFighterMobHealthMultiplier; }
			set { _mDGFighterMobHealthMultiplier = value; }
		}
		/// <summary>
		/// This field has no initializer, so new instances start with a delay of 0.
		/// </summary>
		private float _mDGFighterOpponentSpawnDelay;
		[DisplayName("DGFighter Opponent Spawn Delay")]
		[Description("Time in seconds to delay the spawning of mobs on opponent's game area.")]
		[PropertySortOrder(10)]
		public float mDGFighterOpponentSpawnDelay {
			get { return _mDGFighterOpponentSpawnDelay; }
			set { _mDGFighterOpponentSpawnDelay = value; }
		}
		[PropertySortOrder(13)]
		[DisplayName("DGFighter respawn exited mobs")]
		[Description("true => exited mobs respawn on opponent play area.")]
		public bool mDGFighterRespawnExitedMobs {
			get { return _mDGFighterRespawnExitedMobs; }
			set { _mDGFighterRespawnExitedMobs = value; }
		}
		[Description("Value to multiply health by when respawning after exiting level.")]
		[DisplayName("DGFighter Opponent Exited Mob Spawn Health Multiplier")]
		[PropertySortOrder(14)]
		public float mDGFighterRespawnExitedMobsHealthMultiplier {
			get { return _mDGFighterRespawnExitedMobsHealthMultiplier; }
			set { _mDGFighterRespawnExitedMobsHealthMultiplier = value; }
		}
		[DisplayName("DGFighter Spawn at Spawnpoint")]
		[Description("true => dead mobs respawn at spawnpoint; false=> respawn at death location.")]
		[PropertySortOrder(9)]
		public bool mDGFighterSpawnAtSpawnPoint {
			get { return _mDGFighterSpawnAtSpawnPoint; }
			set { _mDGFighterSpawnAtSpawnPoint = value; }
		}
		[PropertySortOrder(11)]
		[DisplayName("DGFighter Teleport Arrive Effect")]
		[Description("Play this effect to let your opponent know you are sending a mob their way.")]
		public string mDGFighterTeleportArriveEffect {
			get { return _mDGFighterTeleportArriveEffect; }
			set { _mDGFighterTeleportArriveEffect = value; }
		}
		[DisplayName("DGFighter Telport Depart Effect")]
		[PropertySortOrder(12)]
		[Description("Play this effect when a mob dies and you are sending it to your opponent.")]
		public string mDGFighterTeleportDepartEffect {
			get { return _mDGFighterTeleportDepartEffect; }
			set { _mDGFighterTeleportDepartEffect = value; }
		}
		[DisplayName("Gameplay Events Filenames")]
		[PropertySortOrder(15)]
		[SubAssetProperty(false)]
		[Description("Array of filenames containing events.")]
		[FileFilter("Events Asset ( *.events )|*.events")]
		public SerializableList<System.String> mEventsFileNames {
			get { return _mEventsFileNames; }
			set { _mEventsFileNames = value; }
		}
		private GameCameraSettings _mGameCameraSettings;
		[DisplayName("Gameplay Camera Settings")]
		[PropertySortOrder(1)]
		[Description("Settings for the gameplay camera.")]
		public GameCameraSettings mGameCameraSettings {
			get {
				if (_mGameCameraSettings == null) {
					_mGameCameraSettings = new GameCameraSettings();
				}
				return _mGameCameraSettings;
			}
			set { _mGameCameraSettings = value; }
		}
		private GameMusicSettings _mGameMusicSettings;
		[PropertySortOrder(3)]
		[Description("Settings for gameplay music.")]
		[DisplayName("Gameplay Music Settings")]
		public GameMusicSettings mGameMusicSettings {
			get {
				if (_mGameMusicSettings == null) {
					_mGameMusicSettings = new GameMusicSettings();
				}
				return _mGameMusicSettings;
			}
			set { _mGameMusicSettings = value; }
		}
		private GeneralGameSettings _mGeneralGameSettings;
		[PropertySortOrder(0)]
		[DisplayName("General Gameplay Settings")]
		[Description("Settings for general gameplay.")]
		public GeneralGameSettings mGeneralGameSettings {
			get {
				if (_mGeneralGameSettings == null) {
					_mGeneralGameSettings = new GeneralGameSettings();
				}
				return _mGeneralGameSettings;
			}
			set { _mGeneralGameSettings = value; }
		}
		private MobHealthBarDescription _mMobHealthBarDescription;
		[DisplayName("Mob health bar settings")]
		[PropertySortOrder(8)]
		[Description("Settings for the mob health bars.")]
		public MobHealthBarDescription mMobHealthBarDescription {
			get {
				if (_mMobHealthBarDescription == null) {
					_mMobHealthBarDescription = new MobHealthBarDescription();
				}
				return _mMobHealthBarDescription;
			}
			set { _mMobHealthBarDescription = value; }
		}
		[PropertySortOrder(2)]
		[DisplayName("Gameplay reticle settings")]
		[Description("Settings for the gameplay reticle(s).")]
		public SerializableList<ReticleSettings> mReticleSettingsArray {
			get { return _mReticleSettingsArray; }
			set { _mReticleSettingsArray = value; }
		}
		private TowerRingSettings _mTowerRingSettings;
		[DisplayName("Tower Ring Settings")]
		[Description("Settings for the tower range rings.")]
		[PropertySortOrder(4)]
		public TowerRingSettings mTowerRingSettings {
			get {
				if (_mTowerRingSettings == null) {
					_mTowerRingSettings = new TowerRingSettings();
				}
				return _mTowerRingSettings;
			}
			set { _mTowerRingSettings = value; }
		}

		/// <summary>
		/// Reads or writes the whole object, depending on save, as one block. The block holds a
		/// header uint with the class version in its top 8 bits and the block size in its low 24
		/// bits, then the class hash, then each field in a fixed order, then the base class. Once a
		/// step fails, the if (success) guards skip the later steps and false is returned.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save) {
			bool success = true;
			// The header's position is kept so that a save can patch the size into it and a bad
			// load can skip the whole block.
			long startOffset = stream.GetOffset();
			int classHashCode = DRARORO.GameSettings.StaticClassHashCode;
			// On save the size bits start at 0 as a placeholder. For example, version 12 gives 12
			// << 24 = 0x0C000000.
			uint interfaceHashCodeAndClassVersion = DRARORO.GameSettings.StaticClassVersion << 24;
			if (success) success = HPSerializable.Serialize(context, stream, save, ref interfaceHashCodeAndClassVersion);
			// On load these split the value just read. On save they only reflect the placeholder,
			// and loadedSize is used only when loading.
			uint loadedClassVersion = interfaceHashCodeAndClassVersion >> 24;
			uint loadedSize = interfaceHashCodeAndClassVersion & 0xFFFFFF;
			// The class hash follows the header. On load it overwrites classHashCode, so the check
			// below compares the stored hash with the expected one.
			if (success) success = HPSerializable.Serialize(context, stream, save, ref classHashCode);
			// A version or hash mismatch marks failure but does not return. Every field read is
			// then skipped, and the size check at the end moves the stream past the block.
			if (!save) {
				if (loadedClassVersion != DRARORO.GameSettings.StaticClassVersion || classHashCode != DRARORO.GameSettings.StaticClassHashCode) success = false;
			}
			// Null members are given default objects before any field is handled, so the per-field
			// calls below never receive a null reference, whether reading or writing.
			if (_mAuraDisplaySettings == null) {
				_mAuraDisplaySettings = new AuraDisplaySettings();
			}
			if (_mEventsFileNames == null) {
				_mEventsFileNames = new SerializableList<System.String>();
			}
			if (_mGameCameraSettings == null) {
				_mGameCameraSettings = new GameCameraSettings();
			}
			if (_mGameMusicSettings == null) {
				_mGameMusicSettings = new GameMusicSettings();
			}
			if (_mGeneralGameSettings == null) {
				_mGeneralGameSettings = new GeneralGameSettings();
			}
			if (_mMobHealthBarDescription == null) {
				_mMobHealthBarDescription = new MobHealthBarDescription();
			}
			if (_mReticleSettingsArray == null) {
				_mReticleSettingsArray = new SerializableList<ReticleSettings>();
			}
			if (_mTowerRingSettings == null) {
				_mTowerRingSettings = new TowerRingSettings();
			}
			// The order of these calls is the binary layout, and reading depends on it matching
			// the writing order exactly. Adding, removing or reordering a field changes the
			// format, which needs a new ClassVersion so that old blocks are rejected rather than
			// misread.
			if (success) success = Serialize(context, stream, save, ref _mAuraDisplaySettings);
			if (success) success = Serialize(context, stream, save, ref _mDGFighterMaxDuration);
			if (success) success = Serialize(context, stream, save, ref _mDGFighterMobHealthMultiplier);
			if (success) success = Serialize(context, stream, save, ref _mDGFighterOpponentSpawnDelay);
			if (success) success = Serialize(context, stream, save, ref _mDGFighterRespawnExitedMobs);
			if (success) success = Serialize(context, stream, save, ref _mDGFighterRespawnExitedMobsHealthMultiplier);
			if (success) success = Serialize(context, stream, save, ref _mDGFighterSpawnAtSpawnPoint);
			if (success) success = Serialize(context, stream, save, ref _mDGFighterTeleportArriveEffect);
			if (success) success = Serialize(context, stream, save, ref _mDGFighterTeleportDepartEffect);
			if (success) success = Serialize(context, stream, save, ref _mEventsFileNames);
			if (success) success = Serialize(context, stream, save, ref _mGameCameraSettings);
			if (success) success = Serialize(context, stream, save, ref _mGameMusicSettings);
			if (success) success = Serialize(context, stream, save, ref _mGeneralGameSettings);
			if (success) success = Serialize(context, stream, save, ref _mMobHealthBarDescription);
			// Only the reticle list goes through SerializePointer, with false as its last
			// argument. SerializeMember uses the same call for this field, and the two must stay
			// alike.
			if (success) success = SerializePointer(context, stream, save, ref _mReticleSettingsArray, false);
			if (success) success = Serialize(context, stream, save, ref _mTowerRingSettings);
			// Base-class data comes after all of this class's fields, so it falls inside the
			// measured size.
			if (success) success = base.Serialize(context, stream, save);
			long endOffset = stream.GetOffset();
			// The size runs from the start of the header to the end of the base data, header
			// included.
			long size = endOffset - startOffset;
			if (save) {
				// The real size is written over the placeholder, and the stream then returns to
				// the end. For example, a 300-byte block under version 12 gives 0x0C000000 | 0x12C
				// = 0x0C00012C. The size must stay below 2^24 bytes, or its high bits would spill
				// into the version byte.
				interfaceHashCodeAndClassVersion = (ClassVersion << 24) | (uint)size;
				stream.SeekAbsolute(startOffset);
				HPSerializable.Serialize(context, stream, save, ref interfaceHashCodeAndClassVersion);
				stream.SeekAbsolute(endOffset);
			}
			// If the bytes read differ from the stored size, as after a failed version check
			// unless the sizes happen to match, the stream jumps to startOffset + loadedSize and
			// the load reports failure. This leaves the next data in the stream readable from the
			// right place.
			if (!save && loadedSize != size) {
				stream.SeekAbsolute(startOffset + loadedSize);
				success = false;
			}
			return success;
		}
		/// <summary>
		/// Serializes one field chosen by name, checking exact names first. A known prefix followed
		/// by a dot is passed to that nested object with the prefix removed. Any other name goes to
		/// the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save) {
			if (memberName == "mAuraDisplaySettings") {
				return Serialize(context, stream, save, ref _mAuraDisplaySettings);
			}
			if (memberName.StartsWith("mAuraDisplaySettings.")) {
				// 21 is the length of "mAuraDisplaySettings." including the dot, so
				// "mAuraDisplaySettings.x" passes on "x". Each Substring count below must equal
				// its own prefix length, and each call goes through the getter, which creates the
				// child if needed.
				return mAuraDisplaySettings.SerializeMember(context, memberName.Substring(21), stream, save);
			}
			if (memberName == "mDGFighterMaxDuration") {
				return Serialize(context, stream, save, ref _mDGFighterMaxDuration);
			}
			if (memberName == "mDGFighterMobHealthMultiplier") {
				return Serialize(context, stream, save, ref _mDGFighterMobHealthMultiplier);
			}
			if (memberName == "mDGFighterOpponentSpawnDelay") {
				return Serialize(context, stream, save, ref _mDGFighterOpponentSpawnDelay);
			}
			if (memberName == "mDGFighterRespawnExitedMobs") {
				return Serialize(context, stream, save, ref _mDGFighterRespawnExitedMobs);
			}
			if (memberName == "mDGFighterRespawnExitedMobsHealthMultiplier") {
				return Serialize(context, stream, save, ref _mDGFighterRespawnExitedMobsHealthMultiplier);
			}
			if (memberName == "mDGFighterSpawnAtSpawnPoint") {
				return Serialize(context, stream, save, ref _mDGFighterSpawnAtSpawnPoint);
			}
			if (memberName == "mDGFighterTeleportArriveEffect") {
				return Serialize(context, stream, save, ref _mDGFighterTeleportArriveEffect);
			}
			if (memberName == "mDGFighterTeleportDepartEffect") {
				return Serialize(context, stream, save, ref _mDGFighterTeleportDepartEffect);
			}
			// The two lists have no dotted form, so a path into one of their elements ends up at
			// the base-class handler.
			if (memberName == "mEventsFileNames") {
				return Serialize(context, stream, save, ref _mEventsFileNames);
			}
			if (memberName == "mGameCameraSettings") {
				return Serialize(context, stream, save, ref _mGameCameraSettings);
			}
			if (memberName.StartsWith("mGameCameraSettings.")) {
				return mGameCameraSettings.SerializeMember(context, memberName.Substring(20), stream, save);
			}
			if (memberName == "mGameMusicSettings") {
				return Serialize(context, stream, save, ref _mGameMusicSettings);
			}
			if (memberName.StartsWith("mGameMusicSettings.")) {
				return mGameMusicSettings.SerializeMember(context, memberName.Substring(19), stream, save);
			}
			if (memberName == "mGeneralGameSettings") {
				return Serialize(context, stream, save, ref _mGeneralGameSettings);
			}
			if (memberName.StartsWith("mGeneralGameSettings.")) {
				return mGeneralGameSettings.SerializeMember(context, memberName.Substring(21), stream, save);
			}
			if (memberName == "mMobHealthBarDescription") {
				return Serialize(context, stream, save, ref _mMobHealthBarDescription);
			}
			if (memberName.StartsWith("mMobHealthBarDescription.")) {
				return mMobHealthBarDescription.SerializeMember(context, memberName.Substring(25), stream, save);
			}
			if (memberName == "mReticleSettingsArray") {
				return SerializePointer(context, stream, save, ref _mReticleSettingsArray, false);
			}
			if (memberName == "mTowerRingSettings") {
				return Serialize(context, stream, save, ref _mTowerRingSettings);
			}
			if (memberName.StartsWith("mTowerRingSettings.")) {
				return mTowerRingSettings.SerializeMember(context, memberName.Substring(19), stream, save);
			}
			return base.SerializeMember(context, memberName, stream, save);
		}

		/// <summary>
		/// Applies one XML element to this object, chosen by the element's name, and returns true
		/// once handled; unknown names go to the base class. float.Parse and bool.Parse throw on
		/// malformed text rather than returning false.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node) {
			bool success = false;
			string name = node.Name;
			switch (name) {
			default:
				return base.SerializeMemberFromXml(context, node);
			// A "base" element holds the base class's own elements. Each is passed to the base
			// handler, and success stays true only if all of them succeed; with no children it is
			// true.
			case "base":
				success = true;
				foreach (XmlNode childNode in node.ChildNodes) {
					success &= base.SerializeMemberFromXml(context, childNode);
				}
				break;
			case "mAuraDisplaySettings":
				mAuraDisplaySettings = (AuraDisplaySettings)SerializeObjectFromXml(context, node, "AuraDisplaySettings");
				return true;
			case "mDGFighterMaxDuration":
				// Parsing uses the current culture, as does the ToString that writes these values,
				// so writer and reader must agree on the decimal separator, for example "1.1"
				// versus "1,1".
				mDGFighterMaxDuration = float.Parse(node.InnerXml);
				return true;
			case "mDGFighterMobHealthMultiplier":
				mDGFighterMobHealthMultiplier = float.Parse(node.InnerXml);
				return true;
			case "mDGFighterOpponentSpawnDelay":
				mDGFighterOpponentSpawnDelay = float.Parse(node.InnerXml);
				return true;
			case "mDGFighterRespawnExitedMobs":
				// bool.Parse accepts "True" or "False" in any letter case, which covers what
				// bool.ToString writes.
				mDGFighterRespawnExitedMobs = bool.Parse(node.InnerXml);
				return true;
			case "mDGFighterRespawnExitedMobsHealthMultiplier":
				mDGFighterRespawnExitedMobsHealthMultiplier = float.Parse(node.InnerXml);
				return true;
			case "mDGFighterSpawnAtSpawnPoint":
				mDGFighterSpawnAtSpawnPoint = bool.Parse(node.InnerXml);
				return true;
			case "mDGFighterTeleportArriveEffect":
				// InnerText is used for strings, so an empty element reads back as "" rather than
				// null.
				mDGFighterTeleportArriveEffect = node.InnerText;
				return true;
			case "mDGFighterTeleportDepartEffect":
				mDGFighterTeleportDepartEffect = node.InnerText;
				return true;
			case "mEventsFileNames":
				// The list is replaced rather than appended to. Each child's text becomes one
				// entry, whatever the child's tag.
				mEventsFileNames = new SerializableList<System.String>();
				foreach (XmlNode childNode in node.ChildNodes) {
					mEventsFileNames.Add(childNode.InnerText);
				}
				return true;
			case "mGameCameraSettings":
				mGameCameraSettings = (GameCameraSettings)SerializeObjectFromXml(context, node, "GameCameraSettings");
				return true;
			case "mGameMusicSettings":
				mGameMusicSettings = (GameMusicSettings)SerializeObjectFromXml(context, node, "GameMusicSettings");
				return true;
			case "mGeneralGameSettings":
				mGeneralGameSettings = (GeneralGameSettings)SerializeObjectFromXml(context, node, "GeneralGameSettings");
				return true;
			case "mMobHealthBarDescription":
				mMobHealthBarDescription = (MobHealthBarDescription)SerializeObjectFromXml(context, node, "MobHealthBarDescription");
				return true;
			case "mReticleSettingsArray":
				// Each child element becomes one reticle. Null is passed here in place of a type
				// name, unlike the single nested objects; SerializeToXml tags these children with
				// their runtime type names.
				mReticleSettingsArray = new SerializableList<ReticleSettings>();
				foreach (XmlNode childNode in node.ChildNodes) {
					mReticleSettingsArray.Add((ReticleSettings)SerializeObjectFromXml(context, childNode, null));
				}
				return true;
			case "mTowerRingSettings":
				mTowerRingSettings = (TowerRingSettings)SerializeObjectFromXml(context, node, "TowerRingSettings");
				return true;
			}
			return success;
		}

		/// <summary>
		/// Writes this object as one element named nodeName. It holds the base data under "base",
		/// then one element per field, using the same names that SerializeMemberFromXml reads.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName) {
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is written only for an object that is referenced more than once.
			if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			// Only this base call's result feeds the return value.
			success = success && base.SerializeToXml(context, "base");
			// The getter never yields null, so this check always passes and the element is always
			// written; the same holds for the other nested objects below.
			if (mAuraDisplaySettings != null) {
				SerializeObjectToXml(context, mAuraDisplaySettings, "mAuraDisplaySettings");
			}
			context.XmlWriter.WriteElementString("mDGFighterMaxDuration", mDGFighterMaxDuration.ToString());
			context.XmlWriter.WriteElementString("mDGFighterMobHealthMultiplier", mDGFighterMobHealthMultiplier.ToString());
			context.XmlWriter.WriteElementString("mDGFighterOpponentSpawnDelay", mDGFighterOpponentSpawnDelay.ToString());
			context.XmlWriter.WriteElementString("mDGFighterRespawnExitedMobs", mDGFighterRespawnExitedMobs.ToString());
			context.XmlWriter.WriteElementString("mDGFighterRespawnExitedMobsHealthMultiplier", mDGFighterRespawnExitedMobsHealthMultiplier.ToString());
			context.XmlWriter.WriteElementString("mDGFighterSpawnAtSpawnPoint", mDGFighterSpawnAtSpawnPoint.ToString());
			// A null string is written as an empty element, which reads back as "".
			context.XmlWriter.WriteElementString("mDGFighterTeleportArriveEffect", mDGFighterTeleportArriveEffect == null ? "": mDGFighterTeleportArriveEffect);
			context.XmlWriter.WriteElementString("mDGFighterTeleportDepartEffect", mDGFighterTeleportDepartEffect == null ? "": mDGFighterTeleportDepartEffect);
			// A null or empty list writes no element at all. On load the list then keeps what it
			// already held, which is an empty list for a new object.
			if (mEventsFileNames != null && mEventsFileNames.Count > 0) {
				context.XmlWriter.WriteStartElement("mEventsFileNames");
				foreach (System.String element in mEventsFileNames) {
					context.XmlWriter.WriteElementString("string", element.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mGameCameraSettings != null) {
				SerializeObjectToXml(context, mGameCameraSettings, "mGameCameraSettings");
			}
			if (mGameMusicSettings != null) {
				SerializeObjectToXml(context, mGameMusicSettings, "mGameMusicSettings");
			}
			if (mGeneralGameSettings != null) {
				SerializeObjectToXml(context, mGeneralGameSettings, "mGeneralGameSettings");
			}
			if (mMobHealthBarDescription != null) {
				SerializeObjectToXml(context, mMobHealthBarDescription, "mMobHealthBarDescription");
			}
			if (mReticleSettingsArray != null && mReticleSettingsArray.Count > 0) {
				context.XmlWriter.WriteStartElement("mReticleSettingsArray");
				foreach (DRARORO.ReticleSettings element in mReticleSettingsArray) {
					// Each reticle is tagged with its runtime type name, so a derived type keeps
					// its own tag inside the single wrapper element.
					SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mTowerRingSettings != null) {
				SerializeObjectToXml(context, mTowerRingSettings, "mTowerRingSettings");
			}
			context.XmlWriter.WriteEndElement();
			return success;
		}
	}
}
