/*
 * Wraps one TextureFormatEnum so it can be picked from a drop-down and compared by value. Equals
 * and GetHashCode use only the enum, so two instances holding the same format are interchangeable
 * as dictionary values or unset markers. Setting Value to a different format raises the static
 * ValueChanged event with the old and new values.
 */
using System;
using System.Collections.Generic;

namespace DRARORO
{
	public class TextureFormatValue : IDropDownListElement
	{
		private TextureFormatEnum mValue = TextureFormatEnum.Default;

		public TextureFormatValue()
		{
		}

		public TextureFormatValue(TextureFormatEnum value)
		{
			mValue = value;
		}

		/// <summary>
		/// Compare the value, not the reference
		/// </summary>
		public override bool Equals(object obj)
		{
			TextureFormatValue other = obj as TextureFormatValue;
			return other != null && mValue.Equals( other.mValue );
		}

		public override int GetHashCode()
		{
			return mValue.GetHashCode();
		}

		public override string ToString()
		{
			return GetFriendlyName( mValue );
		}

		public TextureFormatEnum Value
		{
			get
			{
				return mValue;
			}
			set
			{
				// Assigning the value already held raises nothing.
				if ( mValue != value )
				{
					ValueChangedEventArgs changedArgs = new ValueChangedEventArgs();
					changedArgs.OldValue = mValue;
					changedArgs.NewValue = value;

					mValue = value;

					if ( ValueChanged != null )
					{
						ValueChanged( this, changedArgs );
					}
				}
			}
		}

		/// <summary>
		/// Because the event is static, every subscriber hears about changes on every instance, and
		/// the sender identifies which instance changed.
		/// </summary>
		public static event EventHandler ValueChanged;

		public static string GetFriendlyName(TextureFormatEnum value)
		{
			switch (value)
			{
				case TextureFormatEnum.DefaultNoAlpha: return "Compressed No Alpha";
				case TextureFormatEnum.DefaultAlpha: return "Compressed With Alpha";
				case TextureFormatEnum.dxt1c: return "DXT with no alpha (dxt1c)";
				case TextureFormatEnum.dxt1a: return "DXT with 1 bit alpha (dxt1a)";
				case TextureFormatEnum.dxt3: return "DXT with 4 bit alpha (dxt3)";
				case TextureFormatEnum.dxt5: return "DXT with interpolated 4 bit alpha (dxt5)";
				case TextureFormatEnum.oglpvrtc2: return "PVR with 2 bits per pixel (iOS)";
				case TextureFormatEnum.oglpvrtc4: return "PVR with 4 bits per pixel (iOS)";
				case TextureFormatEnum.ogl4444: return "u4444 (iOS)";
				// A format without a case falls back to its enum member name.
				default: return value.ToString();
			}
		}

		///	IDropDownListElement interface methods
		public object[] GetDropDownListItems()
		{
			List<string> itemList = new List<string>();

			Array values = Enum.GetValues(typeof(TextureFormatEnum));

			foreach (var value in values)
			{
				itemList.Add(GetFriendlyName((TextureFormatEnum)value));
			}

			return itemList.ToArray();
		}

		public void SetSelectedIndex(int index)
		{
			// Index i maps to the i-th entry of Enum.GetValues, the same order
			// GetDropDownListItems lists names in; an index outside that range throws
			// IndexOutOfRangeException.
			Array values = Enum.GetValues(typeof(TextureFormatEnum));
			this.Value = (TextureFormatEnum)values.GetValue(index);
		}
	}
}
