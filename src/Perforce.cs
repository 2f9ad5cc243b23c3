/*
 * Wraps the p4 command line for one workspace. Each operation runs a p4 process or a cmd pipeline,
 * passes its stderr to VerifyConnection and scans stdout for known phrases to decide success.
 * UpdateClientAndUser reads the client and user names from p4 set, and HasValidClientAndUser uses
 * them to guard most operations. Clearing Enabled stops most operations too. Caught exceptions are
 * reported through Output instead of being thrown. GetChangeList caches a pending changelist by
 * description, finding it with ChangelistExists or making it with CreateChangelist.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Windows.Forms;

namespace DRARORO
{
    public class Perforce
    {
        /// <summary>
        /// Raised only when the connection state flips, as tracked by VerifyConnection.
        /// </summary>
        public event EventHandler OnDisconnected;
        public event EventHandler OnReconnected;

		public string Client { get { return mClient; } }
		public string User { get { return mUser; } }
		public Output Output { get { return mOutput; } set { mOutput = value; } }
		public bool Enabled { get { return mEnabled; } set { mEnabled = value; } }
		
		/// <summary>
		/// Both names start as the "unknown" sentinel and fall back to it whenever p4 set output
		/// lacks them; the HasValid checks compare against it.
		/// </summary>
		private string mClient = InvalidClient;
		private const string InvalidClient = "unknown";
		private string mUser = InvalidUser;
		private const string InvalidUser = "unknown";
		private Output mOutput;
		private bool mEnabled = true;

		/// <summary>
		/// Guards the cached changelist fields below so concurrent GetChangeList calls don't
		/// interleave their lookup and create steps.
		/// </summary>
		private object mLock = new object();
		private string mCurrentChangeList;
		private string mCurrentChangeListDescription;
		private System.DateTime mCurrentChangeListUpdateTime = System.DateTime.MinValue;
		/// <summary>
		/// Last seen connection state; starting false means a first successful command raises no
		/// event.
		/// </summary>
		private bool mDisconnected = false;

		public Perforce()
		{
		}

		public void UpdateClientAndUser()
		{
			if (!mEnabled)
				return;
			bool foundClient = false,foundUser = false;
			try
			{
				string output1 = "", output2 = "";
				ProcessUtils.RunShellCommand("p4", "set", out output1, out output2, false, true, null, 30000);
				VerifyConnection(output2);
				string[] output;
				PreprocessOutput(output1, out output);
				foreach(string line in output)
				{
					// Matching uses an upper-cased copy so a lower-case p4client= also counts, but
					// the value is cut from the original line to keep its case. A line such as
					// P4CLIENT=myws (set) yields myws, since everything from the first space on is
					// dropped.
					string canonicalLine = line;
					string canonicalLineUpper = canonicalLine.ToUpper();
					if(canonicalLineUpper.StartsWith("P4CLIENT="))
					{
						canonicalLine = canonicalLine.Remove(0, "P4CLIENT=".Length);
						for(int i = 0;i < canonicalLine.Length;++i)
						{
							if(canonicalLine[i] == ' ')
							{
								canonicalLine = canonicalLine.Remove(i);
								break;
							}
						}
						mClient = canonicalLine;
						foundClient = true;
					}
					if(canonicalLineUpper.StartsWith("P4USER="))
					{
						canonicalLine = canonicalLine.Remove(0, "P4USER=".Length);
						for(int i = 0;i < canonicalLine.Length;++i)
						{
							if(canonicalLine[i] == ' ')
							{
								canonicalLine = canonicalLine.Remove(i);
								break;
							}
						}
						mUser = canonicalLine;
						foundUser = true;
					}
				}
			}
			catch(System.Exception ex)
			{
				Output.Add(mOutput, Output.MessageType.Error, "Error getting perforce information: "+ex.Message);
			}
			// Also reached after an exception, so a failed run resets both names to the sentinel
			// and the guarded operations then refuse to run.
			if(!foundClient)
			{
				mClient = InvalidClient;
				Output.Add(mOutput, Output.MessageType.Error, "Error getting perforce client.");
			}
			if(!foundUser)
			{
				mUser = InvalidUser;
				Output.Add(mOutput, Output.MessageType.Error, "Error getting perforce user.");
			}
		}

		public string GetChangeList(string description)
		{
			lock (mLock)
			{
				// The cache lives five seconds: if the last lookup was at t and this call comes at
				// t+6s, t+5s is earlier than now, so the id is dropped and looked up again.
				if (mCurrentChangeListUpdateTime.AddSeconds(5).CompareTo(DateTime.Now) < 0)
				{
					mCurrentChangeList = null;
				}

				// When disabled, no p4 call is made and whatever is cached is returned, which is
				// null once expired.
				if(mEnabled)
				{
					if(mCurrentChangeList == null || description != mCurrentChangeListDescription)
					{
						mCurrentChangeListUpdateTime = System.DateTime.Now;

						// A failed lookup and failed create leave the field as an empty string,
						// not null, so that value is served until the five seconds pass or the
						// description changes.
						if(!ChangelistExists(description, out mCurrentChangeList))
						{
							CreateChangelist(description, out mCurrentChangeList);
						}
						mCurrentChangeListDescription = description;
					}
				}
				return mCurrentChangeList;
			}
		}

		public bool HasValidClient()
		{
			return mClient != InvalidClient;
		}
		
		public bool HasValidUser()
		{
			return mUser != InvalidUser;
		}

		public bool HasValidClientAndUser()
		{
			return mEnabled && HasValidClient() && HasValidUser();
		}
		
		/// <summary>
		/// Asks p4 fstat about the running executable's file name and returns true only when both
		/// revision fields were read and differ, for example headRev 12 against haveRev 11; a
		/// missing field or an error gives false.
		/// </summary>
		public bool CheckForNewAppVersion(string appName)
		{
			if(HasValidClientAndUser())
			{
				try
				{
					string file = Path.GetFileName(Application.ExecutablePath);
					string output, errors;
					ProcessUtils.RunShellCommand("p4", string.Format("fstat -T headRev,haveRev {0}", file), out output,out errors, false, true, null, 30000);
					VerifyConnection(errors);
					string[] lines;
					PreprocessOutput(output,out lines);
					string headRev = "";
					string haveRev = "";
					foreach(string line in lines)
					{
						if(line.StartsWith("... headRev "))
						{
							headRev = line.Remove(0, "... headRev ".Length);
						}
						else if(line.StartsWith("... haveRev "))
						{
							haveRev = line.Remove(0, "... haveRev ".Length);
						}
					}
					if(headRev != "" && haveRev != "")
					{
						return (headRev != haveRev);
					}
				}
				catch(System.Exception ex)
				{
					Output.Add(mOutput, Output.MessageType.Error, string.Format("Error querying perforce for new {0}: {1}", appName, ex.Message));
				}
			}
			return false;
		}

		/// <summary>
		/// Each workspace line starts with Client followed by the name, so the second
		/// space-separated field is kept; without a valid user the list comes back empty.
		/// </summary>
		public List<string> GetClients()
		{
			List<string> workspaces = new List<string>();
			if(HasValidUser())
			{
				try
				{
					string output, errors;
					ProcessUtils.RunShellCommand("p4", string.Format("workspaces -u {0}", mUser), out output,out errors, false, true, null, 30000);
					VerifyConnection(errors);
					string[] lines;
					PreprocessOutput(output,out lines);
					foreach(string line in lines)
					{
						if(line.StartsWith("Client"))
						{
							string[] fields = line.Split(' ');
							if(fields.Length > 1)
							{
								workspaces.Add(fields[1]);
							}
						}
					}
				}
				catch(System.Exception ex)
				{
					Output.Add(mOutput, Output.MessageType.Error, string.Format("Error querying perforce clients: {0}", ex.Message));
				}
			}
			else
			{
				Output.Add(mOutput, Output.MessageType.Error, "Error getting clients: perforce client is not set.");
			}
			return workspaces;
		}

		/// <summary>
		/// Client and user are re-read even after a failure, so the cached names follow whatever p4
		/// set now reports.
		/// </summary>
		public void SetCurrentClient(string client)
		{
			try
			{
				string output, errors;
				ProcessUtils.RunShellCommand("p4", string.Format("set P4CLIENT={0}",client), out output,out errors, false, true, null, 30000);
				VerifyConnection(errors);
			}
			catch(System.Exception ex)
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error setting perforce client: {0}", ex.Message));
			}
			UpdateClientAndUser();
		}

		/// <summary>
		/// Uses a dry-run add: p4 answers with a can't add message for files it already knows, so
		/// any such line means true. Any other answer, an error or an unset client gives false.
		/// </summary>
		public bool FileExists(string path)
		{
			if(HasValidClientAndUser())
			{
				try
				{
					string output, errors;
					ProcessUtils.RunShellCommand("p4", string.Format("add -n \"{0}\"", path), out output, out errors, false, true, null, 30000);
					VerifyConnection(errors);

					string[] lines;
					PreprocessOutput(output, out lines);
					foreach(string line in lines)
					{
						if(line.Contains("can't add"))
						{
							return true;
						}
					}
				}
				catch(System.Exception ex)
				{
					Output.Add(mOutput, Output.MessageType.Error, string.Format("Error getting perforce file info for \"{0}\": {1}", path, ex.Message));
				}
			}
			else
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error getting perforce file info for \"{0}\": perforce user or client not set.", path));
			}
			return false;
		}
		
		public string GetClientRoot()
		{
			if(HasValidClientAndUser())
			{
				try
				{
					string output, errors;
					ProcessUtils.RunShellCommand("p4", "client -o", out output, out errors, false, true, null, 30000);
					VerifyConnection(errors);
					string[] lines;
					PreprocessOutput(output, out lines);
					foreach(string line in lines)
					{
						if(line.StartsWith("Root:"))
						{
							// Splitting into at most two parts keeps spaces inside the root path,
							// and Trim drops leftover whitespace; a missing Root line or an error
							// gives null.
							string[] fields = line.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
							if(fields.Length > 1)
							{
								string root = fields[1].Trim();
								return root;
							}
						}
					}
				}
				catch(System.Exception ex)
				{
					Output.Add(mOutput, Output.MessageType.Error, string.Format("Error getting perforce client root: {0}", ex.Message));
				}
			}
			else
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error getting perforce client root: perforce client or user not set."));
			}
			return null;
		}

		public bool ChangelistExists(string changelistDescription, out string changeId)
		{
			changeId = "";
			if(HasValidClientAndUser())
			{
				try
				{
					string output, errors;
					// Lists this user's pending changes on this client with full descriptions
					// (-l), where each Change header line is followed by its description lines.
					ProcessUtils.RunShellCommand("p4", string.Format("changes -s pending -u {0} -c {1} -l", mUser, mClient), out output, out errors, false, true, null, 30000);
					VerifyConnection(errors);
					string[] lines;
					PreprocessOutput(output, out lines);
					string potentialChangeId = "";
					// Remembers the id from the latest Change header and compares each later line,
					// trimmed, with the whole description: Change 1234 on ... followed by a line
					// holding the description yields 1234. The first match wins.
					foreach(string line in lines)
					{
						if(potentialChangeId != "" && line.Trim() == changelistDescription)
						{
							changeId = potentialChangeId;
							return true;
						}
						if(line.StartsWith("Change"))
						{
							string[] fields = line.Split(' ');
							if(fields.Length > 1)
							{
								potentialChangeId = fields[1];
							}
						}
					}
				}
				catch(System.Exception ex)
				{
					Output.Add(mOutput, Output.MessageType.Error, string.Format("Error checking for perforce changelist named \"{0}\": {1}", changelistDescription, ex.Message));
				}
			}
			else
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error checking for perforce changelist named \"{0}\": perforce client or user not set.", changelistDescription));
			}
			return false;
		}

		public bool CreateChangelist(string changelistDescription, out string changeId)
		{
			changeId = "";
			if(HasValidClientAndUser())
			{
				try
				{
					string output, errors;
					ProcessUtils.RunShellCommand("p4", "change -o", out output, out errors, false, true, null, 30000);
					VerifyConnection(errors);
					// Any stderr from change -o ends creation with false before a spec is
					// submitted.
					if(errors != "")
						return false;
					
					string input = output.Replace("<enter description here>", changelistDescription);
					// Cutting the spec at the Files: line leaves the new changelist empty instead
					// of moving the default changelist's open files into it.
					int filesStartIndex = input.IndexOf(Environment.NewLine+"Files:");
					if(filesStartIndex > 0)
						input = input.Substring(0, filesStartIndex);
					ProcessUtils.RunShellCommandWithInput("p4", "change -i", input, out output, out errors, true, true, 0);
					VerifyConnection(errors);

					// The output of change -i is not parsed; the new id comes from listing pending
					// changes again, so success rests on that lookup.
					if(ChangelistExists(changelistDescription, out changeId))
						return true;
				}
				catch(System.Exception ex)
				{
					Output.Add(mOutput, Output.MessageType.Error, string.Format("Error creating perforce changelist named \"{0}\": {1}", changelistDescription, ex.Message));
				}
			}
			else
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error creating perforce changelist named \"{0}\": perforce client or user not set.", changelistDescription));
			}
			return false;
		}

		/// <summary>
		/// A file already open for edit also counts as success. With checkOutIfAlreadyExists, a
		/// file the depot already holds is opened for edit instead; passing addIfNotExists as false
		/// there keeps CheckOutFile from calling back into AddFile.
		/// </summary>
		public bool AddFile(string path, string changelistID, bool checkOutIfAlreadyExists = false)
		{
			if(!mEnabled)
				return false;
			if(!HasValidClientAndUser())
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error adding perforce file \"{0}\": perforce client or user not set.", path));
				return false;
			}

			try
			{
				string output, errors;
				ProcessUtils.RunShellCommand("p4", string.Format("add -c {0} \"{1}\"", changelistID, path), out output, out errors, false, true, null, 30000);
				VerifyConnection(errors);

				if(checkOutIfAlreadyExists && output.Contains("can't add existing file"))
				{
					return CheckOutFile(path, changelistID, false);
				}

				return output.Contains("opened for add") || output.Contains("can't add (already opened for edit)");
			}
			catch(System.Exception ex)
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error adding perforce file \"{0}\": {1}", path, ex.Message));
			}
			return false;
		}

		public bool CheckOutFile(string path, string changelistID, bool addIfNotExists = false)
		{
			if(!mEnabled)
				return false;
			if(!HasValidClientAndUser())
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error checking out perforce file \"{0}\": perforce client or user not set.", path));
				return false;
			}
			// For a file p4 doesn't report as known, an empty placeholder is created on disk when
			// none exists so that p4 add has a local file to act on, and it is removed afterwards.
			// The add passes checkOutIfAlreadyExists, so a file p4 does know still ends up opened
			// for edit.
			if(addIfNotExists && !FileExists(path))
			{
				bool success = true;
				bool fileExists = File.Exists(path);
				if(!fileExists)
				{
					try
					{
						FileStream file = File.Create(path);
						file.Close();
					}
					catch(System.Exception ex)
					{
						Output.Add(mOutput, Output.MessageType.LogFile, "Perforce.CheckOutFile.Create exception: "+ex.ToString());
						success = false;
					}
				}

				// The short-circuit skips the add once creating the placeholder has failed, while
				// the deletion below still runs.
				success = success && AddFile(path, changelistID, true);

				if(!fileExists)
				{
					try
					{
						File.Delete(path);
					}
					catch(System.Exception ex)
					{
						Output.Add(mOutput, Output.MessageType.LogFile, "Perforce.CheckOutFile.Delete exception: "+ex.ToString());
						success = false;
					}
				}

				if(!success)
				{
					Output.Add(mOutput, Output.MessageType.Error, "Unable to add a new file to perforce: "+path);
				}
				return success;
			}

			try
			{
				string output, errors;
				ProcessUtils.RunShellCommand("p4", string.Format("edit -c {0} \"{1}\"", changelistID, path), out output, out errors, false, true, null, 30000);
				VerifyConnection(errors);

				return output.Contains(" opened for edit");
			}
			catch(System.Exception ex)
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error checking out perforce file \"{0}\": {1}", path, ex.Message));
			}
			return false;
		}

		public int ReconcileOfflineWork(string path, string changelistID)
		{
			string files = "";
			return ReconcileOfflineWork(path, changelistID, ref files);
		}

		/// <summary>
		/// Returns how many files were opened across three passes: 0 when disabled, and -1 on an
		/// unset client, a rejected changelist id or an exception. files collects each counted
		/// output line.
		/// </summary>
		public int ReconcileOfflineWork(string path, string changelistID, ref string files)
		{
			if (!mEnabled)
				return 0;
			if (!HasValidClientAndUser())
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error running reconcile offline work \"{0}\": perforce client or user not set.", path));
				return -1;
			}

			try
			{
				string output = "", errors = "";
				path = Path.GetFullPath(path);
				files = "";
				int count = 0;
				// The id is spliced into a cmd command line, so only letters and digits are
				// accepted here.
				if (!IsPlainArgument(changelistID))
				{
					Output.Add(mOutput, Output.MessageType.Error, string.Format("Error running reconcile offline work \"{0}\": invalid changelist.", path));
					return -1;
				}
				// This pass pipes the files p4 diff -sd reports as missing locally into p4 delete;
				// the next pass does the same with diff -se and p4 edit for files changed without
				// being opened.
				ProcessUtils.RunShellCommand("cmd", string.Format("/c p4 diff -sd \"{0}\\...\" | p4 -x - delete -c {1} ", path, changelistID), out output, out errors, false, true, null, 30000);
				VerifyConnection(errors);
				string[] lines = output.Split('\n');
				foreach( string line in lines)
				{
					if(line.Contains("- opened for delete"))
					{
						files += line + Environment.NewLine;
						++count;
					}
				}

				ProcessUtils.RunShellCommand("cmd", string.Format("/c p4 diff -se \"{0}\\...\" | p4 -x - edit -c {1} ", path, changelistID), out output, out errors, false, true, null, 30000);
				VerifyConnection(errors);
				lines = output.Split('\n');
				foreach( string line in lines)
				{
					if(line.Contains("- opened for edit"))
					{
						files += line + Environment.NewLine;
						++count;
					}
				}

				// The last pass feeds every file under the folder to p4 add; only lines containing
				// opened for add are counted, so files p4 refuses are left out.
				ProcessUtils.RunShellCommand("cmd", string.Format("/c dir /s /b /a-d \"{0}\" | p4 -x - add -c {1}", path, changelistID), out output, out errors, false, true, null, 30000);
				VerifyConnection(errors);
				lines = output.Split('\n');
				foreach( string line in lines)
				{
					if(line.Contains("- opened for add"))
					{
						files += line + Environment.NewLine;
						++count;
					}
				}
				return count;
			}
			catch(System.Exception ex)
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error checking out perforce file \"{0}\": {1}", path, ex.Message));
			}
			return -1;
		}

		public bool MoveFile(string oldPath, string newPath, string changelistID)
		{
			if(!mEnabled)
				return false;
			if(!HasValidClientAndUser())
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error moving perforce file \"{0}\": perforce client or user not set.", oldPath));
				return false;
			}

			try
			{
				string output, errors;
				// The file is opened for edit first because p4 move only acts on opened files;
				// success is read from the moved from phrase of the move output.
				ProcessUtils.RunShellCommand("p4", string.Format("edit -c {0} \"{1}\"", changelistID, oldPath), out output, out errors, false, true, null, 30000);
				VerifyConnection(errors);
				ProcessUtils.RunShellCommand("p4", string.Format("move -c {0} \"{1}\" \"{2}\"", changelistID, oldPath, newPath), out output, out errors, false, true, null, 30000);
				VerifyConnection(errors);

				return output.Contains(" moved from");
			}
			catch(System.Exception ex)
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error moving perforce file \"{0}\" to \"{1}\": {2}", oldPath, newPath, ex.Message));
			}
			return false;
		}
		
		public bool DeleteFile(string path, string changelistID, bool displayErrors = true)
		{
			if(!mEnabled)
				return false;
			if(!HasValidClientAndUser())
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error deleting perforce file \"{0}\": perforce client or user not set.", path));
				return false;
			}

			try
			{
				string output, errors;
				ProcessUtils.RunShellCommand("p4", string.Format("delete -c {0} \"{1}\"", changelistID, path), out output, out errors, false, displayErrors, null, 30000);
				VerifyConnection(errors);

				// A file that is only opened for add has no depot revision to delete, so it is
				// reverted instead, and that revert always shows its errors.
				if(output.Contains("can't delete (already opened for add)"))
				{
					return RevertFile(path, false, true);
				}

				return output.Contains("opened for delete");
			}
			catch(System.Exception ex)
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error adding perforce file \"{0}\": {1}", path, ex.Message));
			}
			return false;
		}

		public bool RevertFile(string path, bool unchanged = false, bool displayErrors = true)
		{
			if(!mEnabled)
				return false;
			if(!HasValidClientAndUser())
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error reverting perforce file \"{0}\": perforce client or user not set.", path));
				return false;
			}

			try
			{
				string output, errors;
				// The -a flag lands between revert and the path, so only unchanged files are
				// reverted when requested.
				ProcessUtils.RunShellCommand("p4", string.Format("revert{1} \"{0}\"", path, (unchanged ? " -a" : "")), out output, out errors, false, displayErrors, null, 30000);
				VerifyConnection(errors);

				return output.Contains("reverted");
			}
			catch(System.Exception ex)
			{
				Output.Add(mOutput, Output.MessageType.Error, string.Format("Error reverting perforce file \"{0}\": {1}", path, ex.Message));
			}
			return false;
		}

		/// <summary>
		/// Null and empty strings count as plain; any punctuation, space or symbol makes the result
		/// false.
		/// </summary>
		private static bool IsPlainArgument(string value)
		{
			if (value == null)
				return true;
			foreach (char c in value)
			{
				if (!char.IsLetterOrDigit(c))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Splitting on both characters with empty entries removed turns CRLF output into lines
		/// with no blanks between them.
		/// </summary>
		private void PreprocessOutput(string output, out string[] lines)
		{
			char[] newlines = new char[] { '\n', '\r' };
			lines = output.Split(newlines, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Fires an event only on a change of state. A failed-connect message after success raises
		/// OnDisconnected, and the next command without that message raises OnReconnected. Every
		/// command passes its stderr here, so any stderr lacking that text counts as connected.
		/// </summary>
		private void VerifyConnection(string errors)
		{
			bool disconnected = errors.Contains("Connect to server failed");
			if (mDisconnected == disconnected)
				return;
			mDisconnected = disconnected;

			if(mDisconnected)
			{
				if(OnDisconnected != null)
					OnDisconnected(this, System.EventArgs.Empty);
			}
			else
			{
				if(OnReconnected != null)
					OnReconnected(this, System.EventArgs.Empty);
			}
		}
	}
}
