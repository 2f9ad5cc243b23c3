/*
 * Attribute, allowed on properties only, that keeps the one Type passed to its constructor and
 * hands it back unchanged through GetEditorType.
 */
using System;

namespace DRARORO.Code.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ArrayElementEditorAttribute
        : Attribute
    {
        #region variables

        Type mEditorType;

        #endregion

        #region functions

        public ArrayElementEditorAttribute(Type editorType)
        {
            mEditorType = editorType;
        }

        public Type GetEditorType()
        {
            return mEditorType;
        }

        #endregion
    }
}
