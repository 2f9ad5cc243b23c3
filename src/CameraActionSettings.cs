/*
 * Holds the settings for a camera: a PIP camera position plus forward and right axes for both host
 * and client, an initial camera position, three zoom presets, X/Y/Z bounds and a list of rotate
 * angles. It moves these through a binary stream and through XML. Serialize writes or reads a
 * header (an 8-bit version and a 24-bit record size in one word, then a class hash), then every
 * field in a fixed order, then the base class data. On load it rejects records whose version, hash
 * or size differ. SerializeMember handles one field picked by name, and the XML pair maps each
 * field to an element of the same name. Reference-typed fields start null and get defaults on
 * first get or before binary serialization.
 */
using System;
using System.Xml;
using System.ComponentModel;
using FreeImageAPI;

namespace DRARORO
{
	//------------------------------------------------------------------------------
	public class CameraActionSettings : HPSerializable
	{		
		/// <summary>
		/// Bounds default to ±1000 on X and Y and to 100 for the Z maximum.
		/// </summary>
		private float _mMaxXBound = 1000.0f;
		private float _mMaxYBound = 1000.0f;				
		private float _mMaxZBound = 100.0f;
		private float _mMinXBound = -1000.0f;
		private float _mMinYBound = -1000.0f;
		/// <summary>
		/// This is the only reference field with an initializer; the setter can still make it null,
		/// and Serialize replaces a null with a new empty list.
		/// </summary>
		private SerializableList<float> _mRotateAngles = new SerializableList<float>();
		/// <summary>
		/// These start null; their getters and Serialize both fill them with the same defaults.
		/// </summary>
		private HPVector3 _mClientPIPCameraForward;
		private HPVector3 _mClientPIPCameraPosition;
		private HPVector3 _mClientPIPCameraRight;
		private HPVector3 _mHostPIPCameraForward;
		private HPVector3 _mHostPIPCameraPosition;
		private HPVector3 _mHostPIPCameraRight;
		private HPVector3 _mInitialCameraPosition;
		private CameraZoomSettings _mIntermediateZoomSettings;
		private CameraZoomSettings _mMaxZoomInSettings;
		private CameraZoomSettings _mMaxZoomOutSettings;
		/// <summary>
		/// This has no initializer, so the Z minimum starts at 0.
		/// </summary>
		private float _mMinZBound;

		/// <summary>
		/// Browsable(false) hides these metadata properties from a property grid; the instance
		/// versions forward to the statics, so code holding only a base-class reference gets this
		/// class's values.
		/// </summary>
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
			// This fixed value is written into every binary record and compared on load; changing
			// it makes existing binary records fail to load.
			get { return 1511012298; }
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			// The version is stored in the top 8 bits of the header word, so only values up to 255
			// fit; a record with a different version is rejected on load.
			get { return 1; }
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

		/// <summary>
		/// When unset, the getter stores and returns a default (forward (0,1,0), right (1,0,0)), so
		/// the property never returns null and later reads return that same instance.
		/// </summary>
		[DisplayName("Client PIP Camera Forward"), PropertySortOrder(15), Description("The look direction for the PIP camera for the client.")]
		public HPVector3 mClientPIPCameraForward
		{
			get 
			{
				if (_mClientPIPCameraForward == null)
				{
					_mClientPIPCameraForward = new HPVector3(0.0f, 1.0f, 0.0f);
				}
				return _mClientPIPCameraForward;
			}
			set{ _mClientPIPCameraForward = value; }
		}

		/// <summary>
		/// This default comes from HPVector3's parameterless constructor, unlike the explicit
		/// (0,0,0) used by mInitialCameraPosition.
		/// </summary>
		[DisplayName("Client PIP Camera Position"), PropertySortOrder(14), Description("Where the PIP camera for the client goes.")]
		public HPVector3 mClientPIPCameraPosition
		{
			get 
			{
				if (_mClientPIPCameraPosition == null)
				{
					_mClientPIPCameraPosition = new HPVector3();
				}
				return _mClientPIPCameraPosition;
			}
			set{ _mClientPIPCameraPosition = value; }
		}

		[DisplayName("Client PIP Camera Right"), PropertySortOrder(16), Description("The right direction for the PIP camera for the client.")]
		public HPVector3 mClientPIPCameraRight
		{
			get 
			{
				if (_mClientPIPCameraRight == null)
				{
					_mClientPIPCameraRight = new HPVector3(1.0f, 0.0f, 0.0f);
				}
				return _mClientPIPCameraRight;
			}
			set{ _mClientPIPCameraRight = value; }
		}

		[DisplayName("Host PIP Camera Forward"), PropertySortOrder(12), Description("The look direction for the PIP camera for the host.")]
		public HPVector3 mHostPIPCameraForward
		{
			get 
			{
				if (_mHostPIPCameraForward == null)
				{
					_mHostPIPCameraForward = new HPVector3(0.0f, 1.0f, 0.0f);
				}
				return _mHostPIPCameraForward;
			}
			set{ _mHostPIPCameraForward = value; }
		}

		[DisplayName("Host PIP Camera Position"), PropertySortOrder(11), Description("Where the PIP camera for the host goes.")]
		public HPVector3 mHostPIPCameraPosition
		{
			get 
			{
				if (_mHostPIPCameraPosition == null)
				{
					_mHostPIPCameraPosition = new HPVector3();
				}
				return _mHostPIPCameraPosition;
			}
			set{ _mHostPIPCameraPosition = value; }
		}

		[DisplayName("Host PIP Camera Right"), PropertySortOrder(13), Description("The right direction for the PIP camera for the host.")]
		public HPVector3 mHostPIPCameraRight
		{
			get 
			{
				if (_mHostPIPCameraRight == null)
				{
					_mHostPIPCameraRight = new HPVector3(1.0f, 0.0f, 0.0f);
				}
				return _mHostPIPCameraRight;
			}
			set{ _mHostPIPCameraRight = value; }
		}

		[DisplayName("Initial Camera Position"), PropertySortOrder(10), Description("Set camera position in grid/block coordinates.")]
		public HPVector3 mInitialCameraPosition
		{
			get 
			{
				if (_mInitialCameraPosition == null)
				{
					_mInitialCameraPosition = new HPVector3(0.0f, 0.0f, 0.0f);
				}
				return _mInitialCameraPosition;
			}
			set{ _mInitialCameraPosition = value; }
		}

		/// <summary>
		/// PropertySortOrder puts the zoom settings first (0 to 2), then the bounds (3 to 8), the
		/// angles (9), and the positions and axes (10 to 16).
		/// </summary>
		[DisplayName("Intermediate Zoom Settings"), PropertySortOrder(1), Description("Zoom middle settings.")]
		public CameraZoomSettings mIntermediateZoomSettings
		{
			get 
			{
				if (_mIntermediateZoomSettings == null)
				{
					_mIntermediateZoomSettings = new CameraZoomSettings();
				}
				return _mIntermediateZoomSettings;
			}
			set{ _mIntermediateZoomSettings = value; }
		}

		/// <summary>
		/// The bound properties are plain pass-throughs; nothing checks that a minimum lies below
		/// its maximum.
		/// </summary>
		[DisplayName("MaxXBound"), PropertySortOrder(3), Description("")]
		public float mMaxXBound
		{
			get { return _mMaxXBound; }
			set{ _mMaxXBound = value; }
		}

		[DisplayName("MaxYBound"), PropertySortOrder(5), Description("")]
		public float mMaxYBound
		{
			get { return _mMaxYBound; }
			set{ _mMaxYBound = value; }
		}

		[DisplayName("MaxZBound"), PropertySortOrder(7), Description("")]
		public float mMaxZBound
		{
			get { return _mMaxZBound; }
			set{ _mMaxZBound = value; }
		}

		[DisplayName("Max Zoom In Settings"), PropertySortOrder(2), Description("Max allowable zoom in settings.")]
		public CameraZoomSettings mMaxZoomInSettings
		{
			get 
			{
				if (_mMaxZoomInSettings == null)
				{
					_mMaxZoomInSettings = new CameraZoomSettings();
				}
				return _mMaxZoomInSettings;
			}
			set{ _mMaxZoomInSettings = value; }
		}

		[DisplayName("Max Zoom Out Settings"), PropertySortOrder(0), Description("Initial/ max allowable zoom out settings.")]
		public CameraZoomSettings mMaxZoomOutSettings
		{
			get 
			{
				if (_mMaxZoomOutSettings == null)
				{
					_mMaxZoomOutSettings = new CameraZoomSettings();
				}
				return _mMaxZoomOutSettings;
			}
			set{ _mMaxZoomOutSettings = value; }
		}

		[DisplayName("MinXBound"), PropertySortOrder(4), Description("")]
		public float mMinXBound
		{
			get { return _mMinXBound; }
			set{ _mMinXBound = value; }
		}

		[DisplayName("MinYBound"), PropertySortOrder(6), Description("")]
		public float mMinYBound
		{
			get { return _mMinYBound; }
			set{ _mMinYBound = value; }
		}

		[DisplayName("MinZBound"), PropertySortOrder(8), Description("")]
		public float mMinZBound
		{
			get { return _mMinZBound; }
			set{ _mMinZBound = value; }
		}

		/// <summary>
		/// Unlike the other reference-typed properties, this getter has no lazy default, so it
		/// returns null if null was assigned.
		/// </summary>
		[DisplayName("Rotate Camera Angles"), PropertySortOrder(9), Description("Degrees for camera viewing angles.")]
		public SerializableList<float> mRotateAngles
		{
			get { return _mRotateAngles; }
			set{ _mRotateAngles = value; }
		}

		/// <summary>
		/// When save is true this writes the object, and when false it reads it. It returns false
		/// on a header mismatch, on any failing field, or on a size mismatch at load. After the
		/// first failure every field step is skipped, but the size bookkeeping at the end still
		/// runs.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;
			// This is the start of the record: on save the header here is overwritten later with
			// the real size, and on load the end of the record is computed from it.
			long offset = stream.GetOffset();

			int hashCode = StaticClassHashCode;
			// The version goes in bits 24 to 31 and the size bits stay zero as a placeholder; for
			// example, version 1 gives 0x01000000.
			uint version = StaticClassVersion << 24;
			if (result)
			{
				result = Serialize(context, stream, save, ref version);
			}
			// On load these split the word that was read: for example, 0x010000C8 gives version 1
			// and size 200 bytes. On save they hold only the placeholder parts.
			uint savedVersion = version >> 24;
			uint savedSize = version & 0x00FFFFFFu;
			if (result)
			{
				result = Serialize(context, stream, save, ref hashCode);
			}
			if (save == false)
			{
				// A wrong version or hash marks failure, so no field is read; the stream position
				// is still corrected further down.
				if ((savedVersion != StaticClassVersion) || (hashCode != StaticClassHashCode))
				{
					result = false;
				}
			}
			
			// Null references get the same defaults the getters use, so none of the Serialize
			// calls below receives a null on save or on load.
			if (_mClientPIPCameraForward == null)
			{
				_mClientPIPCameraForward = new HPVector3(0.0f, 1.0f, 0.0f);
			}
			if (_mClientPIPCameraPosition == null)
			{
				_mClientPIPCameraPosition = new HPVector3();
			}
			if (_mClientPIPCameraRight == null)
			{
				_mClientPIPCameraRight = new HPVector3(1.0f, 0.0f, 0.0f);
			}
			if (_mHostPIPCameraForward == null)
			{
				_mHostPIPCameraForward = new HPVector3(0.0f, 1.0f, 0.0f);
			}
			if (_mHostPIPCameraPosition == null)
			{
				_mHostPIPCameraPosition = new HPVector3();
			}
			if (_mHostPIPCameraRight == null)
			{
				_mHostPIPCameraRight = new HPVector3(1.0f, 0.0f, 0.0f);
			}
			if (_mInitialCameraPosition == null)
			{
				_mInitialCameraPosition = new HPVector3(0.0f, 0.0f, 0.0f);
			}
			if (_mIntermediateZoomSettings == null)
			{
				_mIntermediateZoomSettings = new CameraZoomSettings();
			}
			if (_mMaxZoomInSettings == null)
			{
				_mMaxZoomInSettings = new CameraZoomSettings();
			}
			if (_mMaxZoomOutSettings == null)
			{
				_mMaxZoomOutSettings = new CameraZoomSettings();
			}
			if (_mRotateAngles == null)
			{
				_mRotateAngles = new SerializableList<float>();
			}

			// The order of these calls is the binary layout; a reader must visit the same fields
			// in the same order, so reordering, adding or removing one changes the format.
			if (result)
			{
				result = Serialize(context, stream, save, ref _mClientPIPCameraForward);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mClientPIPCameraPosition);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mClientPIPCameraRight);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mHostPIPCameraForward);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mHostPIPCameraPosition);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mHostPIPCameraRight);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mInitialCameraPosition);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mIntermediateZoomSettings);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mMaxXBound);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mMaxYBound);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mMaxZBound);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mMaxZoomInSettings);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mMaxZoomOutSettings);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mMinXBound);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mMinYBound);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mMinZBound);
			}
			if (result)
			{
				result = Serialize(context, stream, save, ref _mRotateAngles);
			}
			if (result)
			{
				// Base class data follows this class's fields inside the same sized record.
				result = base.Serialize(context, stream, save);
			}

			long saveOffset = stream.GetOffset();
			// The size counts from before the version word, so it includes the version and hash.
			long saveSize = saveOffset - offset;
			if (save == true)
			{
				// The size fills the low 24 bits, so a record can be up to 16,777,215 bytes; 200
				// bytes with version 1 gives 0x010000C8. The stream is rewound to overwrite the
				// placeholder, then returned to the end so that later writes follow this record.
				version = ClassVersion << 24 | (uint)saveSize;
				stream.SeekAbsolute(offset);
				Serialize(context, stream, save, ref version);
				stream.SeekAbsolute(saveOffset);
			}
			// If the bytes consumed differ from the stored size, as when a version or hash
			// mismatch stopped reading early, the stream jumps to the stored end of the record so
			// the caller can continue past it, and the load is reported as failed.
			if ((save == false) && (savedSize != saveSize))
			{
				stream.SeekAbsolute(offset + savedSize);
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Serializes one field picked by name. A dotted name such as
		/// "mMaxZoomInSettings.&lt;rest&gt;" goes to that nested object with its prefix and dot
		/// removed, since each Substring length equals the prefix length (19 for
		/// "mMaxZoomInSettings."). Float fields and mRotateAngles have no dotted form, and any
		/// unmatched name goes to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mClientPIPCameraForward")
			{
				return Serialize(context, stream, save, ref _mClientPIPCameraForward);
			}
			else if (memberName.StartsWith("mClientPIPCameraForward."))
			{
				// This goes through the property, not the field, so a null nested object gets its
				// default before the call.
				return mClientPIPCameraForward.SerializeMember(context, memberName.Substring(24), stream, save);
			}
			else if (memberName == "mClientPIPCameraPosition")
			{
				return Serialize(context, stream, save, ref _mClientPIPCameraPosition);
			}
			else if (memberName.StartsWith("mClientPIPCameraPosition."))
			{
				return mClientPIPCameraPosition.SerializeMember(context, memberName.Substring(25), stream, save);
			}
			else if (memberName == "mClientPIPCameraRight")
			{
				return Serialize(context, stream, save, ref _mClientPIPCameraRight);
			}
			else if (memberName.StartsWith("mClientPIPCameraRight."))
			{
				return mClientPIPCameraRight.SerializeMember(context, memberName.Substring(22), stream, save);
			}
			else if (memberName == "mHostPIPCameraForward")
			{
				return Serialize(context, stream, save, ref _mHostPIPCameraForward);
			}
			else if (memberName.StartsWith("mHostPIPCameraForward."))
			{
				return mHostPIPCameraForward.SerializeMember(context, memberName.Substring(22), stream, save);
			}
			else if (memberName == "mHostPIPCameraPosition")
			{
				return Serialize(context, stream, save, ref _mHostPIPCameraPosition);
			}
			else if (memberName.StartsWith("mHostPIPCameraPosition."))
			{
				return mHostPIPCameraPosition.SerializeMember(context, memberName.Substring(23), stream, save);
			}
			else if (memberName == "mHostPIPCameraRight")
			{
				return Serialize(context, stream, save, ref _mHostPIPCameraRight);
			}
			else if (memberName.StartsWith("mHostPIPCameraRight."))
			{
				return mHostPIPCameraRight.SerializeMember(context, memberName.Substring(20), stream, save);
			}
			else if (memberName == "mInitialCameraPosition")
			{
				return Serialize(context, stream, save, ref _mInitialCameraPosition);
			}
			else if (memberName.StartsWith("mInitialCameraPosition."))
			{
				return mInitialCameraPosition.SerializeMember(context, memberName.Substring(23), stream, save);
			}
			else if (memberName == "mIntermediateZoomSettings")
			{
				return Serialize(context, stream, save, ref _mIntermediateZoomSettings);
			}
			else if (memberName.StartsWith("mIntermediateZoomSettings."))
			{
				return mIntermediateZoomSettings.SerializeMember(context, memberName.Substring(26), stream, save);
			}
			else if (memberName == "mMaxXBound")
			{
				return Serialize(context, stream, save, ref _mMaxXBound);
			}
			else if (memberName == "mMaxYBound")
			{
				return Serialize(context, stream, save, ref _mMaxYBound);
			}
			else if (memberName == "mMaxZBound")
			{
				return Serialize(context, stream, save, ref _mMaxZBound);
			}
			else if (memberName == "mMaxZoomInSettings")
			{
				return Serialize(context, stream, save, ref _mMaxZoomInSettings);
			}
			else if (memberName.StartsWith("mMaxZoomInSettings."))
			{
				return mMaxZoomInSettings.SerializeMember(context, memberName.Substring(19), stream, save);
			}
			else if (memberName == "mMaxZoomOutSettings")
			{
				return Serialize(context, stream, save, ref _mMaxZoomOutSettings);
			}
			else if (memberName.StartsWith("mMaxZoomOutSettings."))
			{
				return mMaxZoomOutSettings.SerializeMember(context, memberName.Substring(20), stream, save);
			}
			else if (memberName == "mMinXBound")
			{
				return Serialize(context, stream, save, ref _mMinXBound);
			}
			else if (memberName == "mMinYBound")
			{
				return Serialize(context, stream, save, ref _mMinYBound);
			}
			else if (memberName == "mMinZBound")
			{
				return Serialize(context, stream, save, ref _mMinZBound);
			}
			else if (memberName == "mRotateAngles")
			{
				return Serialize(context, stream, save, ref _mRotateAngles);
			}
			return base.SerializeMember (context, memberName, stream, save);
		}

		/// <summary>
		/// Applies one XML child element to the matching field; it returns true for names it
		/// recognises and otherwise the base class's result.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{		
			string name = node.Name;
			switch (name)
			{
				// The "base" element written by SerializeToXml holds the base class members. Each
				// child is passed on and the results are ANDed without short-circuit, so every
				// child is processed and one failure fails the whole element.
				case "base":
				{
					bool result = true;
					foreach (XmlNode childNode in node.ChildNodes)
					{
						result &= base.SerializeMemberFromXml(context, childNode);
					}
					return result;
				}
				case "mClientPIPCameraForward":
						// Assignment through the setter replaces the whole object instead of
						// updating the existing one.
						mClientPIPCameraForward = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");
					break;
				case "mClientPIPCameraPosition":
						mClientPIPCameraPosition = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");
					break;
				case "mClientPIPCameraRight":
						mClientPIPCameraRight = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");
					break;
				case "mHostPIPCameraForward":
						mHostPIPCameraForward = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");
					break;
				case "mHostPIPCameraPosition":
						mHostPIPCameraPosition = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");
					break;
				case "mHostPIPCameraRight":
						mHostPIPCameraRight = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");
					break;
				case "mInitialCameraPosition":
						mInitialCameraPosition = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");
					break;
				case "mIntermediateZoomSettings":
						mIntermediateZoomSettings = (CameraZoomSettings)SerializeObjectFromXml(context, node, "CameraZoomSettings");
					break;
				case "mMaxXBound":
						// float.Parse without a culture argument uses the current culture, as
						// float.ToString() does in SerializeToXml; text that does not parse throws
						// rather than returning false.
						mMaxXBound = float.Parse(node.InnerXml);
					break;
				case "mMaxYBound":
						mMaxYBound = float.Parse(node.InnerXml);
					break;
				case "mMaxZBound":
						mMaxZBound = float.Parse(node.InnerXml);
					break;
				case "mMaxZoomInSettings":
						mMaxZoomInSettings = (CameraZoomSettings)SerializeObjectFromXml(context, node, "CameraZoomSettings");
					break;
				case "mMaxZoomOutSettings":
						mMaxZoomOutSettings = (CameraZoomSettings)SerializeObjectFromXml(context, node, "CameraZoomSettings");
					break;
				case "mMinXBound":
						mMinXBound = float.Parse(node.InnerXml);
					break;
				case "mMinYBound":
						mMinYBound = float.Parse(node.InnerXml);
					break;
				case "mMinZBound":
						mMinZBound = float.Parse(node.InnerXml);
					break;
				case "mRotateAngles":
						// A fresh list replaces the old one, and each child's inner text is parsed
						// as a float in document order without checking the child element names.
						// If the element is absent, the existing list is left as it was.
						mRotateAngles = new SerializableList<float>();
						foreach (XmlNode childNode in node.ChildNodes)
						{
							mRotateAngles.Add(float.Parse(childNode.InnerXml));
						}
					break;
				default:
					return base.SerializeMemberFromXml (context, node);
			}
			return true;
		}

		/// <summary>
		/// Writes this object as one element named nodeName, containing an optional Xref attribute,
		/// the base data under "base", and then each field as a child element named after it.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{			
			bool result = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is written only when RefCount is above 1.
			if(RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString ("Xref", Xref.ToString());
			}
			result = result && base.SerializeToXml(context, "base");
			// Reading through the getters creates defaults, so these elements are written even for
			// fields that were never set.
			if (mClientPIPCameraForward != null)
			{
				SerializeObjectToXml(context, mClientPIPCameraForward, "mClientPIPCameraForward");
			}
			if (mClientPIPCameraPosition != null)
			{
				SerializeObjectToXml(context, mClientPIPCameraPosition, "mClientPIPCameraPosition");
			}
			if (mClientPIPCameraRight != null)
			{
				SerializeObjectToXml(context, mClientPIPCameraRight, "mClientPIPCameraRight");
			}
			if (mHostPIPCameraForward != null)
			{
				SerializeObjectToXml(context, mHostPIPCameraForward, "mHostPIPCameraForward");
			}
			if (mHostPIPCameraPosition != null)
			{
				SerializeObjectToXml(context, mHostPIPCameraPosition, "mHostPIPCameraPosition");
			}
			if (mHostPIPCameraRight != null)
			{
				SerializeObjectToXml(context, mHostPIPCameraRight, "mHostPIPCameraRight");
			}
			if (mInitialCameraPosition != null)
			{
				SerializeObjectToXml(context, mInitialCameraPosition, "mInitialCameraPosition");
			}
			if (mIntermediateZoomSettings != null)
			{
				SerializeObjectToXml(context, mIntermediateZoomSettings, "mIntermediateZoomSettings");
			}
			context.XmlWriter.WriteElementString("mMaxXBound", mMaxXBound.ToString());
			context.XmlWriter.WriteElementString("mMaxYBound", mMaxYBound.ToString());
			context.XmlWriter.WriteElementString("mMaxZBound", mMaxZBound.ToString());
			if (mMaxZoomInSettings != null)
			{
				SerializeObjectToXml(context, mMaxZoomInSettings, "mMaxZoomInSettings");
			}
			if (mMaxZoomOutSettings != null)
			{
				SerializeObjectToXml(context, mMaxZoomOutSettings, "mMaxZoomOutSettings");
			}
			context.XmlWriter.WriteElementString("mMinXBound", mMinXBound.ToString());
			context.XmlWriter.WriteElementString("mMinYBound", mMinYBound.ToString());
			context.XmlWriter.WriteElementString("mMinZBound", mMinZBound.ToString());
			// An empty list writes no element; on read the list then keeps what it held, which for
			// a new object is the empty initial list.
			if (mRotateAngles != null && mRotateAngles.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mRotateAngles");
				foreach (var childNode in mRotateAngles)
				{
					context.XmlWriter.WriteElementString("float", childNode.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteEndElement();

			return result;
		}
	}
}
