/*
 * Marks a property with the value editor type for its array elements; the constructor stores the
 * type and GetEditorType returns it unchanged.
 */
using System;
using System.Windows.Forms;

namespace DRARORO
{
	/// <summary>
	/// Attribute indicating that the array elements are editable via a particular DRARORO.ValueEditor
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ArrayElementEditorAttribute : Attribute
	{
		private Type mEditorType;

		public ArrayElementEditorAttribute(Type editorType)
		{
			mEditorType = editorType;
		}

		public Type GetEditorType()
		{
			return mEditorType;
		}
	}
}//namespace DRARORO
