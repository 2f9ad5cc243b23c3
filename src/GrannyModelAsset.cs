/*
 * AMP.GrannyModelAsset: the model-asset class that the model instance's attached effects name for their
 * bone drop-down. It holds only that provider.
 */
using System.Collections.Generic;
using System.Reflection;
using DG2Editor;

namespace AMP
{
    public static class GrannyModelAsset
    {
        #region Drop-Down Lists
        /// <summary>Only the model file, read by the engine, holds the bone names: the current value.</summary>
        public static List<string> GetBoneNames(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetBoneNames(property, owningObject, index);
        }
        #endregion
    }
}
