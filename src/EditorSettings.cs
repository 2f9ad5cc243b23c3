using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace DRARORO
{
    /// <summary>
    /// The program's settings: appSettings of Editor.exe.config, each overridden by a Name=value argument on the
    /// command line.
    /// </summary>
    public class EditorSettings
    {
        #region Member Variables
        private Dictionary<string, string> mValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Constructor
        public EditorSettings(string[] args)
        {
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                mValues[key] = ConfigurationManager.AppSettings[key];
            }
            foreach (string arg in args ?? new string[0])
            {
                int split = arg.IndexOf('=');
                if (split > 0)
                {
                    mValues[arg.Substring(0, split).TrimStart('-', '/')] = arg.Substring(split + 1);
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>The folder holding the assets; the current folder by default.</summary>
        public string AssetRoot { get { string root = Get("AssetRoot", ""); return Path.GetFullPath(root == "" ? "." : root); } }
        public string EngineExe { get { return Get("EngineExe", ""); } }
        public string EngineArgs { get { return Get("EngineArgs", ""); } }
        public string EngineMachine { get { return Get("EngineMachine", "localhost"); } }
        public ushort EnginePort { get { ushort port; return ushort.TryParse(Get("EnginePort", ""), out port) ? port : EngineInterface.cDefaultPort; } }
        public bool SourceControl { get { return Get("SourceControl", "false").Equals("true", StringComparison.OrdinalIgnoreCase); } }
        #endregion

        private string Get(string key, string defaultValue)
        {
            string value;
            return mValues.TryGetValue(key, out value) && value != null ? value : defaultValue;
        }
    }
}
