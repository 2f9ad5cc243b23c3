/*
 * The main window's source control, when the SourceControl setting is on: a Perforce client made at
 * start and handed to the tool tips; a saved file is checked out before it is written (or added after,
 * when new) in the program's changelist.
 */
using System;
using DRARORO;

namespace DG2Editor
{
    public partial class MainForm
    {
        private const string cChangelistDescription = "Editor changes";
        private Perforce mP4;

        public Perforce P4 { get { return mP4; } }

        #region Source Control
        private void StartSourceControl()
        {
            if (!mSettings.SourceControl)
                return;
            mP4 = new Perforce();
            mP4.Output = mOutput;
            mP4.UpdateClientAndUser();
            mP4.OnDisconnected += delegate { Output.Add(mOutput, Output.MessageType.Warning, "Source control server disconnected"); };
            mP4.OnReconnected += delegate { Output.Add(mOutput, Output.MessageType.Information, "Source control server reconnected"); };
            mToolTips.P4 = mP4;
            Output.Add(mOutput, Output.MessageType.Information, "Source control: client " + mP4.Client + ", user " + mP4.User);
        }

        private void PrepareSourceControl(string fileName, bool isNew)
        {
            if (mP4 != null && !isNew && !mP4.CheckOutFile(fileName, mP4.GetChangeList(cChangelistDescription), true))
                FileHelpers.ClearReadOnlyFlag(fileName);
        }

        private void FinishSourceControl(string fileName, bool isNew)
        {
            if (mP4 != null && isNew)
                mP4.AddFile(fileName, mP4.GetChangeList(cChangelistDescription), true);
        }
        #endregion
    }
}
