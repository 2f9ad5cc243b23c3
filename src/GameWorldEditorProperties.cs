/*
 * Holds the world-level settings of a game map (camera, lighting, fog, bloom, skybox, terrain
 * placement, water and map duplication) and moves them between memory, a binary stream and XML.
 * Serialize reads or writes a header word and a class hash, then every field in one fixed order,
 * then the base class, and on save goes back to patch the header with the number of bytes written.
 * SerializeMember reaches a single field, or one member inside a nested settings object, by a
 * dotted name. The XML pair writes one element per field after a "base" element and reads them
 * back by element name, handing unknown names to the base class. Properties create default nested
 * objects on first read, so code that goes through them gets a non-null settings object.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	/// <summary>
	/// Adds world settings on top of GameObjectEditorProperties, whose binary data is written after
	/// this class's own fields and which handles any member or XML name not matched here.
	/// </summary>
	public class GameWorldEditorProperties : GameObjectEditorProperties
	{

		/// <summary>
		/// Browsable(false) keeps these type-identity values out of the property grid. The instance
		/// and static hash return the same constant, and Serialize writes and checks the static
		/// one.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get { return -1317110331; }
		}

		/// <summary>
		/// The version is packed into the top 8 bits of the header word, so it must stay below 256.
		/// StaticClassVersion is used for the load check, and ClassVersion is used when the header
		/// is patched on save.
		/// </summary>
		[Browsable(false)]
		public override uint ClassVersion
		{
			get { return 0u; }
		}

		[Browsable(false)]
		public override string FileExtension
		{
			get { return ""; }
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get { return ""; }
		}

		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get { return -1317110331; }
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get { return 0u; }
		}

		[Browsable(false)]
		public static string StaticFileExtension
		{
			get { return ""; }
		}

		[Browsable(false)]
		public static string StaticDisplayName
		{
			get { return ""; }
		}


		#region Serialization

		/// <summary>
		/// The same method both saves and loads, with the direction chosen by save, so both
		/// directions walk an identical sequence of fields. Each step runs only while result is
		/// still true, so the first failure stops all later reads and writes. The header word
		/// carries the version in its top 8 bits and the object's byte size in its low 24 bits.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;

			// Recorded so the header can be rewritten once the size is known, and so a failed load
			// can skip to the end of the object.
			long start_offset = stream.GetOffset();

			int temp_class_hash = StaticClassHashCode;
			// On save the low 24 bits start as zero, a placeholder patched later. On load the ref
			// call replaces the whole word with the one from the stream.
			uint temp_class_version = StaticClassVersion << 24;
			if (result) result = HPSerializable.Serialize<uint>(context, stream, save, ref temp_class_version);

			// Example: a stored word of 0x00000150 gives version 0 and a nominal size of 0x150,
			// which is 336 bytes. These two values are only meaningful on load.
			uint file_class_version = temp_class_version >> 24;
			uint file_nominal_obj_size = temp_class_version & 0x00FFFFFF;

			if (result) result = HPSerializable.Serialize<int>(context, stream, save, ref temp_class_hash);
			if (!save)
			{
				// A version or hash mismatch sets result to false, so every later step is skipped
				// and no fields are read using this class's layout.
				if (file_class_version != StaticClassVersion || temp_class_hash != StaticClassHashCode)
				{
					result = false;
				}
			}

			// Initialise all stored classes, since these values will be stored using a SerializeMember
			// for stored classes.
			if (_mAmbientLightSettings == null) _mAmbientLightSettings = new HPAmbientLightSettings();
			if (_mAmbientOcclusionSettings == null) _mAmbientOcclusionSettings = new HPAmbientOcclusionSettings();
			if (_mBloomSettings == null) _mBloomSettings = new HPBloomSettings();
			if (_mCameraActionSettings == null) _mCameraActionSettings = new CameraActionSettings();
			if (_mDirectionalLightSettings == null) _mDirectionalLightSettings = new HPDirectionalLightSettings();
			if (_mFogSettings == null) _mFogSettings = new ZALRIDORBufferFogSettings();
			if (_mMapDuplicatePoint == null) _mMapDuplicatePoint = new HPVector2();
			// Vector defaults are zero vectors and the water colour is opaque 0.7 grey, matching
			// the property getters. An object therefore looks the same whether it was created here
			// or on its first property read.
			if (_mSkyboxOrientation == null) _mSkyboxOrientation = new HPVector3(0.0f, 0.0f, 0.0f);
			if (_mSkyboxRotationIncrements == null) _mSkyboxRotationIncrements = new HPVector3(0.0f, 0.0f, 0.0f);
			if (_mTerrainOffset == null) _mTerrainOffset = new HPVector3(0.0f, 0.0f, 0.0f);
			if (_mWaterSurfaceColor == null) _mWaterSurfaceColor = new HPColor(0.7f, 0.7f, 0.7f, 1.0f);

			// The field order here is the stored layout. Saving and loading rely on the same
			// sequence, so inserting, removing or reordering a line changes how existing data is
			// read.
			if (result) result = HPSerializable.Serialize<HPAmbientLightSettings>(context, stream, save, ref _mAmbientLightSettings);
			if (result) result = HPSerializable.Serialize<HPAmbientOcclusionSettings>(context, stream, save, ref _mAmbientOcclusionSettings);
			if (result) result = HPSerializable.Serialize(context, stream, save, ref _mBiomeDescriptionName);
			if (result) result = HPSerializable.Serialize<HPBloomSettings>(context, stream, save, ref _mBloomSettings);
			if (result) result = HPSerializable.Serialize<CameraActionSettings>(context, stream, save, ref _mCameraActionSettings);
			if (result) result = HPSerializable.Serialize<HPDirectionalLightSettings>(context, stream, save, ref _mDirectionalLightSettings);
			if (result) result = HPSerializable.Serialize<ZALRIDORBufferFogSettings>(context, stream, save, ref _mFogSettings);
			if (result) result = HPSerializable.Serialize(context, stream, save, ref _mLUTTexture);
			if (result) result = HPSerializable.Serialize<HPVector2>(context, stream, save, ref _mMapDuplicatePoint);
			if (result) result = HPSerializable.Serialize(context, stream, save, ref _mReflectionMapTexture);
			if (result) result = HPSerializable.Serialize<HPVector3>(context, stream, save, ref _mSkyboxOrientation);
			if (result) result = HPSerializable.Serialize<HPVector3>(context, stream, save, ref _mSkyboxRotationIncrements);
			if (result) result = HPSerializable.Serialize(context, stream, save, ref _mSkyboxTexture);
			if (result) result = HPSerializable.Serialize<HPVector3>(context, stream, save, ref _mTerrainOffset);
			if (result) result = HPSerializable.Serialize<float>(context, stream, save, ref _mTerrainRotation);
			if (result) result = HPSerializable.Serialize<bool>(context, stream, save, ref _mTransformsRequirePathUpdate);
			if (result) result = HPSerializable.Serialize<bool>(context, stream, save, ref _mUseCustomDuplicatePoint);
			if (result) result = HPSerializable.Serialize<bool>(context, stream, save, ref _mWaterEnabled);
			if (result) result = HPSerializable.Serialize<float>(context, stream, save, ref _mWaterHeight);
			if (result) result = HPSerializable.Serialize<HPColor>(context, stream, save, ref _mWaterSurfaceColor);

			// The base class is serialized after this class's fields, so its bytes fall inside
			// this object's measured size.
			if (result) result = base.Serialize(context, stream, save);

			// The measured size covers everything from the header through the base class data.
			long final_offset = stream.GetOffset();
			long total_object_size = final_offset - start_offset;
			if (save)
			{
				// Example: an object that took 336 bytes gives 0 << 24 | 336, which is 0x00000150.
				// The size must fit in 24 bits, below 16,777,216 bytes, or it spills into the
				// version bits.
				temp_class_version = ClassVersion << 24 | (uint)total_object_size;
				// Seeks back to overwrite the placeholder header, then returns to the end so the
				// next writer continues after this object.
				stream.SeekAbsolute(start_offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref temp_class_version);
				stream.SeekAbsolute(final_offset);
			}
			// If a load stops early, for example after a version mismatch, fewer bytes were
			// consumed than the header promised. The stream is then moved to start plus the
			// nominal size, which skips the rest of the object, and false is returned.
			if (!save && (long)file_nominal_obj_size != total_object_size)
			{
				stream.SeekAbsolute(start_offset + file_nominal_obj_size);
				result = false;
            }

			return result;
		}
		/// <summary>
		/// Dispatches on a member path. An exact name reads or writes that whole field. A name with
		/// a known nested prefix and a dot strips the prefix and forwards the rest to the nested
		/// object's own SerializeMember. The nested object is reached through its property, which
		/// creates a default one if it was null. String and scalar fields accept only exact names.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
            if (memberName == "mAmbientLightSettings")
            {
                return HPSerializable.Serialize<HPAmbientLightSettings>(context, stream, save, ref _mAmbientLightSettings);
            }
            // Each Substring length equals the prefix length including its dot. For example,
            // "mAmbientLightSettings." has 22 characters, so "mAmbientLightSettings.x" forwards
            // "x". The numbers must change if a prefix is renamed.
            if (memberName.StartsWith("mAmbientLightSettings."))
            {
                return this.mAmbientLightSettings.SerializeMember(context, memberName.Substring(22), stream, save);
            }
            if (memberName == "mAmbientOcclusionSettings")
            {
                return HPSerializable.Serialize<HPAmbientOcclusionSettings>(context, stream, save, ref _mAmbientOcclusionSettings);
            }
            if (memberName.StartsWith("mAmbientOcclusionSettings."))
            {
                return this.mAmbientOcclusionSettings.SerializeMember(context, memberName.Substring(26), stream, save);
            }
            if (memberName == "mBiomeDescriptionName")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mBiomeDescriptionName);
            }
            if (memberName == "mBloomSettings")
            {
                return HPSerializable.Serialize<HPBloomSettings>(context, stream, save, ref _mBloomSettings);
            }
            if (memberName.StartsWith("mBloomSettings."))
            {
                return this.mBloomSettings.SerializeMember(context, memberName.Substring(15), stream, save);
            }
            if (memberName == "mCameraActionSettings")
            {
                return HPSerializable.Serialize<CameraActionSettings>(context, stream, save, ref _mCameraActionSettings);
            }
            if (memberName.StartsWith("mCameraActionSettings."))
            {
                return this.mCameraActionSettings.SerializeMember(context, memberName.Substring(22), stream, save);
            }
            if (memberName == "mDirectionalLightSettings")
            {
                return HPSerializable.Serialize<HPDirectionalLightSettings>(context, stream, save, ref _mDirectionalLightSettings);
            }
            if (memberName.StartsWith("mDirectionalLightSettings."))
            {
                return this.mDirectionalLightSettings.SerializeMember(context, memberName.Substring(26), stream, save);
            }
            if (memberName == "mFogSettings")
            {
                return HPSerializable.Serialize<ZALRIDORBufferFogSettings>(context, stream, save, ref _mFogSettings);
            }
            if (memberName.StartsWith("mFogSettings."))
            {
                return this.mFogSettings.SerializeMember(context, memberName.Substring(13), stream, save);
            }
            if (memberName == "mLUTTexture")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mLUTTexture);
            }
            if (memberName == "mMapDuplicatePoint")
            {
                return HPSerializable.Serialize<HPVector2>(context, stream, save, ref _mMapDuplicatePoint);
            }
            if (memberName.StartsWith("mMapDuplicatePoint."))
            {
                return this.mMapDuplicatePoint.SerializeMember(context, memberName.Substring(19), stream, save);
            }
            if (memberName == "mReflectionMapTexture")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mReflectionMapTexture);
            }
            if (memberName == "mSkyboxOrientation")
            {
                return HPSerializable.Serialize<HPVector3>(context, stream, save, ref _mSkyboxOrientation);
            }
            if (memberName.StartsWith("mSkyboxOrientation."))
            {
                return this.mSkyboxOrientation.SerializeMember(context, memberName.Substring(19), stream, save);
            }
            if (memberName == "mSkyboxRotationIncrements")
            {
                return HPSerializable.Serialize<HPVector3>(context, stream, save, ref _mSkyboxRotationIncrements);
            }
            if (memberName.StartsWith("mSkyboxRotationIncrements."))
            {
                return this.mSkyboxRotationIncrements.SerializeMember(context, memberName.Substring(26), stream, save);
            }
            if (memberName == "mSkyboxTexture")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mSkyboxTexture);
            }
            if (memberName == "mTerrainOffset")
            {
                return HPSerializable.Serialize<HPVector3>(context, stream, save, ref _mTerrainOffset);
            }
            if (memberName.StartsWith("mTerrainOffset."))
            {
                return this.mTerrainOffset.SerializeMember(context, memberName.Substring(15), stream, save);
            }
            if (memberName == "mTerrainRotation")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mTerrainRotation);
            }
            if (memberName == "mTransformsRequirePathUpdate")
            {
                return HPSerializable.Serialize<bool>(context, stream, save, ref _mTransformsRequirePathUpdate);
            }
            if (memberName == "mUseCustomDuplicatePoint")
            {
                return HPSerializable.Serialize<bool>(context, stream, save, ref _mUseCustomDuplicatePoint);
            }
            if (memberName == "mWaterEnabled")
            {
                return HPSerializable.Serialize<bool>(context, stream, save, ref _mWaterEnabled);
            }
            if (memberName == "mWaterHeight")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mWaterHeight);
            }
            if (memberName == "mWaterSurfaceColor")
            {
                return HPSerializable.Serialize<HPColor>(context, stream, save, ref _mWaterSurfaceColor);
            }
            if (memberName.StartsWith("mWaterSurfaceColor."))
            {
                return this.mWaterSurfaceColor.SerializeMember(context, memberName.Substring(19), stream, save);
            }
			// Names matched by neither an exact nor a prefix test, including "base"-level members,
			// are resolved by the base class.
			return base.SerializeMember(context, memberName, stream, save);
        }
		/// <summary>
		/// Handles one child element of this object's XML node and returns whether it was consumed.
		/// Nested settings are rebuilt by SerializeObjectFromXml using the given type name and
		/// replace the current object rather than filling it in.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			// A variable to use for boolean responses
			bool result;

			// A string to match against
			string node_name = node.Name;
			switch (node_name)
			{
				// Every child of the "base" element goes to the base class. The results are ANDed,
				// so one failing child yields false, but all children are still processed.
				case "base":
					result = true;
					foreach (XmlNode subNode in node.ChildNodes) 
						result &= base.SerializeMemberFromXml(context, subNode);
					return result;
				case "mAmbientLightSettings":
					this.mAmbientLightSettings = (HPAmbientLightSettings)HPSerializable.SerializeObjectFromXml(context, node, "HPAmbientLightSettings");
					return true;
				case "mAmbientOcclusionSettings":
					this.mAmbientOcclusionSettings = (HPAmbientOcclusionSettings)HPSerializable.SerializeObjectFromXml(context, node, "HPAmbientOcclusionSettings");
					return true;
				case "mBiomeDescriptionName":
					// Strings come from InnerText, so the empty element written for a null string
					// reads back as an empty string.
					this.mBiomeDescriptionName = node.InnerText;
					return true;
				case "mBloomSettings":
					this.mBloomSettings = (HPBloomSettings)HPSerializable.SerializeObjectFromXml(context, node, "HPBloomSettings");
					return true;
				case "mCameraActionSettings":
					this.mCameraActionSettings = (CameraActionSettings)HPSerializable.SerializeObjectFromXml(context, node, "CameraActionSettings");
					return true;
				case "mDirectionalLightSettings":
					this.mDirectionalLightSettings = (HPDirectionalLightSettings)HPSerializable.SerializeObjectFromXml(context, node, "HPDirectionalLightSettings");
					return true;
				case "mFogSettings":
					this.mFogSettings = (ZALRIDORBufferFogSettings)HPSerializable.SerializeObjectFromXml(context, node, "ZALRIDORBufferFogSettings");
					return true;
				case "mLUTTexture":
					this.mLUTTexture = node.InnerText;
					return true;
				case "mMapDuplicatePoint":
					this.mMapDuplicatePoint = (HPVector2)HPSerializable.SerializeObjectFromXml(context, node, "HPVector2");
					return true;
				case "mReflectionMapTexture":
					this.mReflectionMapTexture = node.InnerText;
					return true;
				case "mSkyboxOrientation":
					this.mSkyboxOrientation = (HPVector3)HPSerializable.SerializeObjectFromXml(context, node, "HPVector3");
					return true;
				case "mSkyboxRotationIncrements":
					this.mSkyboxRotationIncrements = (HPVector3)HPSerializable.SerializeObjectFromXml(context, node, "HPVector3");
					return true;
				case "mSkyboxTexture":
					this.mSkyboxTexture = node.InnerText;
					return true;
				case "mTerrainOffset":
					this.mTerrainOffset = (HPVector3)HPSerializable.SerializeObjectFromXml(context, node, "HPVector3");
					return true;
				case "mTerrainRotation":
					// float.Parse uses the current culture, as does the ToString in
					// SerializeToXml, so files read back on a machine with the same number format.
					// Text that cannot be parsed throws FormatException instead of returning
					// false.
					this.mTerrainRotation = float.Parse(node.InnerXml);
					return true;
				case "mTransformsRequirePathUpdate":
					// bool.Parse accepts the "True" and "False" text that bool.ToString writes, in
					// any letter case. Other text throws FormatException.
					this.mTransformsRequirePathUpdate = bool.Parse(node.InnerXml);
					return true;
				case "mUseCustomDuplicatePoint":
					this.mUseCustomDuplicatePoint = bool.Parse(node.InnerXml);
					return true;
				case "mWaterEnabled":
					this.mWaterEnabled = bool.Parse(node.InnerXml);
					return true;
				case "mWaterHeight":
					this.mWaterHeight = float.Parse(node.InnerXml);
					return true;
				case "mWaterSurfaceColor":
					this.mWaterSurfaceColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
					return true;
			}
			// Element names not listed above go to the base class.
			return base.SerializeMemberFromXml(context, node);
		}

		/// <summary>
		/// Writes one element named nodeName holding a "base" child followed by one child per
		/// field. These are the element names SerializeMemberFromXml switches on.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool result = true;

			// Write start tag
			context.XmlWriter.WriteStartElement(nodeName);

			// Write reference if appropriate (e.g. we need to restore shared references)
			if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

			// Serialize base classes if appropriate
			result = result && base.SerializeToXml(context, "base");
			// Each nested object is read through its property, which creates a default object when
			// the field is null. A setting that was never touched is therefore still written, with
			// default values.
			if (this.mAmbientLightSettings != null) HPSerializable.SerializeObjectToXml(context, this.mAmbientLightSettings, "mAmbientLightSettings");
			if (this.mAmbientOcclusionSettings != null) HPSerializable.SerializeObjectToXml(context, this.mAmbientOcclusionSettings, "mAmbientOcclusionSettings");
			// A null string is written as an empty element.
			context.XmlWriter.WriteElementString("mBiomeDescriptionName", this.mBiomeDescriptionName == null ? "" : this.mBiomeDescriptionName);
			if (this.mBloomSettings != null) HPSerializable.SerializeObjectToXml(context, this.mBloomSettings, "mBloomSettings");
			if (this.mCameraActionSettings != null) HPSerializable.SerializeObjectToXml(context, this.mCameraActionSettings, "mCameraActionSettings");
			if (this.mDirectionalLightSettings != null) HPSerializable.SerializeObjectToXml(context, this.mDirectionalLightSettings, "mDirectionalLightSettings");
			if (this.mFogSettings != null) HPSerializable.SerializeObjectToXml(context, this.mFogSettings, "mFogSettings");
			context.XmlWriter.WriteElementString("mLUTTexture", this.mLUTTexture == null ? "" : this.mLUTTexture);
			if (this.mMapDuplicatePoint != null) HPSerializable.SerializeObjectToXml(context, this.mMapDuplicatePoint, "mMapDuplicatePoint");
			context.XmlWriter.WriteElementString("mReflectionMapTexture", this.mReflectionMapTexture == null ? "" : this.mReflectionMapTexture);
			if (this.mSkyboxOrientation != null) HPSerializable.SerializeObjectToXml(context, this.mSkyboxOrientation, "mSkyboxOrientation");
			if (this.mSkyboxRotationIncrements != null) HPSerializable.SerializeObjectToXml(context, this.mSkyboxRotationIncrements, "mSkyboxRotationIncrements");
			context.XmlWriter.WriteElementString("mSkyboxTexture", this.mSkyboxTexture == null ? "" : this.mSkyboxTexture);
			if (this.mTerrainOffset != null) HPSerializable.SerializeObjectToXml(context, this.mTerrainOffset, "mTerrainOffset");
			// Numbers and bools use ToString with the current culture. The parsing in
			// SerializeMemberFromXml expects the same format.
			context.XmlWriter.WriteElementString("mTerrainRotation", this.mTerrainRotation.ToString());
			context.XmlWriter.WriteElementString("mTransformsRequirePathUpdate", this.mTransformsRequirePathUpdate.ToString());
			context.XmlWriter.WriteElementString("mUseCustomDuplicatePoint", this.mUseCustomDuplicatePoint.ToString());
			context.XmlWriter.WriteElementString("mWaterEnabled", this.mWaterEnabled.ToString());
			context.XmlWriter.WriteElementString("mWaterHeight", this.mWaterHeight.ToString());
			if (this.mWaterSurfaceColor != null) HPSerializable.SerializeObjectToXml(context, this.mWaterSurfaceColor, "mWaterSurfaceColor");

			// Write end tag
			context.XmlWriter.WriteEndElement();
			// Only the base class result feeds into the return value. Failures in the element
			// writes after it are not reflected.
			return result;
		}
		#endregion

		#region Member Variables

		/// <summary>
		/// Nested settings fields stay null until the first property read or a Serialize call
		/// creates them.
		/// </summary>
		HPAmbientLightSettings _mAmbientLightSettings;
		HPAmbientOcclusionSettings _mAmbientOcclusionSettings;
		/// <summary>
		/// String fields start empty rather than null, although their setters accept null.
		/// </summary>
		string _mBiomeDescriptionName = "";
		HPBloomSettings _mBloomSettings;
		CameraActionSettings _mCameraActionSettings;
		HPDirectionalLightSettings _mDirectionalLightSettings;
		ZALRIDORBufferFogSettings _mFogSettings;
		string _mLUTTexture = "";
		HPVector2 _mMapDuplicatePoint;
		string _mReflectionMapTexture = "";
		HPVector3 _mSkyboxOrientation;
		HPVector3 _mSkyboxRotationIncrements;
		string _mSkyboxTexture = "";
		HPVector3 _mTerrainOffset;
		float _mTerrainRotation;
		/// <summary>
		/// Path updates on transforms are enabled by default, while the other bools default to
		/// false.
		/// </summary>
		bool _mTransformsRequirePathUpdate = true;
		bool _mUseCustomDuplicatePoint;
		bool _mWaterEnabled;
		float _mWaterHeight;
		HPColor _mWaterSurfaceColor;
		#endregion

		#region Properties

		/// <summary>
		/// PropertySortOrder sets each property's position in the editor. Camera settings have
		/// order 0 and appear first.
		/// </summary>
		[PropertySortOrder(1)]
		[DisplayName("Ambient Light Settings")]
		[Description("Ambient light settings for the game world.")]
		public HPAmbientLightSettings mAmbientLightSettings
		{
			// The getter creates a default object on first read. Assigning null makes the next
			// read create a fresh default instead of returning null.
			get {
				if (_mAmbientLightSettings == null)
				{
					_mAmbientLightSettings = new HPAmbientLightSettings();
				}
				return _mAmbientLightSettings;
			}
			set {
				_mAmbientLightSettings = value;
			}
		}

		[PropertySortOrder(18)]
		[DisplayName("Ambient Occlusion Settings")]
		[Description("Settings for ambient occlusion.")]
		public HPAmbientOcclusionSettings mAmbientOcclusionSettings
		{
			get {
				if (_mAmbientOcclusionSettings == null)
				{
					_mAmbientOcclusionSettings = new HPAmbientOcclusionSettings();
				}
				return _mAmbientOcclusionSettings;
			}
			set {
				_mAmbientOcclusionSettings = value;
			}
		}

		/// <summary>
		/// The drop-down attribute names an editor method that supplies choices, but the setter
		/// itself accepts any string, including one not in the list.
		/// </summary>
		[DropDownListFunctionWithFallback("DG2Editor.MainForm", "DG2Editor.MainForm", "GetBiomeChoices")]
		[Description("")]
		[DisplayName("Biome Description")]
		[PropertySortOrder(19)]
		public string mBiomeDescriptionName
		{
			get {
				return _mBiomeDescriptionName;
			}
			set {
				_mBiomeDescriptionName = value;
			}
		}

		[PropertySortOrder(17)]
		[DisplayName("Bloom Settings")]
		[Description("Settings for full screen bloom.")]
		public HPBloomSettings mBloomSettings
		{
			get {
				if (_mBloomSettings == null)
				{
					_mBloomSettings = new HPBloomSettings();
				}
				return _mBloomSettings;
			}
			set {
				_mBloomSettings = value;
			}
		}

		[DisplayName("Camera Settings")]
		[PropertySortOrder(0)]
		[Description("Camera settings and extents.")]
		public CameraActionSettings mCameraActionSettings
		{
			get {
				if (_mCameraActionSettings == null)
				{
					_mCameraActionSettings = new CameraActionSettings();
				}
				return _mCameraActionSettings;
			}
			set {
				_mCameraActionSettings = value;
			}
		}

		[DisplayName("Directional Light Settings")]
		[PropertySortOrder(2)]
		[Description("Directional light settings for the game world.")]
		public HPDirectionalLightSettings mDirectionalLightSettings
		{
			get {
				if (_mDirectionalLightSettings == null)
				{
					_mDirectionalLightSettings = new HPDirectionalLightSettings();
				}
				return _mDirectionalLightSettings;
			}
			set {
				_mDirectionalLightSettings = value;
			}
		}

		[PropertySortOrder(3)]
		[DisplayName("Fog Settings")]
		[Description("Settings for the fog.")]
		public ZALRIDORBufferFogSettings mFogSettings
		{
			get {
				if (_mFogSettings == null)
				{
					_mFogSettings = new ZALRIDORBufferFogSettings();
				}
				return _mFogSettings;
			}
			set {
				_mFogSettings = value;
			}
		}

		[PropertySortOrder(8)]
		[DropDownListFunction("DG2Editor.MainForm", "GetLUTTextures")]
		[DisplayName("LUT Texture")]
		[Description("LUT texture to use for the game world.")]
		public string mLUTTexture
		{
			get {
				return _mLUTTexture;
			}
			set {
				_mLUTTexture = value;
			}
		}

		[Description("Point of rotation used to rotate a copy of the map around for multiplayer modes.")]
		[DisplayName("Map Duplicate Rotation Point")]
		[PropertySortOrder(10)]
		public HPVector2 mMapDuplicatePoint
		{
			get {
				if (_mMapDuplicatePoint == null)
				{
					_mMapDuplicatePoint = new HPVector2();
				}
				return _mMapDuplicatePoint;
			}
			set {
				_mMapDuplicatePoint = value;
			}
		}

		[DropDownListFunction("DG2Editor.MainForm", "GetSkyboxTextures")]
		[DisplayName("Reflection Map Texture")]
		[Description("Reflection map to use for reflections in the game world.")]
		[PropertySortOrder(7)]
		public string mReflectionMapTexture
		{
			get {
				return _mReflectionMapTexture;
			}
			set {
				_mReflectionMapTexture = value;
			}
		}

		[DisplayName("Initial Skybox Orientation")]
		[PropertySortOrder(5)]
		[Description("Angles at which the skybox should appear to be oriented at.")]
		public HPVector3 mSkyboxOrientation
		{
			// Defaults to a zero vector, matching the default Serialize creates.
			get {
				if (_mSkyboxOrientation == null)
				{
					_mSkyboxOrientation = new HPVector3(0.0f, 0.0f, 0.0f);
				}
				return _mSkyboxOrientation;
			}
			set {
				_mSkyboxOrientation = value;
			}
		}

		[PropertySortOrder(6)]
		[DisplayName("Skybox Rotation Per Second")]
		[Description("Angle increments for the skybox to rotate, per second.")]
		public HPVector3 mSkyboxRotationIncrements
		{
			get {
				if (_mSkyboxRotationIncrements == null)
				{
					_mSkyboxRotationIncrements = new HPVector3(0.0f, 0.0f, 0.0f);
				}
				return _mSkyboxRotationIncrements;
			}
			set {
				_mSkyboxRotationIncrements = value;
			}
		}

		[DisplayName("Skybox Texture")]
		[DropDownListFunction("DG2Editor.MainForm", "GetSkyboxTextures")]
		[PropertySortOrder(4)]
		[Description("Skybox texture to use for the game world.")]
		public string mSkyboxTexture
		{
			get {
				return _mSkyboxTexture;
			}
			set {
				_mSkyboxTexture = value;
			}
		}

		[PropertySortOrder(16)]
		[DisplayName("Terrain Offset")]
		[Description("Used offset the position of the terrain apron.")]
		public HPVector3 mTerrainOffset
		{
			get {
				if (_mTerrainOffset == null)
				{
					_mTerrainOffset = new HPVector3(0.0f, 0.0f, 0.0f);
				}
				return _mTerrainOffset;
			}
			set {
				_mTerrainOffset = value;
			}
		}

		/// <summary>
		/// SliderRange constrains only the editor slider. The setter does not clamp, so values
		/// outside 0 to 360 set from code or XML are kept unchanged.
		/// </summary>
		[DisplayName("Terrain rotation")]
		[SliderRange(0, 360, -1)]
		[Description("Rotation of terrain (in degrees)")]
		[PropertySortOrder(15)]
		public float mTerrainRotation
		{
			get {
				return _mTerrainRotation;
			}
			set {
				_mTerrainRotation = value;
			}
		}

		[Description("Do block transform events require the path graph to be updated?")]
		[DisplayName("Transforms Require Path Update")]
		[PropertySortOrder(12)]
		public bool mTransformsRequirePathUpdate
		{
			get {
				return _mTransformsRequirePathUpdate;
			}
			set {
				_mTransformsRequirePathUpdate = value;
			}
		}

		[EditAsFlags]
		[DisplayName("Use Custom Duplicate Rotation Point")]
		[Description("Force usage of a custom specified rotation point for duplicating the map.")]
		[PropertySortOrder(9)]
		public bool mUseCustomDuplicatePoint
		{
			get {
				return _mUseCustomDuplicatePoint;
			}
			set {
				_mUseCustomDuplicatePoint = value;
			}
		}

		[DisplayName("Water Enabled")]
		[Description("Does this map have water?")]
		[PropertySortOrder(11)]
		public bool mWaterEnabled
		{
			get {
				return _mWaterEnabled;
			}
			set {
				_mWaterEnabled = value;
			}
		}

		[DisplayName("Water height")]
		[Description("Height of water.")]
		[PropertySortOrder(13)]
		public float mWaterHeight
		{
			get {
				return _mWaterHeight;
			}
			set {
				_mWaterHeight = value;
			}
		}

		[DisplayName("Water Surface Color")]
		[Description("Color of the surface of the water.")]
		[PropertySortOrder(14)]
		public HPColor mWaterSurfaceColor
		{
			// Defaults to opaque grey at 0.7. Keep this default in step with the one Serialize
			// creates so both paths produce the same colour.
			get {
				if (_mWaterSurfaceColor == null)
				{
					_mWaterSurfaceColor = new HPColor(0.7f, 0.7f, 0.7f, 1.0f);
				}
				return _mWaterSurfaceColor;
			}
			set {
				_mWaterSurfaceColor = value;
			}
		}
		
		#endregion
	}
}
