/*
 * Keeps one network link from the editor to an engine at a given machine and port, driven by
 * repeated calls to Update. Each Update opens the link if needed, expires awaited responses whose
 * deadline has passed, reconnects when the link is down, sends the queued commands and drains
 * incoming events. Text replies on channel 0 come back as StringMessage objects and clear matching
 * expectations, while other channels are handed to EngineInterface. Close tears down the host and
 * network and logs every still-pending expectation as an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRARORO
{
    public class EngineConnection
    {
        public DRARORONetworkConnection Connection;
        public DRARORONetworkHost Client;
        public DRARORONet Network;

        /// <summary>
        /// These are defaults only; the constructor always overwrites both.
        /// </summary>
        public string TargetMachine = "localhost";
        public ushort Port = 4000;

        /// <summary>
        /// An entry leaves this list when a matching text reply arrives, when its Deadline passes
        /// during Update, or when Close runs; the last two cases log an error.
        /// </summary>
        public List<ExpectedResponse> ExpectedResponses = new List<ExpectedResponse>();

        public EngineConnection(string targetMachine, ushort port)
        {
            TargetMachine = targetMachine;
            Port = port;
        }
        /// <summary>
        /// Reads Connection directly, so this property and the two below need Open to have run
        /// first.
        /// </summary>
        public string StateName
        {
            get
            {
                if (Connection.State == DRARORONetworkConnection.ConnectionState.Connecting)
                    return "Searching...";
                else
                    return Connection.State.ToString();
            }
        }
        /// <summary>
        /// Blue while a connection is being set up, green once it has succeeded or is connected,
        /// and red for the disconnect states and anything else.
        /// </summary>
        public System.Drawing.Color StateColor
        {
            get
            {
                if (Connection.State == DRARORONetworkConnection.ConnectionState.Connecting)
                    return System.Drawing.Color.Blue;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.AcknowledgingConnect)
                    return System.Drawing.Color.Blue;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.ConnectionPending)
                    return System.Drawing.Color.Blue;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.ConnectionSucceeded)
                    return System.Drawing.Color.Green;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.Connected)
                    return System.Drawing.Color.Green;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.Unused)
                    return System.Drawing.Color.Red;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.DisconnectLater)
                    return System.Drawing.Color.Red;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.Disconnecting)
                    return System.Drawing.Color.Red;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.AcknowledgingDisconnect)
                    return System.Drawing.Color.Red;
                else if (Connection.State == DRARORONetworkConnection.ConnectionState.Zombie)
                    return System.Drawing.Color.Red;
                else
                    return System.Drawing.Color.Red;
            }
        }
        /// <summary>
        /// Connecting and connected states return false, so a link that is still being set up is
        /// left alone.
        /// </summary>
        public bool NeedsReconnect
        {
            get
            {
                return (Connection.State == DRARORONetworkConnection.ConnectionState.Unused ||
                    Connection.State == DRARORONetworkConnection.ConnectionState.DisconnectLater ||
                    Connection.State == DRARORONetworkConnection.ConnectionState.Disconnecting ||
                    Connection.State == DRARORONetworkConnection.ConnectionState.AcknowledgingDisconnect ||
                    Connection.State == DRARORONetworkConnection.ConnectionState.Zombie);
            }
        }
        /// <summary>
        /// Builds a fresh network object and client host on every call and starts connecting.
        /// Whether it succeeded is known only later, through events and Connection.State.
        /// </summary>
        public void Open()
        {
            Network = new DRARORONet();
            Network.Initialize();
            Client = Network.CreateNetworkHostClient((IntPtr)2, 0, 0);

            Connection = Client.Connect(TargetMachine, Port, 10);
        }
        public void Close()
        {
            // Returns at once when Open has not run or a previous Close has already cleared the
            // fields.
            if (Network == null || Connection == null)
                return;

            {
                Connection.Disconnect(DRARORONetworkConnection.DisconnectType.NotifyButDontWait, 0);

                // Polls the host in 1 ms services for up to 100 ms and stops early once a
                // Disconnect event arrives, so the disconnect gets a bounded time before the host
                // is destroyed.
                int delayMS = 100;
                DateTime timeToStopWaiting = DateTime.Now.AddMilliseconds(delayMS);
                DRARORONetworkEvent e = Client.ServiceConnectionAndGetEvent(1);
                while ((e == null || e.eventType != DRARORONetworkEvent.Type.Disconnect) && timeToStopWaiting > DateTime.Now)
                {
                    e = Client.ServiceConnectionAndGetEvent(1);
                }
            }

            Network.DestroyHost(Client);
            Network.Shutdown();
            // Clearing these fields makes the next Update call Open again.
            Network = null;
            Client = null;
            Connection = null;

            foreach (ExpectedResponse er in ExpectedResponses)
                Output.Add(EngineInterface.Output, Output.MessageType.Error, "Failed to get a response we were expecting before we shut down the connection: " + er.Response);
            ExpectedResponses.Clear();
        }
        /// <summary>
        /// Received text replies are appended to stringMessages, so it must not be null when any
        /// arrive; queuedCommands may be null.
        /// </summary>
        public void Update(List<EngineInterface.Command> queuedCommands, List<StringMessage> stringMessages)
        {
            // Connect
            if (Network == null)
                Open();

            // Tick down expected responses
            for (int i = 0; i < ExpectedResponses.Count;)
            {
                // The index advances only when nothing is removed. With [expired A, B], A is
                // removed at 0, B shifts to 0 and is checked on the next pass.
                ExpectedResponse er = ExpectedResponses[i];
                if (er.Deadline < DateTime.Now)
                {
                    Output.Add(EngineInterface.Output, Output.MessageType.Error, "Failed to get a response we were expecting from " + TargetMachine + ":" + Port + ": " + er.Response);
                    ExpectedResponses.RemoveAt(i);
                }
                else
                    i++;
            }

            // Connect again if we're not
            if (NeedsReconnect)
            {
                Close();

                Open();

                // Connecting is not a reconnect state, so this returns only when the fresh Open
                // leaves the link down, and sending and event handling are skipped for this call.
                if (NeedsReconnect)
                    return;
            }


            // Process command queue
            if (queuedCommands != null)
            {
                // Every queued command is sent on each call; the list is not cleared here.
                foreach (EngineInterface.Command cmd in queuedCommands)
                    EngineInterface.SendCommand(this, cmd.Name, cmd.Data, 0);
            }

            // Process any network events
            HandleNetworkEvents(stringMessages);
        }
        /// <summary>
        /// Drains pending events until none is left or a disconnect is seen.
        /// </summary>
        private void HandleNetworkEvents(List<StringMessage> stringMessages)
        {
            if (Client != null)
            {
                for (; ; )
                {
                    DRARORONetworkEvent e = Client.ServiceConnectionAndGetEvent(1);
                    if (e == null)
                        break;
                    switch (e.eventType)
                    {
                        case DRARORONetworkEvent.Type.Connect:
                            HandleNetworkEvent_Connect();
                            break;
                        case DRARORONetworkEvent.Type.Disconnect:
                            HandleNetworkEvent_Disconnect();
                            // Returns instead of looping because the disconnect handler may call
                            // Close, which sets Client to null.
                            return;
                        case DRARORONetworkEvent.Type.Receive:
                            {
                                StringMessage stringMessage = HandleNetworkEvent_Receive(e.channelID, e.packetData);
                                if (stringMessage != null)
                                    stringMessages.Add(stringMessage);
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }
        private void HandleNetworkEvent_Connect()
        {
            EngineInterface.ProcessConnect(this);
        }
        private void HandleNetworkEvent_Disconnect()
        {
            // Only a link that was Connected is reported and closed here. In any other state the
            // link is left for NeedsReconnect on the next Update.
            if (Connection.State == DRARORONetworkConnection.ConnectionState.Connected)
            {
                EngineInterface.ProcessDisconnect(this);
                Close();
            }
        }
        /// <summary>
        /// Routes a packet by channel: 0 is text returned to the caller; 1, 2 and 3 go to
        /// EngineInterface as binary, debug and command data; any other channel yields null.
        /// </summary>
        private StringMessage HandleNetworkEvent_Receive(byte channelID, byte[] data)
        {
            StringMessage result = null;
            if (channelID == 0)
            {
                // ASCII decoding turns any byte above 127 into '?'. An empty packet produces no
                // message.
                System.Text.ASCIIEncoding encoder = new System.Text.ASCIIEncoding();
                string s = encoder.GetString(data);
                if (s.Length > 0)
                {
                    result = new StringMessage();
                    result.Message = s;
                    result.SourceMachine = TargetMachine;

                    // Do we have an inbound command handler waiting for us to retrieve this response?
                    for (int i = 0; i < ExpectedResponses.Count;)
                    {
                        // Uses an exact, case-sensitive comparison and removes every expectation
                        // with this text, so two identical expectations are both satisfied by one
                        // reply.
                        if (ExpectedResponses[i].Response == s)
                        {
                            ExpectedResponses.RemoveAt(i);
                        }
                        else
                            i++;
                    }

                }
            }
            else if (channelID == 1)
            {
                result = null;

                EngineInterface.ProcessBinaryMessage(TargetMachine, data);
            }
            else if (channelID == 2)
            {
                result = null;
                EngineInterface.ProcessDebugMessage(TargetMachine, data);
            }
            else if (channelID == 3)
            {
                result = null;
                EngineInterface.ProcessCommandMessage(TargetMachine, data);
            }
            return result;
        }

    }
}
