/*
 * Holds the settings for drawing one model instance and moves them between objects, a binary
 * stream and XML. Those settings are the model LOD list, shader file, alpha test values,
 * visibility and fade distances, bounding-sphere adjustments, attached effects and point lights,
 * and animation settings. Serialize reads or writes a versioned, size-stamped header, then the
 * fields in a fixed order, then the base class data. SerializeMember reaches a single field by its
 * property name. SerializeMemberFromXml and SerializeToXml map each property to an element of the
 * same name. Before the binary field pass, Serialize creates any missing list and the offset
 * vector, so there is an object to write or to fill.
 */
using System;
using System.Xml;
using System.IO;
using System.ComponentModel;

namespace DRARORO
{
public class HPModelInstanceDescription : HPSerializable
{
	/// <summary>
	/// Left null until first read through mBoundingSphereOffset or until Serialize runs; either one
	/// creates a zero vector.
	/// </summary>
	private HPVector3
	_mBoundingSphereOffset;
	
	private float
	 _mBoundingSphereRadius;
	
	/// <summary>
	/// The three alpha test thresholds are bytes, so each is held within 0..255, the same range as
	/// its slider.
	/// </summary>
	private byte
		_mAlphaRef = 128;
	
	private byte
		_mAlphaRefDepth = 254;
	
	private byte
		_mAlphaRefShadows = 32;
	
	private float
		_mAnimationLODDistanceMax = 1e+004f;
	
	/// <summary>
	/// Both LOD distances default to 10000, the top of their slider range, so min and max start out
	/// equal.
	/// </summary>
	private float
		_mAnimationLODDistanceMin = 1e+004f;
	
	/// <summary>
	/// The lists start out empty rather than null; the setters accept any value, null included, and
	/// Serialize replaces a null list with a new one before the binary pass.
	/// </summary>
	private SerializableList<HPAnimationSettings>
		_mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
	
	private SerializableList<string>
		_mAnimationSettingsFileNames = new SerializableList<string>();
	
	private SerializableList<HPModelInstanceAttachedEffect>
		_mAttachedEffects = new SerializableList<HPModelInstanceAttachedEffect>();
	
	private SerializableList<HPModelInstanceAttachedPointLight>
		_mAttachedPointLights = new SerializableList<HPModelInstanceAttachedPointLight>();
	
	private float
		_mBoundingSphereScale = 2;
	
	private string
		_mEffectFileName = "Shaders\\granny_shaders.fx";
	
	/// <summary>
	/// With the defaults, the fade band described on mFadeOutDistance runs from 1000 - 50 = 950 to
	/// 1000.
	/// </summary>
	private float
		_mFadeOutDistance = 50;
	
	private float
		_mMaxVisibleDistance = 1000;
	
	private SerializableList<HPModelInstanceLOD>
		_mModels = new SerializableList<HPModelInstanceLOD>();
	
	private ModelShadowPass
		_mModelShadowPass = ModelShadowPass.Object;
	
	private byte
		_mShadowPass = 2;
	
	[Browsable(false)]
	public override int ClassHashCode { get { return HPModelInstanceDescription.StaticClassHashCode; } }
	[Browsable(false)]
	public override uint ClassVersion { get { return HPModelInstanceDescription.StaticClassVersion; } }
	[Browsable(false)]
	public override string FileExtension { get { return HPModelInstanceDescription.StaticFileExtension; } }
	[Browsable(false)]
	public override string DisplayName { get { return HPModelInstanceDescription.StaticDisplayName; } }
	
	[Browsable(false)]
	public static int StaticClassHashCode { get { return 73476819; } }
	/// <summary>
	/// Loading rejects any binary header whose version byte is not 4, so this number and the field
	/// sequence in Serialize belong together.
	/// </summary>
	[Browsable(false)]
	public static uint StaticClassVersion { get { return 4; } }
	[Browsable(false)]
	public static string StaticFileExtension { get { return "mid"; } }
	[Browsable(false)]
	public static string StaticDisplayName { get { return "Model Instance Description"; } }
	
	[SliderRange(0f, 255f), PropertySortOrder(8), DisplayName("Alpha Ref"), Description("Reference alpha value against which pixels are tested for the diffuse pass. Range [0,255].")]
	public byte mAlphaRef { get { return _mAlphaRef; } set { _mAlphaRef = value; } }
	[SliderRange(0f, 255f), PropertySortOrder(9), DisplayName("Alpha Ref Depth"), Description("Reference alpha value against which pixels are tested for the depth pass. Range [0,255].")]
	public byte mAlphaRefDepth { get { return _mAlphaRefDepth; } set { _mAlphaRefDepth = value; } }
	[SliderRange(0f, 255f), PropertySortOrder(10), DisplayName("Alpha Ref Shadows"), Description("Reference alpha value against which pixels are tested for the shadow pass. Range [0,255].")]
	public byte mAlphaRefShadows { get { return _mAlphaRefShadows; } set { _mAlphaRefShadows = value; } }
	[SliderRange(0f, 10000f), PropertySortOrder(17), DisplayName("Animation LOD Distance Max"), Description("The maximum distance at which animation updates occur.  Beyond this distance, the object will not animate.")]
	public float mAnimationLODDistanceMax { get { return _mAnimationLODDistanceMax; } set { _mAnimationLODDistanceMax = value; } }
	[SliderRange(0f, 10000f), PropertySortOrder(16), DisplayName("Animation LOD Distance Min"), Description("The minimum distance at which animation updates start scaling to update less than every frame.  At distances less than the minimum the object will update its animation every frame.")]
	public float mAnimationLODDistanceMin { get { return _mAnimationLODDistanceMin; } set { _mAnimationLODDistanceMin = value; } }
	[Browsable(false), PropertySortOrder(7)]
	public SerializableList<HPAnimationSettings> mAnimationSettingsArray { get { return _mAnimationSettingsArray; } set { _mAnimationSettingsArray = value; } }
	[SubAssetProperty(true), PropertySortOrder(6), FileFilter("Animation Settings( *.ani )|*.ani"), DisplayName("Animation Settings Files"), Description("These are the files that contain the list of animation settings for this model instance.")]
	public SerializableList<string> mAnimationSettingsFileNames { get { return _mAnimationSettingsFileNames; } set { _mAnimationSettingsFileNames = value; } }
	[PropertySortOrder(4), DisplayName("Attached Particle Effects"), Description("This is the list of effects attached to this instance.")]
	public SerializableList<HPModelInstanceAttachedEffect> mAttachedEffects { get { return _mAttachedEffects; } set { _mAttachedEffects = value; } }
	[PropertySortOrder(5), DisplayName("Attached Point Lights"), Description("This is the list of point lights attached to this instance.")]
	public SerializableList<HPModelInstanceAttachedPointLight> mAttachedPointLights { get { return _mAttachedPointLights; } set { _mAttachedPointLights = value; } }
	/// <summary>
	/// The getter never returns null: it creates a zero vector on first access, even after null was
	/// assigned, so callers such as SerializeMember can use the result directly.
	/// </summary>
	[PropertySortOrder(12), DisplayName("BoundingSphereOffset"), Description("If set, we will shift the center of the bounding sphere by this amount.")]
	public HPVector3 mBoundingSphereOffset { get { if (_mBoundingSphereOffset == null) _mBoundingSphereOffset = new HPVector3(0.0f, 0.0f, 0.0f); return _mBoundingSphereOffset; } set { _mBoundingSphereOffset = value; } }
	[SliderRange(0f, 1000f), PropertySortOrder(13), DisplayName("BoundingSphereRadius"), Description("If this value is greater than 0 we will use it for the radius of the bounding sphere. If it is zero or less, we will calculate the bounding sphere size in the engine by looking at the vertices in the mesh.")]
	public float mBoundingSphereRadius { get { return _mBoundingSphereRadius; } set { _mBoundingSphereRadius = value; } }
	
	[SliderRange(0.01f, 100f), PropertySortOrder(11), DisplayName("BoundingSphereScale"), Description("We multiply the radius of the bounding sphere by this amount.")]
	public float mBoundingSphereScale { get { return _mBoundingSphereScale; } set { _mBoundingSphereScale = value; } }
	
	[SubAssetProperty(true), PropertySortOrder(3), FileFilter("Shader ( *.fx )|*.fx"), DisplayName("HPEffect File"), Description("This is the HPEffect used for this model instance.")]
	public string mEffectFileName { get { return _mEffectFileName; } set { _mEffectFileName = value; } }
	[SliderRange(0f, 10000f), PropertySortOrder(2), DisplayName("Fade Out Distance"), Description("The distance over which we fade out.  We fade out from MaxVisibleDistance - FadeOutDistnace (fully visible) to MaxVisibleDistance (full alpha).")]
	public float mFadeOutDistance { get { return _mFadeOutDistance; } set { _mFadeOutDistance = value; } }
	[SliderRange(0f, 10000f), PropertySortOrder(1), DisplayName("Max Visible Distance"), Description("When this object is greater than this distance from the camera we don't draw it at all.")]
	public float mMaxVisibleDistance { get { return _mMaxVisibleDistance; } set { _mMaxVisibleDistance = value; } }
	[PropertySortOrder(0), DisplayName("Model Files"), Description("This is the list of model files we use for this instance. We only use one at at time based on the distance from the camera.")]
	public SerializableList<HPModelInstanceLOD> mModels { get { return _mModels; } set { _mModels = value; } }
	[PropertySortOrder(15), DisplayName("ShadowPass"), Description("The shadow pass we render this object in.")]
	public ModelShadowPass mModelShadowPass { get { return _mModelShadowPass; } set { _mModelShadowPass = value; } }
	[Browsable(false), PropertySortOrder(14)]
	public byte mShadowPass { get { return _mShadowPass; } set { _mShadowPass = value; } }

	protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
	{
		bool passed = true;
		long objOffsetStart = stream.GetOffset();
		int classHashCode = HPModelInstanceDescription.StaticClassHashCode;
		// Worked example: version 4 packs to 0x04000000 with a size placeholder of 0, which is
		// overwritten once the object has been written.
		uint versionBitFieldSize = ((HPModelInstanceDescription.StaticClassVersion << 24));
		if (passed) passed = Serialize<uint>(context, stream, save, ref versionBitFieldSize);
				uint version = versionBitFieldSize >> 24;
		uint bitFieldSize = versionBitFieldSize & 0x00ffffff;
		if (passed) passed = Serialize<int>(context, stream, save, ref classHashCode);

		if (!save) // loading
		{
			// A different version byte or class hash fails the load, and every field read below is
			// then skipped.
			if (version != HPModelInstanceDescription.StaticClassVersion || classHashCode != HPModelInstanceDescription.StaticClassHashCode)
				passed = false;
		}
		// after loading, or prior to saving, we must ensure all pointers are valid:
		if(_mAnimationSettingsArray == null)
			_mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
		// Like the guard just above, these run for both saving and loading, so every list and the
		// offset vector exist before the field pass touches them.
		if(_mAnimationSettingsFileNames == null)
			_mAnimationSettingsFileNames = new SerializableList<string>();
		if(_mAttachedEffects == null)
			_mAttachedEffects = new SerializableList<HPModelInstanceAttachedEffect>();
		if(_mAttachedPointLights == null)
			_mAttachedPointLights = new SerializableList<HPModelInstanceAttachedPointLight>();
		if(_mBoundingSphereOffset == null)
			_mBoundingSphereOffset = new HPVector3(0.0f, 0.0f, 0.0f);
		if(_mModels == null)
			_mModels = new SerializableList<HPModelInstanceLOD>();
		// This sequence is the binary layout, and reading and writing walk it identically.
		// Inserting, removing or reordering a line changes how existing streams decode. Each call
		// runs only while every earlier one succeeded.
		if (passed) passed = Serialize<byte>(context, stream, save, ref this._mAlphaRef); //mAlphaRef
		if (passed) passed = Serialize<byte>(context, stream, save, ref this._mAlphaRefDepth); //mAlphaRefDepth
		if (passed) passed = Serialize<byte>(context, stream, save, ref this._mAlphaRefShadows); //mAlphaRefShadows
		if (passed) passed = Serialize<float>(context, stream, save, ref this._mAnimationLODDistanceMax); //mAnimationLODDistanceMax
		if (passed) passed = Serialize<float>(context, stream, save, ref this._mAnimationLODDistanceMin); //mAnimationLODDistanceMin
		if (passed) passed = Serialize<string>(context, stream, save, ref this._mAnimationSettingsFileNames); //mAnimationSettingsFileNames
		if (passed) passed = Serialize<HPModelInstanceAttachedEffect>(context, stream, save, ref this._mAttachedEffects); //mAttachedEffects
		if (passed) passed = Serialize<HPModelInstanceAttachedPointLight>(context, stream, save, ref this._mAttachedPointLights); //mAttachedPointLights
		if (passed) passed = Serialize<HPVector3>(context, stream, save, ref this._mBoundingSphereOffset); //mBoundingSphereOffset
		if (passed) passed = Serialize<float>(context, stream, save, ref this._mBoundingSphereRadius); //mBoundingSphereRadius
		if (passed) passed = Serialize<float>(context, stream, save, ref this._mBoundingSphereScale); //mBoundingSphereScale
		if (passed) passed = Serialize(context, stream, save, ref this._mEffectFileName); //mEffectFileName
		if (passed) passed = Serialize<float>(context, stream, save, ref this._mFadeOutDistance); //mFadeOutDistance
		if (passed) passed = Serialize<float>(context, stream, save, ref this._mMaxVisibleDistance); //mMaxVisibleDistance
		if (passed) passed = Serialize<HPModelInstanceLOD>(context, stream, save, ref this._mModels); //mModels
		if (passed) passed = Serialize<ModelShadowPass>(context, stream, save, ref this._mModelShadowPass); //mModelShadowPass
		if (passed) passed = Serialize<byte>(context, stream, save, ref this._mShadowPass); //mShadowPass
		// Base class data follows this class's fields, so it sits at the end of the object's
		// bytes.
		if (passed) passed = base.Serialize(context, stream, save);
		long objOffsetEnd = stream.GetOffset();
		long sizeCalc = objOffsetEnd - objOffsetStart;
		if (save)
		{
			// Worked example: version 4 and a 300-byte object give (4 << 24) | 300 = 0x0400012C.
			// Sizes above 0xFFFFFF would carry into the version byte.
			versionBitFieldSize = (ClassVersion<<24) | (uint)sizeCalc;
			stream.SeekAbsolute(objOffsetStart);
			Serialize<uint>(context, stream, save, ref versionBitFieldSize);
			stream.SeekAbsolute(objOffsetEnd);
		}
		// On a short or long read, the stream jumps to the end recorded in the header so that the
		// next object is read from its own start.
		if (!save && bitFieldSize != sizeCalc)
		{
			stream.SeekAbsolute(objOffsetStart + bitFieldSize);
			passed = false;
		}
		return passed;
	}
	public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
	{
		// Names are matched exactly and case-sensitively, and only that one field is read or
		// written at the stream's current position, with no version/hash header. The exact
		// "mBoundingSphereOffset" is tested before the prefix form. A name such as
		// "mBoundingSphereOffset.x" loses its 22-character prefix, and "x" is passed to the
		// vector's own SerializeMember.
		if(memberName == "mAlphaRef")
			return Serialize<byte>(context, stream, save, ref this._mAlphaRef); //_mAlphaRef
		else if(memberName == "mAlphaRefDepth")
			return Serialize<byte>(context, stream, save, ref this._mAlphaRefDepth); //_mAlphaRefDepth
		else if(memberName == "mAlphaRefShadows")
			return Serialize<byte>(context, stream, save, ref this._mAlphaRefShadows); //_mAlphaRefShadows
		else if(memberName == "mAnimationLODDistanceMax")
			return Serialize<float>(context, stream, save, ref this._mAnimationLODDistanceMax); //_mAnimationLODDistanceMax
		else if(memberName == "mAnimationLODDistanceMin")
			return Serialize<float>(context, stream, save, ref this._mAnimationLODDistanceMin); //_mAnimationLODDistanceMin
		else if(memberName == "mAnimationSettingsArray")
			return Serialize<HPAnimationSettings>(context, stream, save, ref this._mAnimationSettingsArray); //_mAnimationSettingsArray
		else if(memberName == "mAnimationSettingsFileNames")
			return Serialize<string>(context, stream, save, ref this._mAnimationSettingsFileNames); //_mAnimationSettingsFileNames
		else if(memberName == "mAttachedEffects")
			return Serialize<HPModelInstanceAttachedEffect>(context, stream, save, ref this._mAttachedEffects); //_mAttachedEffects
		else if(memberName == "mAttachedPointLights")
			return Serialize<HPModelInstanceAttachedPointLight>(context, stream, save, ref this._mAttachedPointLights); //_mAttachedPointLights
		else if(memberName == "mBoundingSphereOffset")
			return Serialize<HPVector3>(context, stream, save, ref this._mBoundingSphereOffset); //mBoundingSphereOffset
		else if (memberName.StartsWith("mBoundingSphereOffset."))
			return this.mBoundingSphereOffset.SerializeMember(context, memberName.Substring(22), stream, save);
		else if(memberName == "mBoundingSphereRadius")
			return Serialize<float>(context, stream, save, ref this._mBoundingSphereRadius); //_mBoundingSphereRadius
		else if(memberName == "mBoundingSphereScale")
			return Serialize<float>(context, stream, save, ref this._mBoundingSphereScale); //_mBoundingSphereScale
		else if(memberName == "mEffectFileName")
			return Serialize(context, stream, save, ref this._mEffectFileName); //_mEffectFileName
		else if(memberName == "mFadeOutDistance")
			return Serialize<float>(context, stream, save, ref this._mFadeOutDistance); //_mFadeOutDistance
		else if(memberName == "mMaxVisibleDistance")
			return Serialize<float>(context, stream, save, ref this._mMaxVisibleDistance); //_mMaxVisibleDistance
		else if(memberName == "mModels")
			return Serialize<HPModelInstanceLOD>(context, stream, save, ref this._mModels); //_mModels
		else if(memberName == "mModelShadowPass")
			return Serialize<ModelShadowPass>(context, stream, save, ref this._mModelShadowPass); //_mModelShadowPass
		else if(memberName == "mShadowPass")
			return Serialize<byte>(context, stream, save, ref this._mShadowPass); //_mShadowPass
		// Any name not matched above is handed to the base class.
		return base.SerializeMember(context, memberName, stream, save);
	}
	protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
	{
		switch (node.Name)
		{
			case "base":
			{ // first assume base object is all members:
				// &= keeps the loop going after a failed child, so every base member is still
				// applied while the result records the failure.
				bool passed = true;
				foreach (XmlNode childNode in node.ChildNodes)
					passed &= base.SerializeMemberFromXml(context, childNode);
				return passed; // if it's legacy uncomment, we'll just ignore it.
			}
			case "mAlphaRef":
			{
				// Byte.Parse throws for text that is not an integer or lies outside 0..255,
				// instead of returning false.
				mAlphaRef = Byte.Parse(node.InnerXml); //mAlphaRef[0]
				return true;
			}
			case "mAlphaRefDepth":
			{
				mAlphaRefDepth = Byte.Parse(node.InnerXml); //mAlphaRefDepth[1]
				return true;
			}
			case "mAlphaRefShadows":
			{
				mAlphaRefShadows = Byte.Parse(node.InnerXml); //mAlphaRefShadows[2]
				return true;
			}
			case "mAnimationLODDistanceMax":
			{
				// Single.Parse follows the current culture, as do the float ToString calls in
				// SerializeToXml that produce this text.
				mAnimationLODDistanceMax = Single.Parse(node.InnerXml); //mAnimationLODDistanceMax[3]
				return true;
			}
			case "mAnimationLODDistanceMin":
			{
				mAnimationLODDistanceMin = Single.Parse(node.InnerXml); //mAnimationLODDistanceMin[4]
				return true;
			}
			case "mAnimationSettingsArray":
			{
				// A fresh list replaces the old one, so the element's children are the whole
				// content, not additions. An element with no children leaves an empty list.
				mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
				foreach (XmlNode childNode in node.ChildNodes)
				{
					mAnimationSettingsArray.Add((HPAnimationSettings)SerializeObjectFromXml(context, childNode, null)); //[5]
				}
				return true;
			}
			case "mAnimationSettingsFileNames":
			{
				mAnimationSettingsFileNames = new SerializableList<string>();
				foreach (XmlNode childNode in node.ChildNodes)
				{
					// Only each child's text is kept; the child element's name is not checked.
					mAnimationSettingsFileNames.Add(childNode.InnerText); //[6]
				}
				return true;
			}
			case "mAttachedEffects":
			{
				mAttachedEffects = new SerializableList<HPModelInstanceAttachedEffect>();
				foreach (XmlNode childNode in node.ChildNodes)
				{
					mAttachedEffects.Add((HPModelInstanceAttachedEffect)SerializeObjectFromXml(context, childNode, null)); //[7]
				}
				return true;
			}
			case "mAttachedPointLights":
			{
				mAttachedPointLights = new SerializableList<HPModelInstanceAttachedPointLight>();
				foreach (XmlNode childNode in node.ChildNodes)
				{
					mAttachedPointLights.Add((HPModelInstanceAttachedPointLight)SerializeObjectFromXml(context, childNode, null)); //[8]
				}
				return true;
			}
			case "mBoundingSphereOffset":
			{
				// The node itself, not its children, is passed with an explicit type name, because
				// SerializeToXml writes the vector under the member name instead of its type name.
				mBoundingSphereOffset = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3"); //mBoundingSphereOffset[9]
				return true;
			}
			case "mBoundingSphereRadius":
			{
				mBoundingSphereRadius = Single.Parse(node.InnerXml); //mBoundingSphereRadius[10]
				return true;
			}
			case "mBoundingSphereScale":
			{
				mBoundingSphereScale = Single.Parse(node.InnerXml); //mBoundingSphereScale[11]
				return true;
			}
			case "mEffectFileName":
			{
				// InnerText rather than InnerXml, so characters escaped by the writer, such as &,
				// come back as written.
				mEffectFileName = node.InnerText; //mEffectFileName[12]
				return true;
			}
			case "mFadeOutDistance":
			{
				mFadeOutDistance = Single.Parse(node.InnerXml); //mFadeOutDistance[13]
				return true;
			}
			case "mMaxVisibleDistance":
			{
				mMaxVisibleDistance = Single.Parse(node.InnerXml); //mMaxVisibleDistance[14]
				return true;
			}
			case "mModels":
			{
				mModels = new SerializableList<HPModelInstanceLOD>();
				foreach (XmlNode childNode in node.ChildNodes)
				{
					mModels.Add((HPModelInstanceLOD)SerializeObjectFromXml(context, childNode, null)); //[15]
				}
				return true;
			}
			case "mModelShadowPass":
			{
				// Enum.Parse is case-sensitive here and throws for text that is neither a member
				// name nor a number; the writer emits the member name.
				mModelShadowPass = (ModelShadowPass)Enum.Parse(typeof(ModelShadowPass), node.InnerXml); //mModelShadowPass[16]
				return true;
			}
			case "mShadowPass":
			{
				mShadowPass = Byte.Parse(node.InnerXml); //mShadowPass[17]
				return true;
			}
			default:
				// Any other element goes to the base class.
				return base.SerializeMemberFromXml(context, node);
		}
	}
	protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
	{
		bool passed = true;
		context.XmlWriter.WriteStartElement(nodeName);
		if (RefCount > 1) // define it once, refer to it multiple times
			context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
		// Base data comes first here as a "base" element, which SerializeMemberFromXml unpacks
		// child by child, while the binary pass puts base data last.
		passed = passed && base.SerializeToXml(context, "base");
		context.XmlWriter.WriteElementString("mAlphaRef", mAlphaRef.ToString()); // [0]
		context.XmlWriter.WriteElementString("mAlphaRefDepth", mAlphaRefDepth.ToString()); // [1]
		context.XmlWriter.WriteElementString("mAlphaRefShadows", mAlphaRefShadows.ToString()); // [2]
		context.XmlWriter.WriteElementString("mAnimationLODDistanceMax", mAnimationLODDistanceMax.ToString()); // [3]
		context.XmlWriter.WriteElementString("mAnimationLODDistanceMin", mAnimationLODDistanceMin.ToString()); // [4]
		// Null or empty lists are left out entirely. On reading, a missing element leaves whatever
		// list the object already has, which for an object built by the default constructor is the
		// empty list from the field initializer.
		if(mAnimationSettingsArray != null && mAnimationSettingsArray.Count > 0)
		{
			context.XmlWriter.WriteStartElement("mAnimationSettingsArray");
			foreach(HPAnimationSettings item in mAnimationSettingsArray)
			{
				// Each item is written under its runtime type name, so an item of a derived type
				// keeps its own element name.
				SerializeObjectToXml(context, item, item.GetType().Name); //[5]
			}
			context.XmlWriter.WriteEndElement(); // end mAnimationSettingsArray
		}//[5]
		if(mAnimationSettingsFileNames != null && mAnimationSettingsFileNames.Count > 0)
		{
			context.XmlWriter.WriteStartElement("mAnimationSettingsFileNames");
			foreach(string item in mAnimationSettingsFileNames)
			{
				context.XmlWriter.WriteElementString("string", item.ToString()); // [6]
			}
			context.XmlWriter.WriteEndElement(); // end mAnimationSettingsFileNames
		}
		if(mAttachedEffects != null && mAttachedEffects.Count > 0)
		{
			context.XmlWriter.WriteStartElement("mAttachedEffects");
			foreach(HPModelInstanceAttachedEffect item in mAttachedEffects)
			{
				SerializeObjectToXml(context, item, item.GetType().Name); //[7]
			}
			context.XmlWriter.WriteEndElement(); // end mAttachedEffects
		}//[7]
		if(mAttachedPointLights != null && mAttachedPointLights.Count > 0)
		{
			context.XmlWriter.WriteStartElement("mAttachedPointLights");
			foreach(HPModelInstanceAttachedPointLight item in mAttachedPointLights)
			{
				SerializeObjectToXml(context, item, item.GetType().Name); //[8]
			}
			context.XmlWriter.WriteEndElement(); // end mAttachedPointLights
		}//[8]
		if(mBoundingSphereOffset != null)
		{
			SerializeObjectToXml(context, mBoundingSphereOffset, "mBoundingSphereOffset"); //mBoundingSphereOffset [9]
		}
		context.XmlWriter.WriteElementString("mBoundingSphereRadius", mBoundingSphereRadius.ToString()); // [10]
		context.XmlWriter.WriteElementString("mBoundingSphereScale", mBoundingSphereScale.ToString()); // [11]
		// A null file name is written as an element with no text instead of being left out, so the
		// element is always present.
		context.XmlWriter.WriteElementString("mEffectFileName", mEffectFileName==null ? "" : mEffectFileName); // [12]
		context.XmlWriter.WriteElementString("mFadeOutDistance", mFadeOutDistance.ToString()); // [13]
		context.XmlWriter.WriteElementString("mMaxVisibleDistance", mMaxVisibleDistance.ToString()); // [14]
		if(mModels != null && mModels.Count > 0)
		{
			context.XmlWriter.WriteStartElement("mModels");
				foreach(HPModelInstanceLOD item in mModels)
				{
					SerializeObjectToXml(context, item, item.GetType().Name); //[15]
				}
			context.XmlWriter.WriteEndElement(); // end mModels
		}//[15]
		// Written as the enum member's name, which is the form Enum.Parse in
		// SerializeMemberFromXml reads back.
		context.XmlWriter.WriteElementString("mModelShadowPass", mModelShadowPass.ToString()); // [16]
		context.XmlWriter.WriteElementString("mShadowPass", mShadowPass.ToString()); // [17]
		// Closes the element opened under nodeName; the returned result reflects only
		// base.SerializeToXml.
		context.XmlWriter.WriteEndElement(); // end HPModelInstanceDescription
		return passed;
	}
}
}
