/*
 * Holds twenty float tuning values for checkpoints, towers, mobs, path visuals and the suppression
 * flash, shows them as editor properties through attributes, and moves them in and out of a binary
 * stream and XML. The binary Serialize method writes a header word packing the class version into
 * the top 8 bits and the block size into the low 24. It follows that with the class hash code,
 * then every field in a fixed order, then the base class data. On save it seeks back to patch in
 * the real size. SerializeMember reads or writes one field chosen by its property name. The XML
 * pair map element names to the same properties, with base class data nested under a "base"
 * element.
 */
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;
using DRARORO;

namespace DRARORO
{
	/// <summary>
	/// All state lives in the private float fields at the end of the class; the public properties
	/// only forward to them, and every serialization path reaches the same twenty fields.
	/// </summary>
	public class GeneralGameSettings : HPSerializable
	{
		#region Constructors

		/// <summary>
		/// Defaults come from the field initializers, so a new instance already has usable values;
		/// four fields have no initializer and start at 0.
		/// </summary>
		public GeneralGameSettings()
		{
		}

		#endregion

		#region Public Members

		/// <summary>
		/// PropertySortOrder values run from 0 to 19 and set the editor order, which differs from
		/// the alphabetical order of the declarations. This property and mTowerResellMultiplier are
		/// the only ones with no SliderRange attribute.
		/// </summary>
		[Description("User must checkpoint back multiple times within this delay window in order to skip back multiple checkpoints."), DisplayName("Checkpoint Back Delay"), PropertySortOrder(0)]
		public float mCheckpointBackDelay
		{
			get { return _mCheckpointBackDelay; }
			set { _mCheckpointBackDelay = value; }
		}
		/// <summary>
		/// None of the setters clamp to the SliderRange values, so code, a binary load or an XML
		/// load can store values outside them.
		/// </summary>
		[Description("Lower numbers = favor closer"), DisplayName("Cone Tower Favor Close"), SliderRange(1, 100, -1), PropertySortOrder(14)]
		public float mConeTowerFavorClose
		{
			get { return _mConeTowerFavorClose; }
			set { _mConeTowerFavorClose = value; }
		}
		[Description("How fast it looks like the core moves when it's moving to target position."), DisplayName("Core Visual Movement Speed"), SliderRange(0, 1200, -1), PropertySortOrder(2)]
		public float mCoreVisualMovementSpeed
		{
			get { return _mCoreVisualMovementSpeed; }
			set { _mCoreVisualMovementSpeed = value; }
		}
		[Description("How much we skew the heat map curve"), DisplayName("Heat Map Power Scale"), SliderRange(0, 1, -1), PropertySortOrder(19)]
		public float mHeatMapPowerScale
		{
			get { return _mHeatMapPowerScale; }
			set { _mHeatMapPowerScale = value; }
		}
		[Description("Scale of the mob avoidance force"), DisplayName("Mob Avoidance Force"), SliderRange(0, 10, -1), PropertySortOrder(9)]
		public float mMobAvoidanceForceScale
		{
			get { return _mMobAvoidanceForceScale; }
			set { _mMobAvoidanceForceScale = value; }
		}
		/// <summary>
		/// The description gives this value in seconds; the default is 1.
		/// </summary>
		[Description("Lookahead time in seconds"), DisplayName("Mob Avoidance Lookahead"), SliderRange(0, 10, -1), PropertySortOrder(13)]
		public float mMobAvoidLookAhead
		{
			get { return _mMobAvoidLookAhead; }
			set { _mMobAvoidLookAhead = value; }
		}
		[Description("The speed lasers slow things to"), DisplayName("Mob Base Speed"), SliderRange(0, 200, -1), PropertySortOrder(8)]
		public float mMobBaseSpeed
		{
			get { return _mMobBaseSpeed; }
			set { _mMobBaseSpeed = value; }
		}
		[Description("Fastest angle/sec mobs can turn"), DisplayName("Mob Max Turn Rate"), SliderRange(0, 100, -1), PropertySortOrder(12)]
		public float mMobMaxTurnRate
		{
			get { return _mMobMaxTurnRate; }
			set { _mMobMaxTurnRate = value; }
		}
		[Description("Slowest angle/sec mobs can turn"), DisplayName("Mob Min Turn Rate"), SliderRange(0, 10, -1), PropertySortOrder(11)]
		public float mMobMinTurnRate
		{
			get { return _mMobMinTurnRate; }
			set { _mMobMinTurnRate = value; }
		}
		[Description("How fast mobs turn faster when they have further to go"), DisplayName("Mob Turn Smoothing"), SliderRange(0, 50, -1), PropertySortOrder(10)]
		public float mMobTurnSmoothing
		{
			get { return _mMobTurnSmoothing; }
			set { _mMobTurnSmoothing = value; }
		}
		[Description("How high the path visual is off the road"), DisplayName("Path Visual Height"), SliderRange(0, 60, -1), PropertySortOrder(7)]
		public float mPathVisualHeight
		{
			get { return _mPathVisualHeight; }
			set { _mPathVisualHeight = value; }
		}
		/// <summary>
		/// This is the only property whose SliderRange allows negative values (-100 to 100); its
		/// default is 4.
		/// </summary>
		[Description("How far apart the entrance/exit paths are on the map"), DisplayName("Path Visual Offset EnterExit"), SliderRange(-100, 100, -1), PropertySortOrder(5)]
		public float mPathVisualOffsetEnterExit
		{
			get { return _mPathVisualOffsetEnterExit; }
			set { _mPathVisualOffsetEnterExit = value; }
		}
		[Description("How far apart the various paths are on the map"), DisplayName("Path Visual Offset Gap"), SliderRange(0, 10, -1), PropertySortOrder(4)]
		public float mPathVisualOffsetGap
		{
			get { return _mPathVisualOffsetGap; }
			set { _mPathVisualOffsetGap = value; }
		}
		[Description("How fast the path scrolls."), DisplayName("Path Visual Scroll Speed"), SliderRange(0, 10, -1), PropertySortOrder(3)]
		public float mPathVisualScrollSpeed
		{
			get { return _mPathVisualScrollSpeed; }
			set { _mPathVisualScrollSpeed = value; }
		}
		[Description("How the path visual is scaled"), DisplayName("Path Visual Size"), SliderRange(0, 100, -1), PropertySortOrder(6)]
		public float mPathVisualSize
		{
			get { return _mPathVisualSize; }
			set { _mPathVisualSize = value; }
		}
		[Description("How bright we go on the suppress flash"), DisplayName("Suppress Flash Brightness"), SliderRange(0, 300, -1), PropertySortOrder(16)]
		public float mSuppressFlashBrightness
		{
			get { return _mSuppressFlashBrightness; }
			set { _mSuppressFlashBrightness = value; }
		}
		/// <summary>
		/// The description gives this attenuation per 1/60 of a second; the field has no
		/// initializer, so it defaults to 0.
		/// </summary>
		[Description("How much attenuation there is per 1/60th of a second to the flash fade"), DisplayName("Suppress Flash Fade"), SliderRange(0, 1, -1), PropertySortOrder(17)]
		public float mSuppressFlashFade
		{
			get { return _mSuppressFlashFade; }
			set { _mSuppressFlashFade = value; }
		}
		[Description("How many seconds to recovery fully from suppression"), DisplayName("Suppress Flash Recover Speed"), SliderRange(0, 5, -1), PropertySortOrder(18)]
		public float mSuppressFlashRecoverSpeed
		{
			get { return _mSuppressFlashRecoverSpeed; }
			set { _mSuppressFlashRecoverSpeed = value; }
		}
		[Description("Tower Collision Radius for LOS checks"), DisplayName("Tower Collision Radius"), SliderRange(0, 30, -1), PropertySortOrder(15)]
		public float mTowerCollisionRadius
		{
			get { return _mTowerCollisionRadius; }
			set { _mTowerCollisionRadius = value; }
		}
		/// <summary>
		/// The attributes give this sort order 1, so it appears second in the editor although it is
		/// declared last.
		/// </summary>
		[Description("Multiplier for tower resell value."), DisplayName("Tower Resell Multiplier"), PropertySortOrder(1)]
		public float mTowerResellMultiplier
		{
			get { return _mTowerResellMultiplier; }
			set { _mTowerResellMultiplier = value; }
		}

		#endregion

		#region Protected Members

		//
		// HPSerializable methods
		//

		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			// Each later step runs only while returnValue is still true, so the first failure
			// skips every remaining field and the base call.
			bool returnValue = true;
			// The start offset is kept so that the header can be rewritten after the real size is
			// known, and so that a failed load can skip the whole block.
			long startOffset = stream.GetOffset();

			int classHashCode = StaticClassHashCode;
			// On save this is a placeholder with the version in the top byte and a size of 0. On
			// load the call below overwrites it with the stored header.
			uint classVersionAndSize = StaticClassVersion << 24;

			if (returnValue)
				returnValue = Serialize(context, stream, save, ref classVersionAndSize);
			// Splits the header word. For example, 0x0200005A gives version 0x0200005A >> 24 = 2
			// and size 0x0200005A & 0xFFFFFF = 90.
			uint classVersion = classVersionAndSize >> 24;
			uint classSize = classVersionAndSize & 0xFFFFFF;
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref classHashCode);
			// Only a load checks identity. A version or hash that differs from the static values
			// fails the load before any field is read.
			if (save == false)
			{
				if (classVersion != StaticClassVersion || classHashCode != StaticClassHashCode)
				{
					returnValue = false;
				}
			}
			// The fields must keep this exact order, which matches the XML writer. Adding,
			// removing or reordering one changes the binary layout and needs a new
			// StaticClassVersion.
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mCheckpointBackDelay);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mConeTowerFavorClose);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mCoreVisualMovementSpeed);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mHeatMapPowerScale);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mMobAvoidanceForceScale);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mMobAvoidLookAhead);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mMobBaseSpeed);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mMobMaxTurnRate);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mMobMinTurnRate);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mMobTurnSmoothing);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mPathVisualHeight);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mPathVisualOffsetEnterExit);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mPathVisualOffsetGap);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mPathVisualScrollSpeed);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mPathVisualSize);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mSuppressFlashBrightness);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mSuppressFlashFade);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mSuppressFlashRecoverSpeed);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mTowerCollisionRadius);
			if (returnValue)
				returnValue = Serialize(context, stream, save, ref _mTowerResellMultiplier);
			// Base class data comes after this class's own fields, inside the same size-counted
			// block.
			if (returnValue)
				returnValue = base.Serialize(context, stream, save);
			// The actual size covers everything from the header to the end of the base data,
			// because startOffset was taken before the header.
			long endOffset = stream.GetOffset();
			long actualSize = endOffset - startOffset;
			if (save)
			{
				// Example: startOffset 100 and endOffset 190 give actualSize 90, so the header
				// becomes (2 << 24) | 90 = 33554522. The size must fit in 24 bits, which is at
				// most 16,777,215 bytes.
				classVersionAndSize = ClassVersion << 24 | (uint)(actualSize);
				// Writes the patched header over the placeholder, then returns to the end so the
				// stream is left just past this object.
				stream.SeekAbsolute(startOffset);
				Serialize(context, stream, save, ref classVersionAndSize);
				stream.SeekAbsolute(endOffset);
			}
			// On load, a mismatch between the stored size and the bytes actually read fails the
			// load. It also moves the stream to startOffset + classSize, past the stored block.
			// For example, a version mismatch at offset 100 with a stored size of 90 leaves the
			// stream at 190, so the caller can carry on after this object.
			if (save == false && classSize != actualSize)
			{
				stream.SeekAbsolute(startOffset + classSize);
				returnValue = false;
			}

			return returnValue;
		}
		/// <summary>
		/// Serializes a single field, chosen by its public property name without the underscore, in
		/// either direction. The match is exact and case-sensitive. The method returns that field's
		/// own Serialize result and writes no header, and names it does not know go to the base
		/// class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mCheckpointBackDelay")
				return Serialize(context, stream, save, ref _mCheckpointBackDelay);
			if (memberName == "mConeTowerFavorClose")
				return Serialize(context, stream, save, ref _mConeTowerFavorClose);
			if (memberName == "mCoreVisualMovementSpeed")
				return Serialize(context, stream, save, ref _mCoreVisualMovementSpeed);
			if (memberName == "mHeatMapPowerScale")
				return Serialize(context, stream, save, ref _mHeatMapPowerScale);
			if (memberName == "mMobAvoidanceForceScale")
				return Serialize(context, stream, save, ref _mMobAvoidanceForceScale);
			if (memberName == "mMobAvoidLookAhead")
				return Serialize(context, stream, save, ref _mMobAvoidLookAhead);
			if (memberName == "mMobBaseSpeed")
				return Serialize(context, stream, save, ref _mMobBaseSpeed);
			if (memberName == "mMobMaxTurnRate")
				return Serialize(context, stream, save, ref _mMobMaxTurnRate);
			if (memberName == "mMobMinTurnRate")
				return Serialize(context, stream, save, ref _mMobMinTurnRate);
			if (memberName == "mMobTurnSmoothing")
				return Serialize(context, stream, save, ref _mMobTurnSmoothing);
			if (memberName == "mPathVisualHeight")
				return Serialize(context, stream, save, ref _mPathVisualHeight);
			if (memberName == "mPathVisualOffsetEnterExit")
				return Serialize(context, stream, save, ref _mPathVisualOffsetEnterExit);
			if (memberName == "mPathVisualOffsetGap")
				return Serialize(context, stream, save, ref _mPathVisualOffsetGap);
			if (memberName == "mPathVisualScrollSpeed")
				return Serialize(context, stream, save, ref _mPathVisualScrollSpeed);
			if (memberName == "mPathVisualSize")
				return Serialize(context, stream, save, ref _mPathVisualSize);
			if (memberName == "mSuppressFlashBrightness")
				return Serialize(context, stream, save, ref _mSuppressFlashBrightness);
			if (memberName == "mSuppressFlashFade")
				return Serialize(context, stream, save, ref _mSuppressFlashFade);
			if (memberName == "mSuppressFlashRecoverSpeed")
				return Serialize(context, stream, save, ref _mSuppressFlashRecoverSpeed);
			if (memberName == "mTowerCollisionRadius")
				return Serialize(context, stream, save, ref _mTowerCollisionRadius);
			if (memberName == "mTowerResellMultiplier")
				return Serialize(context, stream, save, ref _mTowerResellMultiplier);
			return base.SerializeMember(context, memberName, stream, save);
		}

		/// <summary>
		/// Loads one XML child element into the matching property. Each known field case returns
		/// true at once, so the final return is reached only from the "base" case. Unknown element
		/// names go to the base class.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			bool success = true;
			switch (node.Name)
			{
				// The "base" element holds the base class members written by SerializeToXml. Each
				// child goes to the base implementation, and &= keeps processing the remaining
				// children after one fails while still reporting the failure.
				case "base":
					success = true;
					foreach (XmlNode baseNode in node.ChildNodes)
						success &= base.SerializeMemberFromXml(context, baseNode);
					break;
				case "mCheckpointBackDelay":
					// float.Parse uses the current culture and throws on text it cannot parse
					// instead of returning false. SerializeToXml writes values with the current
					// culture too, so reading and writing under the same culture gives matching
					// text.
					mCheckpointBackDelay = float.Parse(node.InnerXml); return true;
				case "mConeTowerFavorClose":
					mConeTowerFavorClose = float.Parse(node.InnerXml); return true;
				case "mCoreVisualMovementSpeed":
					mCoreVisualMovementSpeed = float.Parse(node.InnerXml); return true;
				case "mHeatMapPowerScale":
					mHeatMapPowerScale = float.Parse(node.InnerXml); return true;
				case "mMobAvoidanceForceScale":
					mMobAvoidanceForceScale = float.Parse(node.InnerXml); return true;
				case "mMobAvoidLookAhead":
					mMobAvoidLookAhead = float.Parse(node.InnerXml); return true;
				case "mMobBaseSpeed":
					mMobBaseSpeed = float.Parse(node.InnerXml); return true;
				case "mMobMaxTurnRate":
					mMobMaxTurnRate = float.Parse(node.InnerXml); return true;
				case "mMobMinTurnRate":
					mMobMinTurnRate = float.Parse(node.InnerXml); return true;
				case "mMobTurnSmoothing":
					mMobTurnSmoothing = float.Parse(node.InnerXml); return true;
				case "mPathVisualHeight":
					mPathVisualHeight = float.Parse(node.InnerXml); return true;
				case "mPathVisualOffsetEnterExit":
					mPathVisualOffsetEnterExit = float.Parse(node.InnerXml); return true;
				case "mPathVisualOffsetGap":
					mPathVisualOffsetGap = float.Parse(node.InnerXml); return true;
				case "mPathVisualScrollSpeed":
					mPathVisualScrollSpeed = float.Parse(node.InnerXml); return true;
				case "mPathVisualSize":
					mPathVisualSize = float.Parse(node.InnerXml); return true;
				case "mSuppressFlashBrightness":
					mSuppressFlashBrightness = float.Parse(node.InnerXml); return true;
				case "mSuppressFlashFade":
					mSuppressFlashFade = float.Parse(node.InnerXml); return true;
				case "mSuppressFlashRecoverSpeed":
					mSuppressFlashRecoverSpeed = float.Parse(node.InnerXml); return true;
				case "mTowerCollisionRadius":
					mTowerCollisionRadius = float.Parse(node.InnerXml); return true;
				case "mTowerResellMultiplier":
					mTowerResellMultiplier = float.Parse(node.InnerXml); return true;
				default:
					return base.SerializeMemberFromXml(context, node);
			}
			return success;
		}
		/// <summary>
		/// Writes this object as one element named nodeName. Inside it go a "base" child, then one
		/// child per field, in the same order as the binary format.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is added only when RefCount is above 1.
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			// success starts true, so the base call always runs. The field elements below are
			// written whether or not it succeeded.
			success = success && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mCheckpointBackDelay", mCheckpointBackDelay.ToString());
			context.XmlWriter.WriteElementString("mConeTowerFavorClose", mConeTowerFavorClose.ToString());
			context.XmlWriter.WriteElementString("mCoreVisualMovementSpeed", mCoreVisualMovementSpeed.ToString());
			context.XmlWriter.WriteElementString("mHeatMapPowerScale", mHeatMapPowerScale.ToString());
			context.XmlWriter.WriteElementString("mMobAvoidanceForceScale", mMobAvoidanceForceScale.ToString());
			context.XmlWriter.WriteElementString("mMobAvoidLookAhead", mMobAvoidLookAhead.ToString());
			context.XmlWriter.WriteElementString("mMobBaseSpeed", mMobBaseSpeed.ToString());
			context.XmlWriter.WriteElementString("mMobMaxTurnRate", mMobMaxTurnRate.ToString());
			context.XmlWriter.WriteElementString("mMobMinTurnRate", mMobMinTurnRate.ToString());
			context.XmlWriter.WriteElementString("mMobTurnSmoothing", mMobTurnSmoothing.ToString());
			context.XmlWriter.WriteElementString("mPathVisualHeight", mPathVisualHeight.ToString());
			context.XmlWriter.WriteElementString("mPathVisualOffsetEnterExit", mPathVisualOffsetEnterExit.ToString());
			context.XmlWriter.WriteElementString("mPathVisualOffsetGap", mPathVisualOffsetGap.ToString());
			context.XmlWriter.WriteElementString("mPathVisualScrollSpeed", mPathVisualScrollSpeed.ToString());
			context.XmlWriter.WriteElementString("mPathVisualSize", mPathVisualSize.ToString());
			context.XmlWriter.WriteElementString("mSuppressFlashBrightness", mSuppressFlashBrightness.ToString());
			context.XmlWriter.WriteElementString("mSuppressFlashFade", mSuppressFlashFade.ToString());
			context.XmlWriter.WriteElementString("mSuppressFlashRecoverSpeed", mSuppressFlashRecoverSpeed.ToString());
			context.XmlWriter.WriteElementString("mTowerCollisionRadius", mTowerCollisionRadius.ToString());
			context.XmlWriter.WriteElementString("mTowerResellMultiplier", mTowerResellMultiplier.ToString());

			// Closes the element opened above. Every path through this method writes both the
			// start and the end.
			context.XmlWriter.WriteEndElement();
			return success;
		}

		//
		// Each class must reimplement these
		//

		///<summary> Class hash code used for serialization [Browsable(false)]</summary>
		[Browsable(false)]
		public override int ClassHashCode { get { return StaticClassHashCode; } } //-65434191
		///<summary> Class version serialized by [Browsable(false)]</summary>
		[Browsable(false)]
		public override uint ClassVersion { get { return StaticClassVersion; } } //2
		/// <summary>
		/// Returns the static value, so code that has only an instance gets the same result as code
		/// using the type.
		/// </summary>
		[Browsable(false)]
		public override string FileExtension { get { return StaticFileExtension; } } //""
		[Browsable(false)]
		public override string DisplayName { get { return StaticDisplayName; } } //""

		/// <summary>
		/// Binary load compares the hash code stored in the stream against this value. Changing it
		/// makes all earlier saved data fail to load.
		/// </summary>
		[Browsable(false)]
		public static int StaticClassHashCode { get { return -65434191; } } //-65434191
		/// <summary>
		/// The version is shifted into the top byte of the header, so it must stay between 0 and
		/// 255. Raising it makes earlier binary data fail to load and then be skipped by its stored
		/// size.
		/// </summary>
		[Browsable(false)]
		public static uint StaticClassVersion { get { return 2; } } //2
		[Browsable(false)]
		public static string StaticFileExtension { get { return ""; } } //""
		[Browsable(false)]
		public static string StaticDisplayName { get { return ""; } } //""



		#endregion

		#region Private Members

		/// <summary>
		/// These initializers are the defaults a new instance starts with; SliderRange does not
		/// constrain them.
		/// </summary>
		private float _mCheckpointBackDelay = 2f;
		private float _mConeTowerFavorClose = 15f;
		private float _mCoreVisualMovementSpeed = 120f;
		private float _mHeatMapPowerScale = 1f;
		private float _mMobAvoidanceForceScale = 0.7f;
		private float _mMobAvoidLookAhead = 1f;
		private float _mMobBaseSpeed = 68f;
		/// <summary>
		/// This field, _mMobMinTurnRate, _mMobTurnSmoothing and _mSuppressFlashFade have no
		/// initializer, so all four start at 0f.
		/// </summary>
		private float _mMobMaxTurnRate;
		private float _mMobMinTurnRate;
		private float _mMobTurnSmoothing;
		private float _mPathVisualHeight = 5f;
		private float _mPathVisualOffsetEnterExit = 4f;
		private float _mPathVisualOffsetGap = 0.25f;
		private float _mPathVisualScrollSpeed = 0.2f;
		private float _mPathVisualSize = 30f;
		private float _mSuppressFlashBrightness = 10f;
		private float _mSuppressFlashFade;
		private float _mSuppressFlashRecoverSpeed = 0.25f;
		private float _mTowerCollisionRadius = 25f;
		private float _mTowerResellMultiplier = 0.75f;

		#endregion

		#region Private Class Methods
		#endregion
	}
}
