/*
 * Keeps one value per platform plus a value under Platform.Default. A platform's value falls back
 * to the default whenever its own entry is missing, null or equal to UnsetValue. Construction
 * fills every supported platform with UnsetValue and then sets the default. For XmlSerializer the
 * dictionary is exposed as an array of Pair objects, and through ICustomTypeDescriptor one child
 * property is listed per non-default platform. TextureFormat specializes this for texture formats
 * and routes drop-down editing to the default value.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRARORO
{
	///	Defines a serializable container for a value that is globally defined as well as per platform
	[Editor(typeof(TypeEditorDropDownList), typeof(UITypeEditor))]
	public class TextureFormat : PlatformValue<TextureFormatValue>, IDropDownListElement
	{
		/// <summary>
		/// Returns a fresh object on each call; comparisons against it still work because
		/// TextureFormatValue compares by enum value.
		/// </summary>
		override public TextureFormatValue UnsetValue { get { return new TextureFormatValue( TextureFormatEnum.Default ); } }
		override public TextureFormatValue InitialValue { get { return new TextureFormatValue( TextureFormatEnum.DefaultAlpha ); } }

		public override string GetFriendlyName(TextureFormatValue value)
		{
			return TextureFormatValue.GetFriendlyName( value.Value );
		}

		public string GetName( Platform platform )
		{
			TextureFormatEnum value = GetValue(platform).Value;
			return Enum.GetName( typeof( TextureFormatEnum ), value );
		}

		///	IDropDownListElement interface methods
		public object[] GetDropDownListItems()
		{
			// Drop-down edits change only the Default platform's value and leave per-platform
			// entries untouched.
			IDropDownListElement element = DefaultValue as IDropDownListElement;
			return element.GetDropDownListItems();
		}

		public void SetSelectedIndex(int index)
		{
			IDropDownListElement element = DefaultValue as IDropDownListElement;
			element.SetSelectedIndex(index);
		}
	}

	///	Defines a serializable container for a value that is globally defined as well as per platform
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class PlatformValue<T> : ICustomTypeDescriptor
	{
		public static event EventHandler ValueChanged;

		///	Dictionary of values for each platform
		protected Dictionary<Platform, T> mPlatformValues = new Dictionary<Platform, T>();

		abstract public T UnsetValue { get; }
		abstract public T InitialValue { get; }

		public PlatformValue( T defaultValue )
		{
			InitializePlatformValues( defaultValue );
		}

		public PlatformValue()
		{
			// InitialValue and UnsetValue are virtual and called here from the base constructor,
			// so overrides must not depend on fields that a derived constructor sets.
			InitializePlatformValues( InitialValue );
		}

		private void InitializePlatformValues( T defaultValue )
		{

			foreach ( Platform platform in Platforms.GetValues( PlatformValueSettings.SupportedPlatforms ) )
			{
				if ( !mPlatformValues.ContainsKey( platform ) )
				{
					mPlatformValues.Add( platform, UnsetValue );
				}
			}

			// The indexer adds Platform.Default if the supported list lacked it, or otherwise
			// replaces its UnsetValue.
			mPlatformValues[Platform.Default] = defaultValue;
		}

		public bool IsUnset( Platform platform )
		{
			// The dictionary indexer throws KeyNotFoundException for a platform that was never
			// added; a null entry counts as unset.
			if ( mPlatformValues[platform] != null )
				return ( mPlatformValues[platform].Equals( UnsetValue ) );

			return true;
		}

		public T GetValue( Platform platform )
		{
			if ( mPlatformValues.ContainsKey( platform ) )
			{
				// Example: if Default holds DefaultAlpha and a platform holds TextureFormat's
				// unset value, the Default enum, this returns the DefaultAlpha object.
				if ( mPlatformValues[platform] == null || mPlatformValues[platform].Equals( UnsetValue ) )
				{
					return mPlatformValues[Platform.Default];
				}
				else
				{
					return mPlatformValues[platform];
				}
			}

			// A platform that is absent from the dictionary also resolves to the default.
			return DefaultValue;
		}

		public void SetValue( Platform platform, T value )
		{
			mPlatformValues[platform] = value;
		}

		public virtual string GetFriendlyName(T value)
		{
			return value.ToString();
		}

		[XmlIgnore]
		public T DefaultValue
		{
			get
			{
				return mPlatformValues[Platform.Default];
			}
			set
			{
				mPlatformValues[Platform.Default] = value;
			}
		}

		public override string ToString()
		{
			return GetFriendlyName( DefaultValue );
		}

		[XmlIgnore]
		public Dictionary<Platform, T> PlatformValues
		{
			get
			{
				return mPlatformValues;
			}
			set
			{
				mPlatformValues = value;
			}
		}

		/// <summary>
		/// XmlSerializer cannot handle a Dictionary, so the values are flattened into Pair
		/// elements; the getter builds a new array on every call.
		/// </summary>
		[XmlArray("PlatformValues")]
		[XmlArrayItem("PlatformValue")]
		[Browsable(false)]
		public Pair[] SerializedValues
		{
			get
			{
				List<Pair> list = new List<Pair>();

				foreach ( KeyValuePair<Platform, T> kvp in mPlatformValues )
				{
					Pair pair = new Pair();
					pair.Platform = kvp.Key;
					pair.Value = kvp.Value;
					list.Add( pair );
				}

				return list.ToArray();
			}

			set
			{
				// Merges into the existing dictionary instead of clearing it, so platforms the
				// constructor created but the file omits stay at UnsetValue.
				foreach ( Pair pair in value )
				{
					if ( mPlatformValues.ContainsKey( pair.Platform ) )
					{
						mPlatformValues[pair.Platform] = pair.Value;
					}
					else
					{
						mPlatformValues.Add( pair.Platform, pair.Value );
					}
				}
			}
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName( this, true );
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes( this, true );
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName( this, true );
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter( this, true );
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent( this, true );
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty( this, true );
		}

		public object GetEditor( Type editorBaseType )
		{
			return TypeDescriptor.GetEditor( this, editorBaseType, true );
		}

		public EventDescriptorCollection GetEvents( Attribute[] attributes )
		{
			return TypeDescriptor.GetEvents( this, attributes, true );
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents( this, true );
		}

		public object GetPropertyOwner( PropertyDescriptor pd )
		{
			return this;
		}

		public PropertyDescriptorCollection GetProperties( Attribute[] attributes )
		{
			// The attribute filter is ignored, and the same per-platform list is always returned.
			return GetProperties();
		}

		public PropertyDescriptorCollection GetProperties()
		{
			PropertyDescriptorCollection propertyCollection = new PropertyDescriptorCollection( null );

			//add a property descriptor for every platform but the default
			foreach ( KeyValuePair<Platform, T> kvp in mPlatformValues )
			{
				// Default is left out of the child list; ToString reports the default value
				// instead.
				if ( kvp.Key != Platform.Default )
				{
					PlatformValuePropertyDescriptor<T> pd = new PlatformValuePropertyDescriptor<T>( this, kvp.Key );
					propertyCollection.Add( pd );
				}
			}

			return propertyCollection;
		}

		///	Define a serializable pair that stores Platform and T
		public class Pair
		{
			private Platform mPlatform;

			/// <summary>
			/// Platform is stored as an XML attribute and Value as a child element.
			/// </summary>
			[XmlAttribute]
			public Platform Platform
			{
				get
				{
					return mPlatform;
				}
				set
				{
					mPlatform = value;
				}
			}

			private T mValue;

			public T Value
			{
				get
				{
					return mValue;
				}
				set
				{
					mValue = value;
				}
			}
		}
	}
}
