/*
 * Marks a property with a flag telling editors whether to edit it as flags; the parameterless form
 * sets true.
 */
using System;

namespace DRARORO
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EditAsFlags : Attribute
    {
        public bool IsEditAsFlags { get; private set; }
        public EditAsFlags()
        {
            IsEditAsFlags = true;
        }
        public EditAsFlags(bool isEditAsFlags)
        {
            IsEditAsFlags = isEditAsFlags;
        }
    }
}
