/*
 * Defines a settings asset that holds two ordered string lists and can be read and written as
 * binary or as XML. It also defines PlatformValue types with string converters that let a
 * PropertyGrid edit only their default value, and a property descriptor that exposes one
 * platform's entry of a PlatformValue. GlobalToolTips manages tool-tip text for a Windows Forms
 * control tree, keyed by each control's dotted parent path. Initialize loads its XML before
 * hooking listeners, Update applies the queued work, and Save writes back the edits users made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace DRARORO
{
	/// <summary>
	/// Serializable asset holding two ordered string lists. The order of steps in Serialize must
	/// match between save and load, while the XML form matches members by element name.
	/// </summary>
	public class AuraDisplaySettings : HPSerializable
	{
		[Browsable(false)]
		public override int ClassHashCode { get { return 2029776168; } }
		[Browsable(false)]
		public override uint ClassVersion { get { return 1; } }
		[Browsable(false)]
		public override string FileExtension { get { return "aura_display_settings.xml"; } }
		[Browsable(false)]
		public override string DisplayName { get { return "Aura Display Settings"; } }
		/// <summary>
		/// Backing list for the mob display order. Serialize re-creates it before use if it has
		/// been set to null.
		/// </summary>
		private SerializableList<String> _mMobAuraDisplayOrder = new SerializableList<String>();
		[Browsable(false)]
		public static int StaticClassHashCode { get { return 2029776168; } }
		[Browsable(false)]
		public static uint StaticClassVersion { get { return 1; } }
		[Browsable(false)]
		public static string StaticFileExtension { get { return "aura_display_settings.xml"; } }
		[Browsable(false)]
		public static string StaticDisplayName { get { return "Aura Display Settings"; } }
		[
			// PropertyGrid display settings
			PropertySortOrder( 0 ),
			Description( "Auras with this image name will be stacked into this slot for display." ),
			DisplayName( "Mob Aura Display Order" ),
		]
		public SerializableList<string> mMobAuraDisplayOrder { get { return _mMobAuraDisplayOrder; } set { _mMobAuraDisplayOrder = value; } }
		private SerializableList<String> _mTowerAuraDisplayOrder = new SerializableList<String>();
		[
			// PropertyGrid display settings
			PropertySortOrder( 1 ),
			DisplayName( "Tower Aura Display Order" ),
			Description( "Auras with this image name will be stacked into this slot for display." ),
		]
		public SerializableList<string> mTowerAuraDisplayOrder { get { return _mTowerAuraDisplayOrder; } set { _mTowerAuraDisplayOrder = value; } }

		/// <summary>
		/// Binary layout is a header word, the class hash, the mob list, the tower list, then base
		/// members. The header keeps the version in its top 8 bits and the record's byte size in
		/// its low 24 bits, so a size can be at most 16,777,215. On save the header is first
		/// written with size 0 and patched once the record's end is known.
		/// </summary>
		protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			bool success = true;

			long myOffset = stream.GetOffset();
			int hashCode = AuraDisplaySettings.StaticClassHashCode;
			// On save this is the placeholder header, version 1 shifted to 0x01000000. On load it
			// is overwritten by the stored word and then split into version and size.
			uint fourCC = AuraDisplaySettings.StaticClassVersion << 24;
			if( success )
				success = HPSerializable.Serialize<uint>( context, stream, save, ref fourCC );
			uint version = fourCC >> 24;
			uint size = fourCC & 0x00ffffff;

			if( success )
				success = HPSerializable.Serialize<int>( context, stream, save, ref hashCode );
			if( !save )
			{
				// A version or hash mismatch fails the load, but reading continues, so the size
				// check below can still reposition the stream.
				if( version != AuraDisplaySettings.StaticClassVersion )
					success = false;
				if( hashCode != AuraDisplaySettings.StaticClassHashCode )
					success = false;
			}

			// The ref arguments below must not be null, so lists cleared to null are replaced with
			// empty ones before reading or writing.
			if( _mMobAuraDisplayOrder == null ) _mMobAuraDisplayOrder = new SerializableList<String>();
			if( _mTowerAuraDisplayOrder == null ) _mTowerAuraDisplayOrder = new SerializableList<String>();

			if( success )
				success = HPSerializable.Serialize<String>( context, stream, save, ref _mMobAuraDisplayOrder );
			if( success )
				success = HPSerializable.Serialize<String>( context, stream, save, ref _mTowerAuraDisplayOrder );
			if( success )
				success = base.Serialize( context, stream, save );

			long my1stEnd = stream.GetOffset();
			long mySize = my1stEnd - myOffset;
			if( save )
			{
				// Example: if the record spans 40 bytes from myOffset, the header becomes
				// 0x01000028. The stream then returns to the record's end so later writes follow
				// it.
				fourCC = ClassVersion << 24 | (uint)mySize;
				stream.SeekAbsolute( myOffset );
				HPSerializable.Serialize<uint>( context, stream, save, ref fourCC );
				stream.SeekAbsolute( my1stEnd );
			}
			// When the stored size disagrees with the bytes actually consumed, the stream is moved
			// to myOffset + size so the caller lands just past this record, and the load is
			// reported as failed.
			if( !save && size != mySize )
			{
				stream.SeekAbsolute( myOffset + size );
				success = false;
			}
			return success;
		}
		/// <summary>
		/// Reads or writes a single member by its property name, with the same encoding as the full
		/// Serialize. Names it does not know are passed to the base class.
		/// </summary>
		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			if( memberName == "mMobAuraDisplayOrder" )
			{
				return HPSerializable.Serialize<String>( context, stream, save, ref _mMobAuraDisplayOrder );
			}
			if( memberName == "mTowerAuraDisplayOrder" )
			{
				return HPSerializable.Serialize<String>( context, stream, save, ref _mTowerAuraDisplayOrder );
			}
			return base.SerializeMember( context, memberName, stream, save );
		}
		/// <summary>
		/// Each list node replaces the existing list. Every child's inner text becomes one entry in
		/// document order, and the child element names are not checked.
		/// </summary>
		protected override bool SerializeMemberFromXml( HPSerializationContext context, System.Xml.XmlNode node )
		{
			switch( node.Name )
			{
				case "base":
					// A "base" node wraps inherited members, so each child is dispatched to the
					// base class, and any single failure makes the result false.
					bool success = true;
					foreach( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						success &= base.SerializeMemberFromXml( context, childNode );
					}
					return success;
				case "mMobAuraDisplayOrder":
				{
					mMobAuraDisplayOrder = new SerializableList<String>();
					foreach( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						mMobAuraDisplayOrder.Add( childNode.InnerText );
					}
					return true;
				}
				case "mTowerAuraDisplayOrder":
				{
					mTowerAuraDisplayOrder = new SerializableList<String>();
					foreach( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						mTowerAuraDisplayOrder.Add( childNode.InnerText );
					}
					return true;
				}
			}
			return base.SerializeMemberFromXml( context, node );
		}
		/// <summary>
		/// Writes the base members first, then each list as one "string" element per entry. Empty
		/// or null lists are left out, so loading that XML leaves the freshly constructed empty
		/// lists in place.
		/// </summary>
		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool success = true;
			context.XmlWriter.WriteStartElement( nodeName );
			// The Xref attribute is only written when the object is referenced more than once.
			if( RefCount > 1 )
				context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );

			success = success && base.SerializeToXml( context, "base" );

			if( mMobAuraDisplayOrder != null && mMobAuraDisplayOrder.Count > 0 )
			{
				context.XmlWriter.WriteStartElement( "mMobAuraDisplayOrder" );
				foreach( var member in mMobAuraDisplayOrder )
				{
					context.XmlWriter.WriteElementString( "string", member.ToString() );
				}
				context.XmlWriter.WriteEndElement();
			}
			if( mTowerAuraDisplayOrder != null && mTowerAuraDisplayOrder.Count > 0 )
			{
				context.XmlWriter.WriteStartElement( "mTowerAuraDisplayOrder" );
				foreach( var member in mTowerAuraDisplayOrder )
				{
					context.XmlWriter.WriteElementString( "string", member.ToString() );
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteEndElement();
			return success;
		}
	}

	/// <summary>
	/// This TypeConverter converts a single string into the default value
	/// of a PlatformValue object
	/// </summary>
	public class PlatformValueStringTypeConverter : SimpleStringTypeConverter<PlatformValueString>
	{
		/// <summary>
		/// Converts a PlatformValueString for the PropertyGrid. ObjectFromString changes only the
		/// default value of the object passed in and returns that same instance, so per-platform
		/// entries are kept.
		/// </summary>
		public override string ObjectToString( PlatformValueString obj )
		{
			return obj.ToString();
		}

		public override PlatformValueString ObjectFromString( PlatformValueString oldobj, string s )
		{
			oldobj.DefaultValue = s;
			return oldobj;
		}
	}

	[TypeConverterAttribute( typeof( PlatformValueStringTypeConverter ) )]
	public class PlatformValueString : PlatformValue<string>
	{
		/// <summary>
		/// Unset is null while the initial value is the empty string, so the two can be told apart.
		/// </summary>
		public override string UnsetValue
		{
			get { return null; }
		}

		public override string InitialValue
		{
			get { return ""; }
		}

		public PlatformValueString()
		{
		}

		public PlatformValueString( string s )
		{
			DefaultValue = s;
		}
	}

	/// <summary>
	/// This TypeConverter converts a single string into the default value
	/// of a PlatformValue object
	/// </summary>
	public class PlatformValueUIntTypeConverter : SimpleStringTypeConverter<PlatformValueUInt>
	{
		public override string ObjectToString( PlatformValueUInt obj )
		{
			return obj.ToString();
		}

		public override PlatformValueUInt ObjectFromString( PlatformValueUInt oldobj, string s )
		{
			// int.Parse throws FormatException on non-numeric text. The value is stored as an int
			// even though the class name says UInt.
			oldobj.DefaultValue = int.Parse( s );
			return oldobj;
		}
	}

	[TypeConverterAttribute( typeof( PlatformValueUIntTypeConverter ) )]
	public class PlatformValueUInt : PlatformValue<int>
	{
		/// <summary>
		/// Unset is -2 and the initial value is -1.
		/// </summary>
		public override int UnsetValue
		{
			get { return -2; }
		}

		public override int InitialValue
		{
			get { return -1; }
		}

		public PlatformValueUInt()
		{
		}

		public PlatformValueUInt( string s )
		{
			DefaultValue = int.Parse( s );
		}
	}

	/// <summary>
	/// This TypeConverter converts a single string into the default value
	/// of a PlatformValue object
	/// </summary>
	public class PlatformValueBoolTypeConverter : SimpleStringTypeConverter<PlatformValueBool>
	{
		public override string ObjectToString( PlatformValueBool obj )
		{
			return obj.ToString();
		}

		public override PlatformValueBool ObjectFromString( PlatformValueBool oldobj, string s )
		{
			// bool.Parse accepts "true" or "false" in any case and throws FormatException on
			// anything else. Only the default value is changed.
			oldobj.DefaultValue = bool.Parse( s ) ? BoolValue.True : BoolValue.False;
			return oldobj;
		}
	}

	[TypeConverterAttribute( typeof( PlatformValueBoolTypeConverter ) )]
	public class PlatformValueBool : PlatformValue<BoolValue>
	{
		public override BoolValue UnsetValue
		{
			get { return BoolValue.Default; }
		}

		public override BoolValue InitialValue
		{
			get { return BoolValue.False; }
		}

		/// <summary>
		/// Only True converts to true. Both False and Default convert to false.
		/// </summary>
		public static implicit operator bool( PlatformValueBool v )
		{
			if( v.DefaultValue != BoolValue.True ) return false;
			else return true;
		}

		/// <summary>
		/// Builds a new instance with just the default value set, so no per-platform entries carry
		/// over.
		/// </summary>
		public static implicit operator PlatformValueBool( bool b )
		{
			PlatformValueBool pb = new PlatformValueBool();
			pb.DefaultValue = b ? BoolValue.True : BoolValue.False;
			return pb;
		}
	}

	/// <summary>
	/// This EventArgs class will be provided to the ValueChanged event
	/// for PlatformValue when one of its values is changed.
	/// </summary>
	public class ValueChangedEventArgs : EventArgs
	{
		public Object OldValue;
		public Object NewValue;
	}

	/// <summary>
	/// Process-wide platform set, initially every platform. It is mutable and shared by all users.
	/// </summary>
	public class PlatformValueSettings
	{
		public static Platform SupportedPlatforms = Platform.All;
	}

	/// <summary>
	/// Creates a PropertyDescriptor for a given platform inside a
	/// PlatformValue of type T.
	/// </summary>
	public class PlatformValuePropertyDescriptor<T> : PropertyDescriptor
	{
		private PlatformValue<T> mPlatformValue;
		private Platform mPlatform;

		public PlatformValuePropertyDescriptor( PlatformValue<T> value, Platform platform )
			: base( platform.ToString(), null )
		{
			mPlatformValue = value;
			mPlatform = platform;
		}

		public override string DisplayName
		{
			get { return mPlatform.ToString(); }
		}

		/// <summary>
		/// The first EditorAttribute among the value's attributes wins. Its type is resolved by
		/// name and a new editor instance is created on each call. Without one, the editor lookup
		/// is passed to the PlatformValue itself.
		/// </summary>
		public override object GetEditor( Type editorBaseType )
		{
			foreach( Attribute attribute in mPlatformValue.GetAttributes() )
			{
				if( attribute is EditorAttribute )
				{
					Type type = GetTypeFromName( ( (EditorAttribute)attribute ).EditorTypeName );
					return Activator.CreateInstance( type );
				}
			}
			return mPlatformValue.GetEditor( editorBaseType );
		}

		public override AttributeCollection Attributes
		{
			// No attributes
			get { return new AttributeCollection( null ); }
		}

		public override bool CanResetValue( object component )
		{
			return true;
		}

		public override Type ComponentType
		{
			get { return typeof( T ); }
		}

		public override object GetValue( object component )
		{
			return mPlatformValue.GetValue( mPlatform );
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override string Name
		{
			get { return mPlatform.ToString(); }
		}

		public override Type PropertyType
		{
			// Taken from the runtime type of the platform's current value, not from T.
			get { return mPlatformValue.GetValue( mPlatform ).GetType(); }
		}

		public override void ResetValue( object component )
		{
		}

		public override bool ShouldSerializeValue( object component )
		{
			return true;
		}

		/// <summary>
		/// The value is cast to T, which throws InvalidCastException on a mismatch. The slot is
		/// only assigned when it is null or holds a different value, so an unchanged edit writes
		/// nothing.
		/// </summary>
		public override void SetValue( object component, object value )
		{
			T t = (T)value;
			if( mPlatformValue.PlatformValues[mPlatform] == null ||
				!mPlatformValue.PlatformValues[mPlatform].Equals( t ) )
				mPlatformValue.PlatformValues[mPlatform] = t;
		}
	}

	/// <summary>
	/// Keeps tool-tip text per control path. Entries are marked as set by a user (saved to XML) or
	/// by a programmer (kept in memory only, and never replacing a user entry).
	/// </summary>
	public class GlobalToolTips
	{
		///////////
		// Public members
		///////////
		public string XmlFileName { get { return mXmlFileName; } }
		public Output Output { get { return mOutput; } set { mOutput = value; } }
		public Perforce P4 { get { return mP4; } set { mP4 = value; } }
		/// <summary>
		/// The help-message flag is raised only on a real change, so Update rewrites the visible
		/// help tips once.
		/// </summary>
		public Keys EditDialogKeys { get { return mEditDialogKeys; } set { if( mEditDialogKeys != value ) { mEditDialogKeys = value; mHelpMessageChanged = true; } } }
		/// <summary>
		/// Example: the default Alt|RButton gives "Alt+Right Click to edit this tool tip".
		/// </summary>
		public string HelpMessage { get { return KeyToString( mEditDialogKeys ) + cHelpMessageSuffix; } }

		///////////
		// Public methods
		///////////
		public GlobalToolTips( string xmlFileName )
		{
			mXmlFileName = xmlFileName;
			mToolTip.Popup += new PopupEventHandler( mToolTip_Popup );
		}

		/// <summary>
		/// Keys.None keeps the current edit chord. Load runs before the listeners are hooked so
		/// queued controls find the loaded text when Update processes them.
		/// </summary>
		public void Initialize( Control rootControl, Keys editDialogKeys = Keys.None )
		{
			if( editDialogKeys != Keys.None ) mEditDialogKeys = editDialogKeys;
			mRootControl = rootControl;
			Load();
			EnableGlobalListeners( mRootControl );
		}

		/// <summary>
		/// Turning the help message off is one-way: once mHelpMessageDisabled is set, later Update
		/// calls never restore or refresh help tips.
		/// </summary>
		public void Update()
		{
			if( mDisableHelpMessage && !mHelpMessageDisabled )
			{ mHelpMessageDisabled = true; DisableHelpMessage( mRootControl ); }
			if( !mHelpMessageDisabled && mHelpMessageChanged )
			{ mHelpMessageChanged = false; UpdateHelpMessage( mRootControl ); }

			// Process all pending listener events first
			int numControlsToGet = 0;
			Control[] addedControls = null;
			lock( mAddedControls )
				if( mAddedControls.Count > 0 )
				{
					// At most 100 queued controls are handled per call, so a large tree is spread
					// over several calls; 250 queued controls take three calls of 100, 100 and 50.
					// The batch is copied under the lock and processed outside it to keep the lock
					// short.
					numControlsToGet = Math.Min( 100, mAddedControls.Count );
					addedControls = new Control[numControlsToGet];
					mAddedControls.CopyTo( 0, addedControls, 0, numControlsToGet );
					mAddedControls.RemoveRange( 0, numControlsToGet );
				}
			if( addedControls != null )
			{
				foreach( Control control in addedControls )
				{
					string toolTip = GetToolTip( control );
					// The EMPTY marker leaves the control untouched. Stored text is applied. With
					// no entry, the help message is added only if the control has no tip yet and
					// help is still enabled.
					if( toolTip != cEmptyToolTipText )
					{
						if( toolTip != null ) mToolTip.SetToolTip( control, toolTip );
						else if( mToolTip.GetToolTip( control ) == "" && !mHelpMessageDisabled ) mToolTip.SetToolTip( control, HelpMessage );
					}
				}
			}

			// Process any commands from the programmer
			PendingToolTip[] pendingToolTips = null;
			lock( mPendingToolTips )
				if( mPendingToolTips.Count > 0 )
				{
					pendingToolTips = new PendingToolTip[mPendingToolTips.Count];
					mPendingToolTips.CopyTo( pendingToolTips );
					mPendingToolTips.Clear();
				}
			if( pendingToolTips != null )
			{
				// Programmer requests are applied as non-user tips. They do not mark the file
				// dirty and they never replace user-set entries.
				foreach( var ptt in pendingToolTips )
					SetToolTip( ptt.Control, ptt.Text, ptt.Recursive, false );
			}
		}

		public void Save( bool force = false )
		{
			// Dirty is cleared before writing, so a failed write is not retried until another user
			// edit or a forced save.
			if( !force && !mDirty ) return;
			mDirty = false;

			string fileName = XmlFileName;

			// Checkout the file if possible, otherwise clear the read-only flag
			if( mP4 != null && !mP4.CheckOutFile( fileName, GetCurrentChangeList(), false ) )
			{
				// If the checkout fails, the read-only flag is cleared so the write below can
				// still go ahead.
				Output.Add( mOutput, Output.MessageType.Error, "Failed to check out " + fileName );
				FileHelpers.ClearReadOnlyFlag( fileName );
			}

			// Do the save
			TextWriter tw = null;
			try
			{
				tw = new StreamWriter( fileName );
				XmlWriterSettings set = new XmlWriterSettings();
				// Written as a bare fragment without a declaration, so Load can treat the first
				// node as the root.
				set.ConformanceLevel = ConformanceLevel.Fragment;
				set.OmitXmlDeclaration = true;
				set.CloseOutput = true;
				set.NewLineOnAttributes = false;
				set.Indent = true;
				set.IndentChars = "  ";
				XmlWriter xw = XmlWriter.Create( tw, set );

				xw.WriteStartElement( "GlobalToolTips" );
				foreach( var tt in mToolTipDictionary )
				{
					// Only non-empty user-set entries are saved, so programmer tips and EMPTY
					// markers stay out of the file.
					if( tt.Value != null && tt.Value.UserSet && tt.Value.Text != "" )
					{
						xw.WriteStartElement( "ToolTip" );
						xw.WriteAttributeString( "Control", tt.Key );
						xw.WriteAttributeString( "Value", tt.Value.Text );
						xw.WriteEndElement();
					}
				}
				xw.WriteEndElement();
				xw.Close();
				tw.Close();
			}
			catch( Exception e )
			{
				Output.Add( mOutput, Output.MessageType.Error, "Failed to save the global tool tips to " + fileName );
				Output.Add( mOutput, Output.MessageType.LogFile, "Exception in GlobalToolTips.Save(): " + e.ToString() );
			}
			finally
			{
				if( tw != null ) tw.Dispose();
			}
		}

		/// <summary>
		/// Only queues the request. It takes effect on the next Update call.
		/// </summary>
		public void SetProgrammerToolTip( Control control, string toolTip, bool recursive = false )
		{
			lock( mPendingToolTips )
				mPendingToolTips.Add( new PendingToolTip( control, toolTip, recursive ) );
		}

		public void SetNoToolTip( Control control )
		{
			lock( mPendingToolTips )
				mPendingToolTips.Add( new PendingToolTip( control, cEmptyToolTipText, false ) );
		}

		public static bool IsToolTipsFile( string fileName )
		{
			// Case-insensitive suffix test on the file name only.
			return fileName.ToLower().EndsWith( "tool_tips.xml" );
		}

		///////////
		// Private classes/members
		///////////
		private const string cEmptyToolTipText = "EMPTY";
		private const string cHelpMessageSuffix = " to edit this tool tip";
		/// <summary>
		/// Once help-message popups have been shown more than this many times, help messages are
		/// removed.
		/// </summary>
		private const int cMaxNumHelpMessagePopups = 3;

		private class ToolTipDetails
		{
			public bool UserSet = false;
			public string Text = "";
			public ToolTipDetails( string text, bool userSet )
			{
				Text = text;
				UserSet = userSet;
			}
		}

		private class PendingToolTip
		{
			public Control Control;
			public bool Recursive;
			public string Text = "";
			public PendingToolTip() { }
			public PendingToolTip( Control c, string s, bool r ) { Control = c; Text = s; Recursive = r; }
		}

		private Control mRootControl;
		private ToolTip mToolTip = new ToolTip { ShowAlways = true };
		private bool mDirty = false;
		private string mXmlFileName;
		private Output mOutput;
		private Perforce mP4;
		private Dictionary<string, ToolTipDetails> mToolTipDictionary = new Dictionary<string, ToolTipDetails>();
		private List<Control> mAddedControls = new List<Control>();
		private int mNumHelpMessagePopups = 0;
		private bool mDisableHelpMessage = false;
		private bool mHelpMessageDisabled = false;
		private bool mHelpMessageChanged = false;
		private Keys mEditDialogKeys = Keys.Alt | Keys.RButton;
		private List<PendingToolTip> mPendingToolTips = new List<PendingToolTip>();

		///////////
		// Private Methods
		///////////
		private void mToolTip_Popup( object sender, PopupEventArgs e )
		{
			// Counts only popups whose text is a help message. The fourth one pushes the count
			// past 3 and requests the removal that Update performs.
			if( mToolTip.GetToolTip( e.AssociatedControl ).EndsWith( cHelpMessageSuffix ) )
				if( ++mNumHelpMessagePopups > cMaxNumHelpMessagePopups )
					mDisableHelpMessage = true;
		}

		/// <summary>
		/// Recursively clears every help-message tip under the given control. Tips set from stored
		/// text are kept.
		/// </summary>
		private void DisableHelpMessage( Control control )
		{
			if( mToolTip.GetToolTip( control ).EndsWith( cHelpMessageSuffix ) )
				mToolTip.SetToolTip( control, null );
			foreach( Control c in control.Controls )
				DisableHelpMessage( c );
		}

		private void UpdateHelpMessage( Control control )
		{
			if( mToolTip.GetToolTip( control ).EndsWith( cHelpMessageSuffix ) )
				mToolTip.SetToolTip( control, HelpMessage );
			foreach( Control c in control.Controls )
				UpdateHelpMessage( c );
		}

		/// <summary>
		/// A missing file leaves the dictionary as it was. Loaded entries are marked user-set so
		/// Save writes them back.
		/// </summary>
		private void Load()
		{
			string fileName = XmlFileName;

			// Does the file exist?
			try
			{
				if( File.Exists( fileName ) )
				{
					XmlDocument xd = new XmlDocument();
					// With no resolver, external references in the XML are not fetched.
					xd.XmlResolver = null;
					using( System.IO.Stream fileStream = new System.IO.FileStream( fileName, FileMode.Open, FileAccess.Read ) )
					{
						xd.Load( fileStream );
						fileStream.Close();
					}

					// Load the xml into the dictionary
					mToolTipDictionary.Clear();
					if( xd.HasChildNodes )
					{
						XmlNode globalToolTipsNode = xd.FirstChild;
						foreach( XmlNode toolTipNode in globalToolTipsNode.ChildNodes )
						{
							// A ToolTip node missing either attribute, or a duplicate Control key
							// in the Add below, throws and ends in the catch. Entries added before
							// that point stay in the dictionary.
							string control = toolTipNode.Attributes["Control"].InnerText;
							string value = toolTipNode.Attributes["Value"].InnerText;
							if( control != null && value != null )
							{
								mToolTipDictionary.Add( control, new ToolTipDetails( value, true ) );
							}
						}
					}
					mDirty = false;
				}
			}
			catch( Exception e )
			{
				Output.Add( mOutput, Output.MessageType.Error, "Failed to load the global tool tips from " + fileName );
				Output.Add( mOutput, Output.MessageType.LogFile, "Exception in GlobalToolTips.Load(): " + e.ToString() );
			}
		}

		/// <summary>
		/// The dictionary key is the dotted control path. Unchanged text skips the dictionary
		/// update but is still applied to the control.
		/// </summary>
		private void SetToolTip( Control control, string toolTip, bool recursive = false, bool isUserToolTip = true )
		{
			string controlName = GetControlName( control );

			// Add / Modify this tool tip
			if( mToolTipDictionary.ContainsKey( controlName ) )
			{
				ToolTipDetails ttd = mToolTipDictionary[controlName];
				// A programmer tip never overwrites text that a user set.
				if (!isUserToolTip && ttd.UserSet) return;
				if( ttd.Text != toolTip )
				{
					if( isUserToolTip ) mDirty = true;
					mToolTipDictionary[controlName] = new ToolTipDetails( toolTip, isUserToolTip );
				}
			}
			else
			{
				if( isUserToolTip ) mDirty = true;
				mToolTipDictionary.Add( controlName, new ToolTipDetails( toolTip, isUserToolTip ) );
			}

			// Update in-use controls
			if( toolTip != cEmptyToolTipText )
			{
				mToolTip.SetToolTip( control, toolTip );

				// Update all children
				if( recursive && control.HasChildren )
				{
					foreach( Control child in control.Controls )
						SetToolTip( child, toolTip, recursive, isUserToolTip );
				}
			}
		}

		/// <summary>
		/// Hooks the control and all its descendants and queues each for Update. The Contains check
		/// keeps a control from being queued twice.
		/// </summary>
		private void EnableGlobalListeners( Control control )
		{
			control.ControlAdded += new ControlEventHandler( control_ControlAdded );
			control.ControlRemoved += new ControlEventHandler( control_ControlRemoved );
			control.MouseDown += new MouseEventHandler( control_MouseDown );
			lock( mAddedControls )
				if( !mAddedControls.Contains( control ) )
					mAddedControls.Add( control );
			foreach( Control c in control.Controls )
			{
				EnableGlobalListeners( c );
			}
		}

		private void DisableGlobalListeners( Control control )
		{
			control.ControlAdded -= control_ControlAdded;
			control.ControlRemoved -= control_ControlRemoved;
			control.MouseDown -= control_MouseDown;
			foreach( Control c in control.Controls )
			{
				DisableGlobalListeners( c );
			}
		}

		/// <summary>
		/// Only the first pressed button is used, in the order left, right, middle, X1, X2, and the
		/// current modifier keys are added. Right-click with Alt held gives Keys.RButton|Keys.Alt.
		/// </summary>
		private Keys ConvertMouseToMapping( MouseEventArgs args )
		{
			Keys k = Keys.None;
			if( ( args.Button & MouseButtons.Left ) == MouseButtons.Left )
				k |= Keys.LButton;
			else if( ( args.Button & MouseButtons.Right ) == MouseButtons.Right )
				k |= Keys.RButton;
			else if( ( args.Button & MouseButtons.Middle ) == MouseButtons.Middle )
				k |= Keys.MButton;
			else if( ( args.Button & MouseButtons.XButton1 ) == MouseButtons.XButton1 )
				k |= Keys.XButton1;
			else if( ( args.Button & MouseButtons.XButton2 ) == MouseButtons.XButton2 )
				k |= Keys.XButton2;
			k |= Control.ModifierKeys;
			return k;
		}

		/// <summary>
		/// Modifiers are listed in Ctrl, Shift, Alt order. Digit keys drop their leading "D", so
		/// Ctrl|Shift|D5 becomes "Ctrl+Shift+5".
		/// </summary>
		private static string KeyToString( Keys key )
		{
			string s = "";
			if( ( key & Keys.Control ) > 0 ) s += "Ctrl+";
			if( ( key & Keys.Shift ) > 0 ) s += "Shift+";
			if( ( key & Keys.Alt ) > 0 ) s += "Alt+";
			Keys secondaryKey = ( key & Keys.KeyCode );
			if( secondaryKey >= Keys.D0 && secondaryKey <= Keys.D9 )
				s += secondaryKey.ToString().Substring( 1, 1 );
			else if( secondaryKey == Keys.LButton )
				s += "Left Click";
			else if( secondaryKey == Keys.MButton )
				s += "Middle Click";
			else if( secondaryKey == Keys.RButton )
				s += "Right Click";
			else s += secondaryKey.ToString();
			return s;
		}

		private void control_MouseDown( object sender, MouseEventArgs e )
		{
			// The chord must match exactly, so holding an extra modifier does not open the editor.
			if( ConvertMouseToMapping( e ) == mEditDialogKeys )
			{
				Control control = sender as Control;
				if( control != null )
				{
					string name = GetControlName( control );
					string toolTip = GetToolTip( name );
					// Controls marked EMPTY cannot be edited. A control with no entry opens the
					// box with null text.
					if( toolTip != cEmptyToolTipText )
					{
						SimpleTextInputBox box = new SimpleTextInputBox();
						box.Text = "Edit Tool Tip";
						box.InputText = toolTip;
						if( box.ShowDialog() == DialogResult.OK )
						{
							// Saved as a user tip on this control only, which marks the file dirty
							// for the next Save.
							SetToolTip( control, box.InputText, false, true );
						}
						box.Dispose();
					}
				}
			}
		}

		private void control_ControlRemoved( object sender, ControlEventArgs e )
		{
			DisableGlobalListeners( e.Control );
		}
		private void control_ControlAdded( object sender, ControlEventArgs e )
		{
			EnableGlobalListeners( e.Control );
		}

		/// <summary>
		/// Uses Name, then Text, then "tabIndex" plus the tab index, joined to the parent names
		/// with dots. A button with Text "OK" and no Name inside panel1 on MainForm gives
		/// "MainForm.panel1.OK".
		/// </summary>
		private string GetControlName( Control control )
		{
			string name = control.Name;
			if( name == "" )
				name = control.Text;
			if( name == "" )
				name = "tabIndex" + control.TabIndex;
			if( control.Parent == null )
				return name;
			else
			{
				string parentName = GetControlName( control.Parent );
				return parentName + "." + name;
			}
		}

		private string GetToolTip( Control control )
		{
			return GetToolTip( GetControlName( control ) );
		}

		/// <summary>
		/// Returns null when the path has no entry, which callers treat differently from the EMPTY
		/// marker.
		/// </summary>
		private string GetToolTip( string controlName )
		{
			if( mToolTipDictionary.ContainsKey( controlName ) )
				return mToolTipDictionary[controlName].Text;
			else return null;
		}

		private string GetCurrentChangeList()
		{
			// Without Perforce there is no change list, so null is returned.
			if( mP4 == null ) return null;
			return mP4.GetChangeList( "Updated ToolTips" );
		}
	}
}
