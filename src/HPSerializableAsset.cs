/*
 * AMP.HPSerializableAsset: the class that a few data classes' drop-down attributes name. It holds only
 * the providers those attributes call, each building its list with the main window's drop-down sources
 * (MainForm.DropDowns.cs).
 */
using System.Collections.Generic;
using System.Reflection;
using DG2Editor;

namespace AMP
{
    public static class HPSerializableAsset
    {
        #region Drop-Down Lists
        /// <summary>
        /// The program keeps no curve files: the curve the settings save under (mSaveAsFilename) and the current value.
        /// </summary>
        public static List<string> GetCurveEditorCurveNames(PropertyInfo property, object owningObject, int index)
        {
            List<string> names = new List<string> { MainForm.GetMemberValue(owningObject, "mSaveAsFilename") as string };
            return MainForm.GetChoices(names, property, owningObject, index);
        }

        /// <summary>The network layer (DRARORONetworkHost) runs over ENet only: "ENet" and the current value.</summary>
        public static List<string> GetNetworkHostProvider(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(new string[] { "ENet" }, property, owningObject, index);
        }

        /// <summary>The particle effect assets under the asset root, by name.</summary>
        public static List<string> GetParticleEffectNames(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetParticleEffectNames(property, owningObject, index);
        }
        #endregion
    }
}
