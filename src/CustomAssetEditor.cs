/*
 * Tells the caller whether an asset type opens in an external editor and fills in the description
 * and editor name by reference; only MissionScriptDescription qualifies.
 */
using System;
using System.Windows.Forms;
using FreeImageAPI;

namespace DRARORO
{
	// Class for handling custom asset editors.
	public class CustomAssetEditor
	{
		// Return true if the passed type should be viewed in an external editor.
		public static bool IsExternalEditorType(Type serializedDataType, ref string description, ref string editorName)
		{
			if (serializedDataType == typeof(MissionScriptDescription))
			{
				description = "The current asset is a mission. You can edit it in the editor.";
				editorName = "";
				return true;
			}

			// For any other type, both ref arguments are left unchanged.
			return false;
		}
	}
}
