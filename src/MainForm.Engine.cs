/*
 * The main window's engine link: the engine launched in the engine window, the connection to the
 * engine machine and port of the settings, its replies and events written to the output window, the
 * open asset sent to the engine on every edit and reloaded there on save, and the engine's copy of
 * the open asset (GetSerializedData) loaded back into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRARORO;

namespace DG2Editor
{
    public partial class MainForm
    {
        private string mEngineState;

        #region Engine
        private void StartEngine()
        {
            EngineInterface.OnConnected += EngineInterface_OnConnected;
            EngineInterface.OnDisconnected += EngineInterface_OnDisconnected;
            EngineInterface.DebugOutputReceived += EngineInterface_DebugOutputReceived;
            EngineInterface.CommandMessageReceived += EngineInterface_CommandMessageReceived;
            EngineInterface.BinaryMessageReceived += EngineInterface_BinaryMessageReceived;
            if (mSettings.EngineExe != "")
                mEngineWindow.LaunchEngine(mSettings.EngineExe, mSettings.EngineArgs, sAssetRoot);
            mEngineWindow.UpdateLabel();
            try
            {
                EngineInterface.OpenConnection(mSettings.EngineMachine, mSettings.EnginePort);
            }
            catch (Exception e)
            {
                Output.Add(mOutput, Output.MessageType.Error, "Can't open the engine link: " + e.Message);
            }
        }

        private void UpdateEngine()
        {
            try
            {
                foreach (StringMessage message in EngineInterface.Update())
                    Output.Add(mOutput, Output.MessageType.Information, "Engine " + message.SourceMachine + ": " + message.Message);
            }
            catch (Exception e)
            {
                Output.Add(mOutput, Output.MessageType.Error, "Engine link: " + e.Message);
            }
            string state = EngineInterface.GetConnectionStateString(mSettings.EngineMachine, mSettings.EnginePort);
            if (state != mEngineState)
                Output.Add(mOutput, Output.MessageType.Information, "Engine link: " + state);
            mEngineState = state;
            mEngineStatus.Text = "Engine " + mSettings.EngineMachine + ":" + mSettings.EnginePort + " " + state;
            mEngineStatus.ForeColor = EngineInterface.GetConnectionStateColor(mSettings.EngineMachine, mSettings.EnginePort);
        }

        /// <summary>The name the engine knows the open asset by: its path under the asset root.</summary>
        private string EngineFileName
        {
            get { return mAssetFileName == null ? "" : FileHelpers.RemoveRootPath(mAssetFileName, sAssetRoot); }
        }

        /// <summary>Every edit sends the open asset to the engine.</summary>
        private void AssetChanged()
        {
            byte[] data;
            if (mAsset != null && mAssetFileName != null && EngineInterface.NumActiveConnections > 0 && HPSerializable.ExportToBinaryBytes(mAsset, out data))
                EngineInterface.SerializeClass(EngineFileName, data);
        }

        /// <summary>A saved asset is reloaded by the engine.</summary>
        private void AssetSaved()
        {
            if (EngineInterface.NumActiveConnections > 0)
                EngineInterface.ReloadAssets(new List<string> { EngineFileName });
        }

        private void EngineInterface_OnConnected(EngineInterface.ConnectdEventArgs e)
        {
            Output.Add(mOutput, Output.MessageType.Information, "Engine connected");
            RequestEngineCopy();
        }

        private void EngineInterface_OnDisconnected(EngineInterface.ConnectdEventArgs e)
        {
            Output.Add(mOutput, Output.MessageType.Warning, "Engine disconnected");
        }

        private void EngineInterface_DebugOutputReceived(EngineInterface.MessageReceivedEventArgs e)
        {
            Output.Add(mOutput, Output.MessageType.Debug, "Engine: " + e.Text.TrimEnd('\0', '\r', '\n'));
        }

        private void EngineInterface_CommandMessageReceived(EngineInterface.MessageReceivedEventArgs e)
        {
            Output.Add(mOutput, Output.MessageType.Information, "Engine command: " + e.Text + " (" + e.Data.Length + " bytes)");
        }

        /// <summary>Asks the engine for its copy of the open asset.</summary>
        private void RequestEngineCopy()
        {
            if (mAsset != null && mAssetFileName != null && EngineInterface.NumActiveConnections > 0)
                EngineInterface.GetSerializedClass(EngineFileName);
        }

        /// <summary>GetSerializedData: the engine's copy of the open asset (the one asked for), loaded into it.</summary>
        private void EngineInterface_BinaryMessageReceived(EngineInterface.MessageReceivedEventArgs e)
        {
            if (e.Type != EngineInterface.BinaryMessageType.GetSerializedData || mAsset == null)
                return;
            HPSerializable asset = mAsset;
            if (!HPSerializable.ImportFromBinaryBytes(ref asset, e.Data))
            {
                Output.Add(mOutput, Output.MessageType.Error, "The engine's copy of " + EngineFileName + " could not be read");
                return;
            }
            if (mPropertiesWindow.Root != null)
                mPropertiesWindow.Root.UpdateFormFromValues();
            Output.Add(mOutput, Output.MessageType.Information, "Loaded the engine's copy of " + EngineFileName);
        }
        #endregion
    }
}
