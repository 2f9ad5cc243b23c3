/*
 * The main window's drop-down providers: the static functions that the data classes'
 * DropDownListFunction attributes name (DropDownListEditor finds them by class and function name).
 * Each builds its list from what the program holds: the assets of one type under the asset root, the
 * texture files there, the item icon overlays, the string table file, or the owning object's own
 * lists. Every list also holds the property's current value, so that a value the list does not
 * offer (a renamed asset, a bone only the engine knows) is shown and kept when the asset is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using DRARORO;

namespace DG2Editor
{
    public partial class MainForm
    {
        #region Constants
        /// <summary>
        /// The string table in the asset root: &lt;StringTable&gt;&lt;String Key="id"&gt;text&lt;/String&gt;...&lt;/StringTable&gt;.
        /// </summary>
        public const string cStringTableFileName = "string_table.xml";

        /// <summary>The texture file types the engine reads (the image formats the file-name editors offer).</summary>
        private static readonly string[] sTextureExtensions = { ".dds", ".tga", ".png", ".jpg", ".tiff", ".cubdds", ".3dds", ".gtf" };
        #endregion

        #region Drop-Down Lists
        /// <summary>The materials the block supports: the owner's hidden mMaterialNames list.</summary>
        public static List<string> GetBlockSupportedMaterials(PropertyInfo property, object owningObject, int index)
        {
            return GetChoices(GetMemberStrings(owningObject, "mMaterialNames"), property, owningObject, index);
        }

        /// <summary>Only the model file, read by the engine, holds the bone names: the current value.</summary>
        public static List<string> GetBoneNames(PropertyInfo property, object owningObject, int index)
        {
            return GetChoices(new string[0], property, owningObject, index);
        }

        /// <summary>The particle effect assets (*.hpx) under the asset root, by name.</summary>
        public static List<string> GetParticleEffectNames(PropertyInfo property, object owningObject, int index)
        {
            return GetChoices(FindAssetNames(typeof(HPParticleEffectData), null), property, owningObject, index);
        }

        /// <summary>The texture files under the asset root in a folder (or with a name) starting with "lut".</summary>
        public static List<string> GetLUTTextures(PropertyInfo property, object owningObject, int index)
        {
            return GetChoices(FindTextures("lut"), property, owningObject, index);
        }

        /// <summary>The texture files under the asset root in a folder (or with a name) starting with "skybox".</summary>
        public static List<string> GetSkyboxTextures(PropertyInfo property, object owningObject, int index)
        {
            return GetChoices(FindTextures("skybox"), property, owningObject, index);
        }

        /// <summary>The biome description assets (*.bio) under the asset root, by name.</summary>
        public static List<string> GetBiomeChoices(PropertyInfo property, object owningObject, int index)
        {
            return GetChoices(FindAssetNames(typeof(BiomeDescription), null), property, owningObject, index);
        }

        /// <summary>The road description assets (*.road) under the asset root, by name.</summary>
        public static List<string> GetRoadMaterials(PropertyInfo property, object owningObject, int index)
        {
            return GetChoices(FindAssetNames(typeof(RoadDescription), null), property, owningObject, index);
        }

        /// <summary>The string table's keys, each with its text (shown as the entry's tool tip).</summary>
        public static List<HPStringPair> GetStringTableValues(PropertyInfo property, object owningObject, int index)
        {
            Dictionary<string, string> table = ReadStringTable();
            return GetChoices(table.Keys, property, owningObject, index).ConvertAll(delegate(string key)
            {
                HPStringPair pair = new HPStringPair();
                pair.mKey = key;
                pair.mValue = table.ContainsKey(key) ? table[key] : "";
                return pair;
            });
        }
        #endregion

        #region Drop-Down Sources
        /// <summary>
        /// The one list every provider returns: the names given, without blanks or repeats, with the
        /// property's current value (for a list element, the element at index), sorted.
        /// </summary>
        internal static List<string> GetChoices(IEnumerable<string> names, PropertyInfo property, object owningObject, int index)
        {
            List<string> choices = new List<string>();
            object value = (property == null || owningObject == null) ? null : property.GetValue(owningObject, null);
            IList list = value as IList;
            if (list != null && index >= 0)
                value = index < list.Count ? list[index] : null;
            foreach (string name in new List<string>(names) { value as string })
            {
                if (!string.IsNullOrEmpty(name) && !choices.Contains(name))
                    choices.Add(name);
            }
            choices.Sort(StringComparer.OrdinalIgnoreCase);
            return choices;
        }

        /// <summary>
        /// The names of the assets of a type under the asset root: the member that names each asset
        /// (e.g. mTowerTypeName) when given and set, otherwise the file name without the type's extension.
        /// </summary>
        internal static List<string> FindAssetNames(Type assetType, string memberName)
        {
            List<string> names = new List<string>();
            string extension = GetAssetFileEnding((HPSerializable)Activator.CreateInstance(assetType));
            foreach (string file in FindFiles(extension))
            {
                HPSerializable asset = null;
                bool isXml, needsSave;
                string name = memberName == null || !LoadAssetFile(file, assetType, out asset, out isXml, out needsSave) ? null : GetMemberValue(asset, memberName) as string;
                names.Add(string.IsNullOrEmpty(name) ? Path.GetFileName(file).Substring(0, Path.GetFileName(file).Length - extension.Length) : name);
            }
            return names;
        }

        /// <summary>
        /// The item feature choices for an icon overlay prefix (b, c, p, t, v): "0:off", then "N:&lt;prefix&gt;0N"
        /// for each overlay &lt;prefix&gt;0N.tga found where ItemDescription's icon code loads them
        /// (Content/Steam/ItemIcons/IconTemplates beside the Assets folder holding the asset root, or in the root).
        /// </summary>
        internal static List<string> FindItemFeatures(string prefix)
        {
            int assets = sAssetRoot.IndexOf("Assets", StringComparison.InvariantCultureIgnoreCase);
            string iconFolder = Path.Combine(assets < 0 ? sAssetRoot : sAssetRoot.Substring(0, assets), "Content", "Steam", "ItemIcons", "IconTemplates");
            List<string> features = new List<string> { "0:off" };
            for (int digit = 1; digit <= 9; ++digit)
            {
                if (File.Exists(Path.Combine(iconFolder, prefix + "0" + digit + ".tga")))
                    features.Add(digit + ":" + prefix + "0" + digit);
            }
            return features;
        }

        /// <summary>The texture files under the asset root (root-relative, as the file-name editor stores them) with a folder or file name starting with the word.</summary>
        private static List<string> FindTextures(string word)
        {
            List<string> textures = new List<string>();
            foreach (string file in FindFiles(sTextureExtensions))
            {
                string relative = FileHelpers.RemoveRootPath(file, sAssetRoot);
                foreach (string part in relative.Split('/', '\\'))
                {
                    if (part.StartsWith(word, StringComparison.OrdinalIgnoreCase) && !textures.Contains(relative))
                        textures.Add(relative);
                }
            }
            return textures;
        }

        /// <summary>The files under the asset root whose names end with one of the extensions (any case), in one pass over the folders.</summary>
        private static List<string> FindFiles(params string[] extensions)
        {
            List<string> files = new List<string>();
            if (Directory.Exists(sAssetRoot))
            {
                foreach (string file in Directory.GetFiles(sAssetRoot, "*", SearchOption.AllDirectories))
                {
                    foreach (string extension in extensions)
                    {
                        if (file.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                        {
                            files.Add(file);
                            break;
                        }
                    }
                }
            }
            return files;
        }

        /// <summary>The string table file's entries, key to text; empty when there is no string table.</summary>
        private static Dictionary<string, string> ReadStringTable()
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            string fileName = Path.Combine(sAssetRoot, cStringTableFileName);
            if (!File.Exists(fileName))
                return table;
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            foreach (XmlElement entry in document.SelectNodes("/StringTable/String"))
                table[entry.GetAttribute("Key")] = entry.InnerText;
            return table;
        }

        /// <summary>The strings of an object's list member (e.g. a block's hidden mMaterialNames).</summary>
        private static List<string> GetMemberStrings(object owner, string memberName)
        {
            List<string> strings = new List<string>();
            IEnumerable values = GetMemberValue(owner, memberName) as IEnumerable;
            if (values != null)
            {
                foreach (object value in values)
                    strings.Add(value as string);
            }
            return strings;
        }

        /// <summary>The value of an object's public property, or null when the object or property is missing.</summary>
        internal static object GetMemberValue(object owner, string memberName)
        {
            PropertyInfo member = owner == null ? null : owner.GetType().GetProperty(memberName);
            return member == null ? null : member.GetValue(owner, null);
        }
        #endregion
    }
}
