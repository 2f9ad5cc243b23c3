/*
 * AMP.FormMain: the class that most data classes' drop-down attributes name. The program has no form
 * of this name; this static class holds only the providers those attributes call, each building its
 * list with the main window's drop-down sources (MainForm.DropDowns.cs).
 */
using System.Collections.Generic;
using System.Reflection;
using DG2Editor;
using DRARORO;

namespace AMP
{
    public static class FormMain
    {
        #region Drop-Down Lists
        /// <summary>The string table's keys, each with its text.</summary>
        public static List<HPStringPair> GetStringTableValues(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetStringTableValues(property, owningObject, index);
        }

        /// <summary>The particle effect assets under the asset root, by name.</summary>
        public static List<string> GetParticleEffectNames(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetParticleEffectNames(property, owningObject, index);
        }

        /// <summary>The tower type names (mTowerTypeName) of the tower assets under the asset root.</summary>
        public static List<string> GetTowerTypeNames(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindAssetNames(typeof(TowerDescription), "mTowerTypeName"), property, owningObject, index);
        }

        /// <summary>The aura assets (*.aura) under the asset root, by name.</summary>
        public static List<string> GetAuraNames(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindAssetNames(typeof(HPAuraDescription), null), property, owningObject, index);
        }

        /// <summary>The mob names (mMobName, the name level scripts use) of the mob assets under the asset root.</summary>
        public static List<string> GetMobNames(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindAssetNames(typeof(MobDescription), "mMobName"), property, owningObject, index);
        }

        /// <summary>The mission ids: each mission asset's mName (the name used to refer to it), else its file name.</summary>
        public static List<string> GetMissionIds(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindAssetNames(typeof(MissionDescription), "mName"), property, owningObject, index);
        }

        /// <summary>The campaign ids (mId) of the campaign assets under the asset root.</summary>
        public static List<string> GetCampaignIds(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindAssetNames(typeof(CampaignDescription), "mId"), property, owningObject, index);
        }

        /// <summary>The chapter ids (mId) and the mission ids, the parents a mission may appear within.</summary>
        public static List<string> GetChapterAndMissionIds(PropertyInfo property, object owningObject, int index)
        {
            List<string> ids = MainForm.FindAssetNames(typeof(ChapterDescription), "mId");
            ids.AddRange(MainForm.FindAssetNames(typeof(MissionDescription), "mName"));
            return MainForm.GetChoices(ids, property, owningObject, index);
        }

        /// <summary>The buff bonus features: "0:off" and one per b0N.tga icon overlay.</summary>
        public static List<string> GetBuffBonus(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindItemFeatures("b"), property, owningObject, index);
        }

        /// <summary>The core affecting features: "0:off" and one per c0N.tga icon overlay.</summary>
        public static List<string> GetCoreAffecting(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindItemFeatures("c"), property, owningObject, index);
        }

        /// <summary>The projectile type features: "0:off" and one per p0N.tga icon overlay.</summary>
        public static List<string> GetProjectileType(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindItemFeatures("p"), property, owningObject, index);
        }

        /// <summary>The target priority features: "0:off" and one per t0N.tga icon overlay.</summary>
        public static List<string> GetTargetPriority(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindItemFeatures("t"), property, owningObject, index);
        }

        /// <summary>The versus bonus features: "0:off" and one per v0N.tga icon overlay.</summary>
        public static List<string> GetVersusBonus(PropertyInfo property, object owningObject, int index)
        {
            return MainForm.GetChoices(MainForm.FindItemFeatures("v"), property, owningObject, index);
        }
        #endregion
    }
}
