/*
 * Connects this editor to one or more running engine instances and carries text commands to them
 * while turning their incoming byte buffers into events. Each command helper builds a command
 * string and passes it to SendCommand, which either sends it at once to every connection or queues
 * it with a due time. Update must be called repeatedly: it moves the due commands out of the queue
 * and hands them, together with a shared message list, to each connection's own Update. The
 * Process methods decode raw channel data and raise the static events only when a handler is
 * attached. The connection list and the command queue are static, shared by every caller, and each
 * is guarded by locking the list itself.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;

using System.Windows.Forms;




namespace DRARORO
{
	public class EngineInterface
	{
		/// <summary>
		/// Port used by every connection lookup, open and close call that is not given one
		/// explicitly, including SendFileContents, which cannot pass a port.
		/// </summary>
		public const ushort				cDefaultPort	= 4000;

		/// <summary>
		/// Channel numbers start at 0 in declaration order; outbound commands are always sent on
		/// String by SendCommand.
		/// </summary>
		public enum				Channels
		{
			String = 0,
			Binary,
			DebugOutput,
			Command,
		};

		/// <summary>
		/// Read from the first two bytes of a binary-channel buffer by ProcessBinaryMessage; other
		/// numbers are cast through unchanged rather than rejected.
		/// </summary>
		public enum				BinaryMessageType
		{
			Invalid = 0,
			GetSerializedData = 1,
		};

		
		# region Public delegates and classes

		/// <summary>
		/// One delegate type serves all three message events. Being static, the events are null
		/// until something subscribes, which is why each Process method checks them before doing
		/// any decoding.
		/// </summary>
		public delegate	void					messageReceived( MessageReceivedEventArgs e );
		public static	event messageReceived	BinaryMessageReceived	= null;
		public static	event messageReceived	DebugOutputReceived		= null;
		public static	event messageReceived	CommandMessageReceived	= null;

		/// <summary>
		/// Both connection events carry only the affected EngineConnection, wrapped in
		/// ConnectdEventArgs.
		/// </summary>
		public delegate void					connected(ConnectdEventArgs e);
		public static event connected			OnConnected = null;
		public static event connected			OnDisconnected = null;


		/// <summary>
		/// Which fields are filled depends on the decoder: the binary path sets Type and Data, the
		/// debug path sets Text, and the command path sets Text and Data; SourceMachine is set by
		/// all three.
		/// </summary>
		public class			MessageReceivedEventArgs
		{
			public string		SourceMachine = "";
			public Channels		Channel;
			public BinaryMessageType Type;
			public byte[]		Data;
			public string		Text;
		};

		public class			ConnectdEventArgs
		{
			public EngineConnection engineConnection;
		};

		#endregion


		#region Properties & Events

		/// <summary>
		/// At most one entry per machine and port pair, because OpenConnection checks and adds
		/// under the same lock. FindConnection takes this lock again while callers may already hold
		/// it, which works because C# locks are re-entrant on the same thread.
		/// </summary>
		private static List<EngineConnection>	mConnections	= new List<EngineConnection>();
		/// <summary>
		/// Re-entrancy guard for Update. It is a plain flag, not a lock, so a nested call returns
		/// an empty list instead of processing the queue twice.
		/// </summary>
		private static bool						mInUpdate		= false;
		/// <summary>
		/// Destination for error text written through Output.Add. It may still be null when a
		/// message is logged; what Output.Add does then is decided outside this class.
		/// </summary>
		private static Output					mOutput			= null;

		/// <summary>
		/// Raises OnConnected with the given connection, but only when at least one handler is
		/// attached.
		/// </summary>
		public static void ProcessConnect(EngineConnection engineConnection)
		{
			if(OnConnected != null)
			{
				ConnectdEventArgs args = new ConnectdEventArgs();
				args.engineConnection = engineConnection;
				OnConnected(args);
			}
		}

		/// <summary>
		/// Mirror of ProcessConnect for disconnections.
		/// </summary>
		public static void ProcessDisconnect( EngineConnection engineConnection )
		{
			if(OnDisconnected != null)
			{
				ConnectdEventArgs args		= new ConnectdEventArgs();
				args.engineConnection		= engineConnection;
				OnDisconnected(args);
			}
		}

		/// <summary>
		/// The buffer is a two-byte type followed by the payload. For example, a 6-byte buffer
		/// gives Type from bytes 0 and 1 and a 4-byte Data copy of bytes 2 to 5. Buffers shorter
		/// than two bytes, or null, are dropped without raising the event.
		/// </summary>
		public static void ProcessBinaryMessage(string targetMachine, byte[] data)
		{
			if(BinaryMessageReceived != null)
			{
				if(data == null || data.Length < sizeof(Int16))
				{
					return;
				}

				MessageReceivedEventArgs message	= new MessageReceivedEventArgs();
				message.SourceMachine				= targetMachine;
				message.Type						= (BinaryMessageType)BitConverter.ToInt16(data, 0);
				message.Data						= new byte[data.Length - 2];
				Array.Copy(data, 2, message.Data, 0, data.Length - 2);
				BinaryMessageReceived(message);
			}
		}

		/// <summary>
		/// The whole buffer is decoded as ASCII text and delivered in Text, with no length prefix
		/// or framing.
		/// </summary>
		public static void ProcessDebugMessage(string targetMachine, byte[] data)
		{
			if(DebugOutputReceived != null)
			{
				MessageReceivedEventArgs message	= new MessageReceivedEventArgs();
				message.SourceMachine				= targetMachine;
				ASCIIEncoding ascii					= new System.Text.ASCIIEncoding();
				message.Text						= ascii.GetString(data);
				DebugOutputReceived(message);
			}
		}

		/// <summary>
		/// The layout is a 4-byte text length, the ASCII text, a 4-byte data length, then the data.
		/// For a 13-byte buffer holding sizes 3 and 2, Text comes from bytes 4 to 6, the second
		/// size from bytes 7 to 10, and Data from bytes 11 and 12. Any size that fails TryReadSize
		/// ends the call without raising the event, and bytes after the data block are ignored.
		/// </summary>
		public static void ProcessCommandMessage(string targetMachine, byte[] data)
		{
			if(CommandMessageReceived != null)
			{
				MessageReceivedEventArgs message	= new MessageReceivedEventArgs();
				message.SourceMachine				= targetMachine;

				int size				= 0;
				int offset				= 0;

				if( data == null || !TryReadSize( data, offset, out size ) )
				{
					return;
				}
				offset					+= sizeof( Int32 );

				ASCIIEncoding ascii		= new System.Text.ASCIIEncoding();
				message.Text			= ascii.GetString( data, offset, size );

				offset					+= size;

				if( !TryReadSize( data, offset, out size ) )
				{
					return;
				}
				offset					+= sizeof( Int32 );

				message.Data			= new byte[ size ];
				Array.Copy( data, offset, message.Data, 0, size ); 

				CommandMessageReceived( message );
			}
		}

		/// <summary>
		/// Succeeds only when four bytes are readable at offset and the size read there is
		/// non-negative and fits in what follows those four bytes. For a 10-byte buffer at offset
		/// 0, a size of 6 passes (6 &lt;= 10 - 0 - 4) and 7 fails. On a range failure the out value
		/// still holds the number that was read.
		/// </summary>
		private static bool TryReadSize(byte[] data, int offset, out int size)
		{
			size = 0;
			if(offset < 0 || data.Length - offset < sizeof(Int32))
			{
				return false;
			}
			size = BitConverter.ToInt32(data, offset);
			return (size >= 0) && (size <= data.Length - offset - sizeof(Int32));
		}

		public static DRARORO.Output Output
		{
			get { return mOutput; }
			set { mOutput = value; }
		}

		#endregion


		#region Connection management

		/// <summary>
		/// Counts only connections whose state is Connected, so entries that are still opening or
		/// have dropped are excluded. The count is taken under the list lock but can change as soon
		/// as it is returned.
		/// </summary>
		public static int			NumActiveConnections
		{
			get
			{
				int count			= 0;

				lock( mConnections )
				{
					foreach(EngineConnection connection in mConnections)
					{
						if(connection.Connection.State == DRARORONetworkConnection.ConnectionState.Connected)
						{
							++count;
						}
					}
				}

				return count;
			}
		}

		/// <summary>
		/// Returns the text "Nonexistant" when no connection matches the machine and port.
		/// </summary>
		public static string		GetConnectionStateString(string targetMachine, ushort port = cDefaultPort)
		{
			EngineConnection		connection = FindConnection(targetMachine, port);
			return ((connection != null) ? connection.StateName : "Nonexistant");
		}

		/// <summary>
		/// Red is used both for a missing connection and for whatever the connection itself
		/// reports.
		/// </summary>
		public static Color			GetConnectionStateColor(string targetMachine, ushort port = cDefaultPort)
		{
			EngineConnection		connection = FindConnection(targetMachine, port);
			return ((connection != null) ? connection.StateColor : Color.Red);
		}

		/// <summary>
		/// The lookup and the add share one lock, so two threads cannot both add the same machine
		/// and port. Open is called while the lock is still held.
		/// </summary>
		public static void			OpenConnection(string targetMachine, ushort port = cDefaultPort)
		{
			lock( mConnections )
			{
				// If we already have a connection with this machine, exit now
				if(FindConnection(targetMachine, port) != null)
				{
					return;
				}

				// Otherwise create a new connection and open it
				EngineConnection connection = new EngineConnection(targetMachine, port);
				mConnections.Add(connection);
				connection.Open();
			}
		}

		public static void			CloseConnection(string targetMachine, ushort port = cDefaultPort)
		{
			// This line is logged at the Error level on every call, whether or not a connection
			// matches.
			DRARORO.Output.Add(mOutput, DRARORO.Output.MessageType.Error, "CloseConnection " + targetMachine + " " + port);

			lock( mConnections )
			{
				// The connection is closed before it is removed, and both happen under the list
				// lock so Update cannot iterate a connection halfway through removal.
				EngineConnection connection = FindConnection(targetMachine, port);
				if(connection != null)
				{
					connection.Close();
					mConnections.Remove(connection);
				}
			}
		}

		public static void			CloseAllConnections()
		{
			lock( mConnections )
			{
				// Each connection is closed first, then the list is emptied in one step, which
				// avoids modifying the list during the foreach.
				foreach(EngineConnection connection in mConnections)
				{
					connection.Close();
				}
				mConnections.Clear();
			}
		}

		/// <summary>
		/// Shutting down only closes and forgets the connections; queued commands stay in the
		/// queue.
		/// </summary>
		public static void			Shutdown()
		{
			CloseAllConnections();
		}

		#endregion

		#region Update

		/// <summary>
		/// Returns the messages that the connections add to the shared list, which is empty if no
		/// connection adds any or if a call is already in progress. The finally block clears
		/// mInUpdate even when a connection throws, so one failure does not block every later
		/// Update.
		/// </summary>
		public static List<StringMessage> Update()
		{
			List<StringMessage> messages = new List<StringMessage>();
			
			// Early out if we're already updating
			if(mInUpdate)
			{
				return messages;
			}
			
			// Do this in a try/finally so that we're guaranteed to reset
			// the update flag even if something gets hosed
			try
			{
				// Flag that we're in the update
				mInUpdate = true;

				// Select any commands that have 'expired', so that we can trigger them
				List<Command> commands = new List<Command>();
				{					
					// One timestamp is taken so every queued command is compared against the same
					// instant.
					DateTime time = DateTime.Now;
					lock( mQueuedCommands )
					{
						// Walking backwards keeps RemoveAt from shifting entries not yet visited,
						// and inserting at the front keeps the original queue order. With a queue
						// of A, B, C where A and C are due: i = 2 gives [C], then i = 0 gives [A,
						// C], and B stays queued.
						for(int i = mQueuedCommands.Count - 1; i >= 0; --i)
						{
							if(time >= mQueuedCommands[i].Time)
							{
								commands.Insert(0, mQueuedCommands[i]);
								mQueuedCommands.RemoveAt(i);
							}
						}
					}
				}

								
				// Only use connection lock section for sending and receiving that command (so that
				// undo processing can be performed while command are triggered)
				{
					// The queue lock was released before this point, so SendCommand can keep
					// queuing while the connections send. Every connection receives the same
					// due-command list.
					lock( mConnections )
					{
						foreach(EngineConnection connection in mConnections)
						{
							connection.Update(commands, messages);
						}
					}
				}
			}
			finally
			{
				mInUpdate = false;
			}
		
			// Return all of the out-of-bounds messages back to the caller
			return messages;
		}

		#endregion

		#region Sending messages

		/// <summary>
		/// A command waiting in the queue. Data is copied into a new array so later changes to the
		/// caller's buffer do not alter what is sent. Time is an absolute due time; the
		/// two-argument constructor uses a delay of 0, so the command is due on the next Update.
		/// </summary>
		public class			Command
		{
			public string		Name;
			public byte[]		Data;
			public DateTime		Time;

			public Command(string name, byte[] data)
			{
				Init(name, data, 0.0);
			}

			public Command(string name, byte[] data, double time)
			{
				Init(name, data, time);
			}

			private void Init(string name, byte[] data, double time)
			{
				Name		= name;
				if(data == null)
				{
					Data	= null;
				}
				else
				{
					Data	= new byte[data.Length];
					data.CopyTo(Data, 0);
				}

				// The delay is counted from construction, so a 0.5 second delay means the first
				// Update at least half a second after the command was created.
				Time		= DateTime.Now.AddSeconds(time);
			}
		}

		/// <summary>
		/// Pending commands in the order they were added, guarded by locking the list itself.
		/// </summary>
		private static List<Command>		mQueuedCommands = new List<Command>();

		/// <summary>
		/// Registers the expected response and deadline with every connection that is Connected
		/// right now, then queues the command. ExpectedResponse is filled field by field without
		/// new, so it is a value type and each connection receives its own copy. If no connection
		/// is connected, an error is logged but the command is still queued.
		/// </summary>
		public static void	SendCommand(string command, string expectedResponse, double timeoutInSeconds)
		{
			ExpectedResponse expectedResp;

			expectedResp.Response = expectedResponse;
			expectedResp.Deadline = DateTime.Now.AddSeconds(timeoutInSeconds);

			bool conn_found = false;
			lock( mConnections )
			{
				foreach(var connection in mConnections)
				{
					if(connection.Connection.State == DRARORONetworkConnection.ConnectionState.Connected)
					{
						connection.ExpectedResponses.Add(expectedResp);
						conn_found = true;
					}
				}
			}

			if(!conn_found)
				DRARORO.Output.Add(mOutput, DRARORO.Output.MessageType.Error, "We are not connected to the engine");

			SendCommand(command, null, false);
		}

		//-------------------
		//-- Commands ported from DRARORO and recoded as .NET
		//

		public static void	RequestBlockDescription(UInt32 blockId) 
		{
			SendCommand("requestblockdescription " + blockId.ToString());
		}

		public static void  RequestMobDescriptions()
		{
			SendCommand("requestmobdescriptions");
		}

		public static void  RequestGunTowerVars()
		{
			SendCommand("editorcommand requestguntowervars");
		}

		public static void RequestBlockThumbnailLocation(string filename)
		{
			SendCommand("requestblockthumbnaillocation " + Enquote(filename));
		}

		/// <summary>
		/// An empty list sends nothing. Each name is quoted and followed by a space, so ["a.x",
		/// "b.y"] becomes: reload "a.x" "b.y" with a trailing space.
		/// </summary>
		public static void	ReloadAssets(List<string> assetFileNames)
		{
			if(assetFileNames.Count == 0)
				return;
		
			string command = "reload ";
			foreach(string assetFileName in assetFileNames)
				command += Enquote(assetFileName) + " ";

			SendCommand(command);
		}	

		/// <summary>
		/// Sends straight to the one connection on the default port, bypassing the queue, with up
		/// to three reconnect retries. Nothing is sent if that machine has no connection.
		/// </summary>
		public static void  SendFileContents(string targetMachine, string assetFileName, byte[] fileContents)
		{			
			EngineConnection connection = FindConnection(targetMachine);
			if(connection != null)
				SendCommand(connection, "filecontents " + Enquote(assetFileName), fileContents, 3); // try 3 times
		}	

		/// <summary>
		/// DateTime.MinValue is sent as 0; other times become a Windows file time, a 64-bit count
		/// of 100-nanosecond intervals since 1601 UTC, sent as eight bytes. ToFileTime throws for
		/// times before 1601, and any exception here ends the call without sending.
		/// </summary>
		public static void SendFileLastWriteTime(string assetFileName, string platformName, DateTime lastWriteTime)
		{
			try
			{
				long fileTime;
				if(lastWriteTime == DateTime.MinValue)
					fileTime = 0;
				else
				{
					fileTime = lastWriteTime.ToFileTime();
				}

				SendCommand("filelastwritetime " + Enquote(assetFileName) + " " + platformName, BitConverter.GetBytes((long)fileTime));
			}
			catch (System.Exception)
			{
			}			
		}			

		/// <summary>
		/// Same encoding as the overload above, but sent immediately to the given connection
		/// instead of being queued for all; a null connection sends nothing.
		/// </summary>
		public static void  SendFileLastWriteTime(EngineConnection engineConnection, string assetFileName, string platformName, DateTime lastWriteTime)
		{						
		    if(engineConnection != null)
            {
                try
                {
				    long fileTime = (lastWriteTime == DateTime.MinValue) ? 0 : lastWriteTime.ToFileTime();
			        SendCommand(engineConnection, "filelastwritetime " + Enquote(assetFileName) + " " + platformName, BitConverter.GetBytes((long)fileTime));
                
                }
                catch (System.Exception)
                {
                }			
            }
		}			

		public static void	UpdateRadEntry(string engineRadDetails)
		{
			SendCommand("updateradentry " + engineRadDetails);
		}

		public static void	ModeReset()
		{
			SendCommand("modereset");
		}

		public static void	ActivateCommand(string command)
		{
			SendCommand("activatecommand " + command);
		}

		/// <summary>
		/// Each 0–255 channel is scaled to the 0–1 range, so R = 255 gives 1 and G = 128 gives
		/// about 0.502. Alpha is not sent.
		/// </summary>
		public static void	SetClearColor(Color color)
		{
			float red				= (float)color.R / 255.0f;
			float green				= (float)color.G / 255.0f;
			float blue				= (float)color.B / 255.0f;
			SendCommand("setclearcolor " + red.ToString() + " " + green.ToString() + " " + blue.ToString());
		}
		
		
		public static void	SerializeMember(string fileName, string memberName, byte[] data)
		{
			SendCommand("serializemember " + fileName + " " + memberName, data);
		}
		
		/// <summary>
		/// An empty file name is logged and dropped. A null data array is allowed and sends the
		/// command with no payload, which GetSerializedClass relies on.
		/// </summary>
		public static void	SerializeClass(string fileName, byte[] data)
		{
			if(fileName == "")
			{
				DRARORO.Output.Add(mOutput, DRARORO.Output.MessageType.Error, "We tried to serialize a class with no file name!");
				return;
			}
			SendCommand("serializeclass " + fileName, data);
		}

		// Send no data to the engine, so as to request that it send us the object.
		public static void	GetSerializedClass(string fileName)
		{
			SerializeClass(fileName, null);
		}
        //------
        //-- Terrain

        public static void  SetBlockBrush( UInt32 blockId, bool swap )
        {
            // The swap flag is sent as 1 or 0, the same encoding most boolean commands below use.
            SendCommand( "setblockbrush " + blockId.ToString() + " " + ( ( swap ) ? "1" : "0" ) );
        }

        
        /// <summary>
        /// One method covers both directions; the save flag selects savelevel or loadlevel with the
        /// same quoted file name.
        /// </summary>
        public static void  SerializeLevel(string filename, bool save)
        {
            if ( save )
            {
                SendCommand("editorcommand savelevel " + Enquote(filename));
            }
            else
            {
                SendCommand("editorcommand loadlevel " + Enquote(filename));
            }
        }

        /// <summary>
        /// Same save-or-load choice as SerializeLevel, applied to brush files.
        /// </summary>
        public static void  SerializeBrush( string filename, bool save )
        {
            if ( save )
            {
                SendCommand( "editorcommand savebrush " + Enquote( filename ) );
            }
            else
            {
                SendCommand( "editorcommand loadbrush " + Enquote( filename ) );
            }
        }



		//------
		//-- light

        public static void SetAmbientLightSettings(HPAmbientLightSettings ambientLightSettings)
        {
            // The light, fog and object-property setters all share the same path: export the
            // settings object to bytes, then queue the named command with those bytes.
            ExportToBinaryAndSendCommand("setgameworldambientlightsettings", ambientLightSettings);
        }

        public static void SetDirectionalLightSettings(HPDirectionalLightSettings directionalLightSettings)
        {
			ExportToBinaryAndSendCommand("setgameworlddirectionallightsettings", directionalLightSettings);
        }

		public static void		SetFogSettings( ZALRIDORBufferFogSettings settings )
		{
			ExportToBinaryAndSendCommand( "setgameworldfogsettings", settings );
		}

		public static void		SetSelectedGameObjectProperties( GameObjectEditorProperties blockEditorProperties )
		{
			ExportToBinaryAndSendCommand( "setgameobjectproperties", blockEditorProperties );
		}

		//------
		//-- skybox, LUT texture, reflection textures
		public static void RequestGameWorldProperties()
		{
			SendCommand( "editorcommand requestgameworldproperties" );
		}

		public static void RequestSkyboxTextureList()
		{
			SendCommand( "editorcommand requestskyboxtexturelist" );
		}

		public static void RequestBiomeChoicesList()
		{
			SendCommand( "editorcommand requestbiomechoiceslist" );
		}

		public static void RequestLUTTextureList()
		{
			SendCommand("editorcommand requestluttexturelist");
		}

		public static void RequestBlockTransformInit()
		{
			SendCommand("editorcommand requestblocktransforminit");
		}

		public static void		SetSkyboxTexture(string textureName)
		{
			SendCommand("editorcommand setskybox " + Enquote(textureName));
		}

		public static void		SetSkyboxOrientation(HPVector3 orientation)
		{
			// The three components are formatted by string.Format into one command line, separated
			// by spaces.
			SendCommand(string.Format("editorcommand setskybox skyboxorientation {0} {1} {2}", orientation.X, orientation.Y, orientation.Z));
		}

		public static void		SetSkyboxRotationIncrements(HPVector3 increment)
		{
			SendCommand(string.Format("editorcommand setskybox skyboxrotationincrements {0} {1} {2}", increment.X, increment.Y, increment.Z));
		}

		public static void		SetReflectionMapTexture(string textureName)
		{
			SendCommand("editorcommand setreflectionmap " + Enquote(textureName));
		}

		public static void		SetLUTTexture(string textureName)
		{
			SendCommand("editorcommand setlut " + Enquote(textureName));
		}

		//------
		//-- water editor
		public static void			SetWaterHeight( float fWaterHeight )
		{
			SendCommand( string.Format("editorcommand setwaterheight {0}", fWaterHeight) );
		}
		public static void			SetWaterSurfaceColor( HPColor waterSurfaceColor )
		{
			// All four colour components are sent in R, G, B, A order.
			SendCommand(string.Format("editorcommand setwatersurfacecolor {0} {1} {2} {3}", waterSurfaceColor.R, waterSurfaceColor.G, waterSurfaceColor.B, waterSurfaceColor.A));
		}

		//------
		//-- biome editor

		public static void SetTerrainRotation( float fDegrees )
		{
			SendCommand(string.Format("editorcommand setterrainrotation {0}", fDegrees));
		}
		
		public static void SetTerrainOffset( HPVector3 vOffset )
		{
			SendCommand(string.Format("editorcommand setterrainoffset {0} {1} {2}", vOffset.X, vOffset.Y, vOffset.Z));
		}

		public static void SetTerrainFilename(string terrainFilename)
		{
			SendCommand(string.Format("editorcommand setterrainfilename {0}", Enquote(terrainFilename)));
		}

		public static void SetBiomeFilename(string biomeFilename)
		{
			SendCommand(string.Format("editorcommand setbiomefilename {0}", Enquote(biomeFilename)));
		}

        public static void SetUseCustomDuplicatePoint(bool state)
        {
            // The flag is sent as 1 or 0.
            if(state == true)
            {
                SendCommand("editorcommand setusecustomduplicatepoint 1");
            }
            else
            {
                SendCommand("editorcommand setusecustomduplicatepoint 0");
            }
        }

        public static void SetMapDuplicatePoint(HPVector2 position)
        {
            // The X and Y coordinates are appended separated by a space.
            SendCommand("editorcommand setmapduplicatepoint " + position.X.ToString() + " " + position.Y.ToString() );
        }       

		//-------
		//-- particles
		public static void	RequestParticleEffectList()
		{
			SendCommand("editorcommand requestparticleeffectlist");
		}
		//------
		//-- game objects
		public static void RequestRoadMaterialList()
		{
			SendCommand("editorcommand requestroadmateriallist");
		}
        ////------
        ////-- miscellaneous

		private	static void ExportToBinaryAndSendCommand(string command, object serializable)
		{
			byte[] data = null;
			if(HPSerializable.ExportToBinaryBytes(serializable, out data))
			{
				SendCommand(command, data);
			}
		}

        public static void ToggleGrid()
        {
            SendCommand("editorcommand togglegrid");
        }

        public static void ToggleParticles()
        {
            SendCommand("editorcommand toggleparticles");
        }

        public static void ToggleRoads()
        {
            SendCommand("editorcommand toggleroads");
        }

        public static void ToggleVoxelWireframe()
        {
            SendCommand("editorcommand togglevoxelwireframe");
        }

        public static void ToggleSkybox()
        {
            SendCommand("editorcommand toggleskybox");
        }

        public static void ToggleGridLockedSelection()
        {
            SendCommand("editorcommand togglegridlockedselection");
        }

        public static void SetFilter(UInt32 flag)
        {
            // The flag value is sent as its decimal text.
            SendCommand("editorcommand setfilter " + flag.ToString());
        }

        /// <summary>
        /// Entering gameplay goes under the editorcommand prefix, while returning to editor mode is
        /// sent as a top-level switchtoeditormode command.
        /// </summary>
        public static void TestMap(bool flag, string levelName)
        {
            if(flag)
            {
                SendCommand("editorcommand switchtogameplaymode " + Enquote(levelName));
            }
            else
            {
                SendCommand("switchtoeditormode " + Enquote(levelName));
            }

        }

        // blocktransformation editor
        public static void SetBlockTransformationMode(bool flag)
        {
            // The flag is sent as 1 or 0.
            if(flag)
            {
                SendCommand("editorcommand setblocktransformationmode 1");
            }
            else
            {
                SendCommand("editorcommand setblocktransformationmode 0");
            }
        }

        public static void AddBlockTransformationKeyframe( string input )
        {
            SendCommand( "editorcommand addblocktransformationkeyframe " + input);
        }

        public static void DeleteBlockTransformationKeyframe( int index )
        {
            SendCommand("editorcommand deleteblocktransformationkeyframe " + index);
        }

        public static void ModifyBlockTransformationTime( string index, string name, string time )
        {
            SendCommand("editorcommand modifyblocktransformationtime " + index + " " + name + " " + time );
        }

        public static void RequestEditorBlockTransformationData()
        {
            SendCommand("editorcommand requesteditorblocktransformationdata");
        }
        
        public static void ChangeBlockTransformationKeyframe(string index)
        {
            //editorcommand changeblocktransformationkeyframe <int>
            SendCommand("editorcommand changeblocktransformationkeyframe " + index );
        }

        /// <summary>
        /// Each pair is trimmed and written as key,value; so [(" 1.5 ", "open")] becomes
        /// "1.5,open;". An empty list still sends the command, ending in a space.
        /// </summary>
        public static void SetBlockTransformationEvents( SerializableList<HPStringPair> eventList )
        {
            //editorcommand setblocktransformationevents <kf time1,event name1;...kf timex,event namex;>
            string events = "";
            foreach( var pair in eventList )
            {
                events += pair.mKey.Trim() + "," + pair.mValue.Trim() + ";";
            }
            SendCommand("editorcommand setblocktransformationevents " + events );
        }

        public static void SwapKeyframe( int indexLocation )
        {
            // editorcommand swapkeyframe <int>
            SendCommand("editorcommand swapkeyframe " + indexLocation.ToString());
        }
        // forceSelectAtKeyframe
        public static void ForceSelectedBlocksInKeyframe()
        {
            SendCommand("editorcommand forceselectedblocksinkeyframe");
        }

        // block group commands
        public static void AddBlockGroup(string name)
        {
            SendCommand("editorcommand addblockgroup " + name);
        }

        public static void SelectBlockGroup(int index, bool addToSelection)
        {
            // The index comes first, then 1 or 0 for adding to the current selection.
            SendCommand("editorcommand selectblockgroup " + index.ToString() + " " + ((addToSelection) ? "1" : "0"));
        }

        public static void RemoveBlockGroup(int index)
        {
            SendCommand("editorcommand removeblockgroup " + index.ToString());
        }

        public static void SetBlockGroupVisibility(int index, bool state)
        {
            SendCommand("editorcommand setblockgroupvisibility " + index.ToString() + " " + ((state) ? "1" : "0"));
        }

        public static void SetBlockGroupSelectable(int index, bool state)
        {
            SendCommand("editorcommand setblockgroupselectable " + index.ToString() + " " + ((state) ? "1" : "0"));
        }

        public static void RequestBlockGroupData()
        {
            SendCommand("editorcommand requestblockgroupdata");
        }

        public static void SetBlockGroupName(int index, string name)
        {
            SendCommand("editorcommand setblockgroupname " + index.ToString() + " " + name);
        }

        public static void SetBlockGroupSelection(int index)
        {
            SendCommand("editorcommand setblockgroupselection " + index.ToString());
        }

		public static void RequestSelectedBlockId()
        {
			SendCommand("editorcommand requestselectedblockid");
        }
        //---
        // random block rotation
        public static void RandomizeBlockRotation()
        {
            SendCommand("editorcommand randomizeblockrotation");
        }

        // upload to workshop
        public static void UploadToWorkshop( string packagePath, string imagePath )
        {
			// An empty image path is replaced with the word none before both paths are quoted.
			if ( imagePath == "" )
				imagePath = "none";
            SendCommand("editorcommand uploadtoworkshop " + Enquote( packagePath ) + " " + Enquote( imagePath ) );
        }

        
        public static void SetWorkshopPackageTitle( string title )
        {
            SendCommand("editorcommand setworkshoppackagetitle " + title );
        }
        
        public static void SetWorkshopPackageDescription( string description )
        {
            SendCommand("editorcommand setworkshoppackagedescription " + description );
        }

        public static void SetWorkshopPackageTags(bool singleplayer, bool multiplayer)
        {
            // Two flags are sent as 1 or 0, single-player first.
            SendCommand("editorcommand setworkshoppackagetags " + ((singleplayer) ? "1" : "0") +
                                                            " " + ((multiplayer) ? "1" : "0"));
        }

        // query steamid
        public static void QuerySteamId()
        {
            SendCommand("editorcommand querysteamid");
        }

		//------
		//-- commands to the game

		//block editor uses
		public static void AddSelectedBlock(UInt32 index)
		{
            // The block index is appended as its decimal text.
            SendCommand("editorcommand addselectedblock " + index.ToString() );
		}

		/// <summary>
		/// The count goes before the ids, so [7, 9] produces: editorcommand deleteselectedblocks 2
		/// 7 9. An empty list sends a count of 0.
		/// </summary>
		public static void DeleteSelectedBlocks(List<UInt32> ids)
		{
            string prefix = "editorcommand deleteselectedblocks ";
            prefix += ids.Count;

            for(int i = 0; i < ids.Count; ++i)
            {
                prefix += " ";
                prefix += ids[i];
            }

            SendCommand(prefix);
		}


		public static void NewLevel()
		{
            SendCommand("editorcommand newlevel");
		}

        public static void CenterOnSelectedBlock()
		{
            SendCommand("editorcommand centeronselectedblock");
		}

		public static void KeyframeBlockDeletionConfirmation(bool delete)
		{
			// The confirmation is sent as 1 or 0.
			SendCommand("editorcommand keyframeblockdeletionconfirmation " + ((delete) ? "1" : "0"));
		}

		public static void SetPrecisionMode(bool state)
		{
			SendCommand("editorcommand setprecisionmode " + ((state) ? "1" : "0"));
		}

		public static void ResetGridHeight()
		{
			SendCommand("editorcommand resetgridheight");
		}

		public static void SetMinCameraExtent()
		{
			SendCommand("editorcommand setmincameraextent");
		}

		public static void SetMaxCameraExtent()
		{
			SendCommand("editorcommand setmaxcameraextent");
		}

		public static void SetDefaultCameraExtents()
		{
			SendCommand("editorcommand setdefaultcameraextents");
		}

		public static void SetCameraExtentsMode(bool state)
		{
			SendCommand("editorcommand setcameraextentsmode " + ((state) ? "1" : "0"));
		}

		public static void ClearSelection()
        {
			// Sent immediately to every connection instead of waiting for the next Update.
			SendCommand("editorcommand clearselection", /*data=*/null, /*sendNow=*/true);
		}

		//--
		//-- Gameplay commands to Gameplay
		public static void	VerifySpawnNodes(List<string> scripts)
		{
			string scriptList = "";

			// Names are joined with @ and nothing follows the last one, so ["a", "b"] becomes a@b.
			// The command is sent immediately rather than queued.
			for(int i = 0; i < scripts.Count; ++i)
			{
				scriptList += scripts[i];
				if(i < (scripts.Count - 1))
					scriptList += '@';
			}

			SendCommand("editorcommand verifyspawnnodes " + scriptList, /*data=*/null, /*sendNow=*/true);
		}



		//------
		// for gameplay
		public static void  GetCameraPosition(HPVector3 objectToSet)
		{
			SendCommand("getcameraposition");
		}

		public static void  GetCameraTarget(HPVector3 objectToSet)
		{
			SendCommand("getcameratarget");
		}

		public static void  SetCameraTarget(HPVector3 objectToSet)
		{
			// The target's X, Y and Z are formatted into the command text.
			string command = string.Format("setcameratarget {0} {1} {2}", objectToSet.X, objectToSet.Y, objectToSet.Z);
			SendCommand(command);
		}
		#endregion

		#region Utility methods

		/// <summary>
		/// With sendNow, the command goes synchronously to every connection under the list lock,
		/// whatever each connection's state. Otherwise it is queued with timeDelay and numRetries
		/// is not stored, so a queued command carries only its name, data and delay.
		/// </summary>
		public static void			SendCommand(string commandName, byte[] commandData = null, bool sendNow = false, int numRetries = -1, double timeDelay = 0.0)
		{
			if(sendNow)
			{
				lock( mConnections )
				{
					foreach(EngineConnection connection in mConnections)
					{
						SendCommand(connection, commandName, commandData, numRetries);
					}
				}
			}
			else
			{
				lock( mQueuedCommands )
				{
					mQueuedCommands.Add(new Command(commandName, commandData, timeDelay));
				}
			}
		}

		/// <summary>
		/// The frame is a two-byte name length (low byte first), the UTF-8 name, then the raw data.
		/// For example, modereset with no data gives an 11-byte buffer: 9, 0, then the nine name
		/// bytes. It returns false when the connection has not been opened.
		/// </summary>
		public static bool SendCommand(EngineConnection connection, string commandName, byte[] commandData, int numRetries = -1)
		{
			if(connection.Network == null)
			{
				DRARORO.Output.Add(mOutput, DRARORO.Output.MessageType.Error, "Tried to send a command before the connection has been opened!");
				return false;
			}


			UTF8Encoding utf8		= new UTF8Encoding();
			byte[] commandStr		= utf8.GetBytes(commandName);
			int commandDataSize		= (commandData == null) ? 0 : commandData.Length;
			int totalSize			= 2 + commandStr.Length + commandDataSize;
			byte[] buffer			= new byte[totalSize];

			buffer[0]				= (byte)((commandStr.Length >> 0) & 0xFF);
			buffer[1]				= (byte)((commandStr.Length >> 8) & 0xFF);

			for(int i = 0; i < commandStr.Length; ++i)
			{
				buffer[i + 2]		= commandStr[i];
			}

			for(int i = 0; i < commandDataSize; ++i)
			{
				buffer[i + 2 + commandStr.Length]	= commandData[i];
			}
		
			
			if(connection.Connection == null)
				return false;

			// A successful first send returns true at once, and no reconnect happens.
			if(connection.Connection.SendReliable(/*channel=*/(byte)Channels.String, buffer))
			{
				buffer					= null;
				return true;
			}


			//------
			//-- retry to send...

			// Set the actual numRetries to 1 if it is negative
			numRetries				= (numRetries < 0) ? 1 : numRetries;

			// A negative count becomes one retry and 0 means none, so numRetries = 3 allows up to
			// four send attempts in total. Each retry closes and reopens the connection before
			// sending again.
			for(int i = 0; i < numRetries; ++i)
			{
				connection.Close();
				connection.Open();

				if(connection.Connection.SendReliable(/*channel=*/(byte)Channels.String, buffer))
				{
					buffer				= null;
					return true;
				}
			}

			buffer					= null;
			return false;
		}

		#endregion

		#region Utility methods

		/// <summary>
		/// Returns the first entry whose machine name matches exactly, case-sensitively, and whose
		/// port matches; null when none does.
		/// </summary>
		private static EngineConnection FindConnection(string targetMachine, ushort port = cDefaultPort)
		{
			EngineConnection foundConnection = null;

			lock( mConnections )
			{
				foreach(EngineConnection connection in mConnections)
				{
					if((connection.TargetMachine == targetMachine) && (connection.Port == port))
					{
						foundConnection = connection;
						break;
					}
				}
			}
			return foundConnection;
		}

		/// <summary>
		/// Wraps the text in double quotes so that names containing spaces reach the engine as one
		/// argument.
		/// </summary>
		private static string Enquote(string s)
		{
			return '"' + s + '"';
		}

        public static void ResizeWindow(int width, int height)
        {
            SendCommand("resizewindow " + width.ToString() + " " + height.ToString());
        }

		public static void SetMouseCapture(bool capture)
		{
			// The flag is sent as the text True or False, not as 1 or 0.
			SendCommand("setmousecapture " + capture.ToString());
		}

		public static void ActivateWindow(bool active)
		{
			// Sent immediately as 1 or 0 rather than queued.
			SendCommand(string.Format("activatewindow {0}", active ? "1" : "0"), /*data=*/null, /*sendNow=*/true);
		}

		#endregion

		#region Asset view

		/// <summary>
		/// Asset-view commands share the assetviewmode prefix and are queued, except
		/// StopParticleEffect, which is sent immediately.
		/// </summary>
		public class AssetViewMode
		{
			private const string cCommandPrefix = "assetviewmode ";

			public static void PlayParticleEffect(string effectName)
			{
				EngineInterface.SendCommand(cCommandPrefix + "playeffect " + effectName);
			}

			public static void StopParticleEffect()
			{
				EngineInterface.SendCommand(cCommandPrefix + "stopeffect", /*data=*/null, /*sendNow=*/true);
			}

			public static void RestartParticleEffect()
			{
				EngineInterface.SendCommand(cCommandPrefix + "restarteffect");
			}

			public static void LoadModel(string modelFileName)
			{
				// An empty file name hides the current model instead of loading one.
				if(modelFileName == "")
				{
					EngineInterface.SendCommand(cCommandPrefix + "hidemodel");
				}
				else
				{
					EngineInterface.SendCommand(cCommandPrefix + "loadmodel " + modelFileName);
				}
			}

			public static void LoadTerrain(string terrainFileName)
			{
				EngineInterface.SendCommand(cCommandPrefix + "loadterrain " + terrainFileName);
			}

			public static void LoadBiome(string biomeFileName)
			{
				EngineInterface.SendCommand(cCommandPrefix + "loadbiome " + biomeFileName);
			}

			public static void SetDrawLines(bool drawLines)
			{
				// Booleans in this group are sent as lowercase true or false.
				EngineInterface.SendCommand(cCommandPrefix + "setdisplayaxes " + drawLines.ToString().ToLower());
			}

			public static void SetShowTerrain(bool showTerrain)
			{
				EngineInterface.SendCommand(cCommandPrefix + "showterrain " + showTerrain.ToString().ToLower());
			}

			public static void SetMouseEnabled(bool enabled)
			{
				EngineInterface.SendCommand(cCommandPrefix + "mouseenabled " + enabled.ToString().ToLower());
			}

			public static void SetCameraDistance(float distance)
			{
				EngineInterface.SendCommand(cCommandPrefix + "setcameradistance " + distance.ToString());
			}

			public static void SetCameraRotation(float theta, float phi)
			{
				EngineInterface.SendCommand(cCommandPrefix + "setcamerarotation " + theta.ToString() + " " + phi.ToString());
			}

			public static void SetRepeatParticleEffect(bool repeat)
			{
				EngineInterface.SendCommand(cCommandPrefix + "repeatparticleeffect " + repeat.ToString().ToLower());
			}

			public static void SetSkybox(string name)
			{
				EngineInterface.SendCommand(cCommandPrefix + "setskybox " + name);
			}
		}

		#endregion

		#region Particle system

		/// <summary>
		/// Particle-system commands share the particlesystem prefix; UpdateState is the one
		/// exception and sends particleeditorstate instead.
		/// </summary>
		public class ParticleSystem
		{
			private const string cCommandPrefix = "particlesystem ";

			public static void SetSingleEmitter(string effectName, string emitterName)
			{
				// Both names are lower-cased before they are sent.
				EngineInterface.SendCommand(cCommandPrefix + "setsingleemitter " + effectName.ToLower() + " " + emitterName.ToLower());
			}

			public static void SetPaused(bool paused)
			{
				EngineInterface.SendCommand(cCommandPrefix + "setpaused " + paused.ToString().ToLower());
			}

			public static void SetVisible(bool visible)
			{
				EngineInterface.SendCommand(cCommandPrefix + "setvisible " + visible.ToString().ToLower());
			}

			/// <summary>
			/// Builds two comma lists and sends the display list before the playback list. For
			/// paused = true, visible = false, "fx", "em", drawLines = true, repeatAtEnd = false,
			/// mouseEnabled = true, "cur" the command is: particleeditorstate 1,0,1,cur 1,0,fx,em.
			/// It is queued with timeDelay, so it goes out on the first Update after the delay.
			/// </summary>
			public static void UpdateState(bool paused, bool visible, string singleEmitterEffectName, string singleEmitterName, bool drawLines, bool repeatAtEnd, bool mouseEnabled, string currentEffectName, double timeDelay)
			{
				string qParams = "";
				qParams += ((paused) ? "1" : "0") + ',';
				qParams += ((visible) ? "1" : "0") + ',';
				qParams += singleEmitterEffectName + ",";
				qParams += singleEmitterName;

				string rParams = "";
				rParams += ((drawLines) ? "1" : "0") + ',';
				rParams += ((repeatAtEnd) ? "1" : "0") + ',';
				rParams += ((mouseEnabled) ? "1" : "0") + ',';
				rParams += currentEffectName;

				EngineInterface.SendCommand("particleeditorstate " + rParams + " " + qParams, /*data=*/null, /*sendNow=*/false, /*numRetries=*/-1, timeDelay);
			}

			public static void EmittersChanged(string effectName)
			{
				// Sent immediately to every connection rather than queued.
				EngineInterface.SendCommand(cCommandPrefix + "emitterschanged " + effectName, /*data=*/null, /*sendNow=*/true);
			}
		}

		#endregion
	}
}
