using System;

namespace DRARORO
{
	/// <summary>
	/// Marks a list property whose new elements may be of any subclass of the element type: the editor asks which.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SelectableType : Attribute
	{
		public bool IsSelectableType { get { return true; } }
	}
}
