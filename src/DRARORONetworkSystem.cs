/*
 * Wraps the native ENet calls in DRARORONetDLLImports in two classes: a host that opens
 * connections, sends and polls for events, and a connection that sends to one peer and disconnects
 * it. Each holds only a native handle, and zero means invalid. Outgoing bytes are copied into
 * unmanaged memory, wrapped in a native packet and queued on the peer. Incoming events are read
 * from an unmanaged buffer at fixed offsets and copied into a DRARORONetworkEvent. Broadcasts
 * reach only connections made through this host's Connect, the only code that fills its list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace DRARORO
{
    public class DRARORONetworkConnection
    {
        /// <summary>
        /// Disconnect maps each value to one native call: reset, disconnect_now, disconnect and
        /// disconnect_later, in that order.
        /// </summary>
        public enum DisconnectType
        {
            ForceAndDontNotify = 0,
            NotifyButDontWait,
            NotifyAndWaitForAck,
            SendAllPacketsAndNotify
        };

        /// <summary>
        /// Disconnected and Unused both equal 0, so a state read as 0 cannot tell them apart;
        /// InvalidHandle at -1 lies below the values that count up from 1.
        /// </summary>
        public enum ConnectionState
        {
            InvalidHandle = -1,
            Disconnected = 0,
            Unused = 0,
            Connecting = 1,
            AcknowledgingConnect,
            ConnectionPending,
            ConnectionSucceeded,
            Connected,
            DisconnectLater,
            Disconnecting,
            AcknowledgingDisconnect,
            Zombie
        };

        /// <summary>
        /// Asks the native side on every read instead of caching, so it shows the peer's current
        /// state.
        /// </summary>
        public ConnectionState State
        {
            get
            {
                return (ConnectionState)DRARORONetDLLImports.enet_peer_get_connection_state(handle);
            }
        }

        public IntPtr Handle
        {
            get
            {
                return handle;
            }
            set
            {
                handle = value;
            }
        }

        /// <summary>
        /// Storage for the caller only; nothing here reads it. Events build their own connection
        /// objects, so a value set on one instance is not seen on the wrapper an event returns for
        /// the same peer.
        /// </summary>
        public uint UserData
        {
            get
            {
                return userData;
            }
            set
            {
                userData = value;
            }
        }

        public bool IsValid()
        {
            return (handle != IntPtr.Zero);
        }

        /// <summary>
        /// Appends a zero byte and encodes as ASCII, so "hi" goes out as the three bytes 68 69 00;
        /// characters outside ASCII become '?'.
        /// </summary>
        public bool SendReliable(byte channel, string data)
        {
            ASCIIEncoding encoder = new ASCIIEncoding();
            byte[] sendBuffer = encoder.GetBytes(data + '\0');
            return SendReliable(channel, sendBuffer);
        }

        /// <summary>
        /// The bytes go into unmanaged memory because the native packet call takes a pointer. The 1
        /// passed as the last argument is the only difference from SendUnreliable, which passes 2.
        /// </summary>
        public bool SendReliable(byte channel, byte[] data)
        {
            IntPtr dataPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, dataPtr, data.Length);

            IntPtr packet = DRARORONetDLLImports.enet_packet_create(dataPtr, new IntPtr(data.Length), 1);
            int peerSendReturn = DRARORONetDLLImports.enet_peer_send(handle, channel, packet);

            //The docs say I should not free this, but if I don't free it i get
            //infinite memory use. It seems like it's copying it at send and
            //destroying it at recieve time, and we don't know when the receive
            //will actually happen.
            Marshal.FreeHGlobal(dataPtr);

            // A negative return means the peer did not accept the packet, so it is destroyed here;
            // a packet that was accepted is not destroyed here.
            if (peerSendReturn < 0)
            {
                DRARORONetDLLImports.enet_packet_destroy(packet);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same steps as the byte-array SendReliable, except the packet is created with flag value
        /// 2.
        /// </summary>
        public bool SendUnreliable(byte channel, byte[] data)
        {
            IntPtr dataPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, dataPtr, data.Length);

            IntPtr packet = DRARORONetDLLImports.enet_packet_create(dataPtr, new IntPtr(data.Length), 2);
            int peerSendReturn = DRARORONetDLLImports.enet_peer_send(handle, channel, packet);

            //The docs say I should not free this, but if I don't free it i get
            //infinite memory use. It seems like it's copying it at send and
            //destroying it at recieve time, and we don't know when the receive
            //will actually happen.
            Marshal.FreeHGlobal(dataPtr);

            if (peerSendReturn < 0)
            {
                DRARORONetDLLImports.enet_packet_destroy(packet);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A value outside the four named ones does nothing. explanation goes to the three
        /// notifying calls; the reset sends nothing.
        /// </summary>
        public void Disconnect(DRARORONetworkConnection.DisconnectType type, uint explanation)
        {
            if (DisconnectType.ForceAndDontNotify == type)
            {
                DRARORONetDLLImports.enet_peer_reset(handle);
            }
            else if (DisconnectType.NotifyButDontWait == type)
            {
                DRARORONetDLLImports.enet_peer_disconnect_now(handle, explanation);
            }
            else if (DisconnectType.NotifyAndWaitForAck == type)
            {
                DRARORONetDLLImports.enet_peer_disconnect(handle, explanation);
            }
            else if (DisconnectType.SendAllPacketsAndNotify == type)
            {
                DRARORONetDLLImports.enet_peer_disconnect_later(handle, explanation);
            }
        }

        IntPtr handle;
        uint userData;
    }

    public class DRARORONetworkHost
    {
        /// <summary>
        /// Filled only by the Connect overloads and walked by the broadcast methods.
        /// </summary>
        List<DRARORONetworkConnection> connections = new List<DRARORONetworkConnection>();
        IntPtr handle;

        public IntPtr Handle
        {
            get
            {
                return handle;
            }
            set
            {
                handle = value;
            }
        }

        public bool IsValid()
        {
            return (handle != IntPtr.Zero);
        }

        /// <summary>
        /// Resolves the name into a DRARORONetAddress and marshals it into a 6-byte unmanaged block
        /// for the native connect call, freeing the block right after. A new object is always
        /// returned, but one with a zero handle is not added to the list, so callers must check
        /// IsValid.
        /// </summary>
        public DRARORONetworkConnection Connect(string hostName, ushort port, uint numChannels)
        {
            DRARORONetAddress address = new DRARORONetAddress();
            address.SetFromHostName(hostName, port);

            IntPtr ptrAddress = System.Runtime.InteropServices.Marshal.AllocHGlobal(6);
            System.Runtime.InteropServices.Marshal.StructureToPtr(address, ptrAddress, false);

            IntPtr ptrNewPeer = DRARORONetDLLImports.enet_host_connect(handle, ptrAddress, new IntPtr(numChannels), 0);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrAddress);

            DRARORONetworkConnection connection = new DRARORONetworkConnection();
            connection.Handle = ptrNewPeer;
            if (connection.IsValid())
                connections.Add(connection);
            return connection;
        }

        /// <summary>
        /// Same as the host-name overload, but the address is built from four bytes, so 127, 0, 0,
        /// 1 targets that dotted address.
        /// </summary>
        public DRARORONetworkConnection Connect(byte a1, byte a2, byte a3, byte a4, ushort port, uint numChannels)
        {
            DRARORONetAddress address = new DRARORONetAddress();
            address.SetFromAddrBytes(a1, a2, a3, a4, port);

            IntPtr ptrAddress = System.Runtime.InteropServices.Marshal.AllocHGlobal(6);
            System.Runtime.InteropServices.Marshal.StructureToPtr(address, ptrAddress, false);

            IntPtr ptrNewPeer = DRARORONetDLLImports.enet_host_connect(handle, ptrAddress, new IntPtr(numChannels), 0);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrAddress);

            DRARORONetworkConnection connection = new DRARORONetworkConnection();
            connection.Handle = ptrNewPeer;
            if (connection.IsValid())
                connections.Add(connection);
            return connection;
        }

        public void Flush()
        {
            DRARORONetDLLImports.enet_host_flush(handle);
        }

        /// <summary>
        /// Sends to each stored connection in turn and ignores each result, so a failed send to one
        /// peer does not stop the others.
        /// </summary>
        public void BroadcastReliable(byte channel, byte[] data)
        {
            foreach (DRARORONetworkConnection nextConnection in connections)
            {
                nextConnection.SendReliable(channel, data);
            }
        }

        public void BroadcastUnreliable(byte channel, byte[] data)
        {
            foreach (DRARORONetworkConnection nextConnection in connections)
            {
                nextConnection.SendUnreliable(channel, data);
            }
        }

        public void BandwidthLimit(uint incomingBandwidthLimit, uint outgoingBandwidthLimit)
        {
            DRARORONetDLLImports.enet_host_bandwidth_limit(handle, incomingBandwidthLimit, outgoingBandwidthLimit);
        }

        /// <summary>
        /// Polls once through enet_host_check_events and returns null when the result is zero or
        /// below; otherwise it decodes the event the same way ServiceConnectionAndGetEvent does.
        /// </summary>
        public DRARORONetworkEvent CheckForEvent()
        {
            // The buffer holds a 4-byte type padded to pointer width, the peer pointer, a 4-byte
            // channel slot, 4-byte extra data and the packet pointer: 8 plus three pointers, so 32
            // bytes in a 64-bit process and 20 in a 32-bit one.
            int structSize = 8 + IntPtr.Size * 3;
            IntPtr eventPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(structSize);
            int serviceResult = DRARORONetDLLImports.enet_host_check_events(handle, eventPtr);

            if (serviceResult <= 0)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(eventPtr);

                return null;
            }

            DRARORONetworkEvent netEvent = new DRARORONetworkEvent();

            int offset = 0;
            netEvent.eventType = (DRARORONetworkEvent.Type)System.Runtime.InteropServices.Marshal.ReadInt32(eventPtr, offset);
            offset += IntPtr.Size; //for some reason the memory for an int is reserved but empty.

            // Reads fall at offsets 0, 8, 16, 20 and 24 with 8-byte pointers, and at 0, 4, 8, 12
            // and 16 with 4-byte pointers.
            IntPtr peerHandle = System.Runtime.InteropServices.Marshal.ReadIntPtr(eventPtr, offset);
            // A fresh wrapper around the peer handle, not the object in the host's list, so its
            // UserData starts at zero.
            if (peerHandle != IntPtr.Zero) netEvent.connection = new DRARORONetworkConnection { Handle = peerHandle };
            offset += IntPtr.Size;

            netEvent.channelID = System.Runtime.InteropServices.Marshal.ReadByte(eventPtr, offset);
            offset += 4; //stupid alignment :(

            netEvent.extraData = (uint)System.Runtime.InteropServices.Marshal.ReadInt32(eventPtr, offset);
            offset += 4; //and again, but this is due to how windows stores ints.

            IntPtr packetHandle = System.Runtime.InteropServices.Marshal.ReadIntPtr(eventPtr, offset);

            // Only Receive events carry data. The packet's type, data pointer and length are read
            // at one, two and three pointer widths in, the bytes are copied to a managed array,
            // and the native packet is destroyed, so packetHandle is dead afterwards.
            if (packetHandle != IntPtr.Zero && netEvent.eventType == DRARORONetworkEvent.Type.Receive)
            {
                netEvent.packetType = (DRARORONetworkEvent.PacketType)System.Runtime.InteropServices.Marshal.ReadInt32(packetHandle, IntPtr.Size);

                uint dataLength = (uint)System.Runtime.InteropServices.Marshal.ReadInt32(packetHandle, IntPtr.Size * 3);
                IntPtr dataPtr = System.Runtime.InteropServices.Marshal.ReadIntPtr(packetHandle, IntPtr.Size * 2);

                netEvent.packetData = new byte[dataLength];
                System.Runtime.InteropServices.Marshal.Copy(dataPtr, netEvent.packetData, 0, (int)dataLength);

                DRARORONetDLLImports.enet_packet_destroy(packetHandle);
            }
            else
            {
                // Every other event gets PacketType.None and null data.
                netEvent.packetType = DRARORONetworkEvent.PacketType.None;
                netEvent.packetData = null;
            }

            // The event buffer is freed on both the early return and this one.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(eventPtr);

            return netEvent;
        }

        /// <summary>
        /// Decodes exactly as CheckForEvent, but enet_host_service first services the host and
        /// waits up to timeout milliseconds for an event.
        /// </summary>
        public DRARORONetworkEvent ServiceConnectionAndGetEvent(uint timeout)
        {
            int structSize = 8 + IntPtr.Size * 3;
            IntPtr eventPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(structSize);
            int serviceResult = DRARORONetDLLImports.enet_host_service(handle, eventPtr, timeout);

            if (serviceResult <= 0)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(eventPtr);

                return null;
            }

            DRARORONetworkEvent netEvent = new DRARORONetworkEvent();

            int offset = 0;
            netEvent.eventType = (DRARORONetworkEvent.Type)System.Runtime.InteropServices.Marshal.ReadInt32(eventPtr, offset);
            offset += IntPtr.Size; //for some reason the memory for an int is reserved but empty.

            IntPtr peerHandle = System.Runtime.InteropServices.Marshal.ReadIntPtr(eventPtr, offset);
            if (peerHandle != IntPtr.Zero) netEvent.connection = new DRARORONetworkConnection { Handle = peerHandle };
            offset += IntPtr.Size;

            netEvent.channelID = System.Runtime.InteropServices.Marshal.ReadByte(eventPtr, offset);
            offset += 4; //stupid alignment :(

            netEvent.extraData = (uint)System.Runtime.InteropServices.Marshal.ReadInt32(eventPtr, offset);
            offset += 4; //and again, but this is due to how windows stores ints.

            IntPtr packetHandle = System.Runtime.InteropServices.Marshal.ReadIntPtr(eventPtr, offset);

            if (packetHandle != IntPtr.Zero && netEvent.eventType == DRARORONetworkEvent.Type.Receive)
            {
                netEvent.packetType = (DRARORONetworkEvent.PacketType)System.Runtime.InteropServices.Marshal.ReadInt32(packetHandle, IntPtr.Size);

                uint dataLength = (uint)System.Runtime.InteropServices.Marshal.ReadInt32(packetHandle, IntPtr.Size * 3);
                IntPtr dataPtr = System.Runtime.InteropServices.Marshal.ReadIntPtr(packetHandle, IntPtr.Size * 2);

                netEvent.packetData = new byte[dataLength];
                System.Runtime.InteropServices.Marshal.Copy(dataPtr, netEvent.packetData, 0, (int)dataLength);

                DRARORONetDLLImports.enet_packet_destroy(packetHandle);
            }
            else
            {
                netEvent.packetType = DRARORONetworkEvent.PacketType.None;
                netEvent.packetData = null;
            }

            System.Runtime.InteropServices.Marshal.FreeHGlobal(eventPtr);

            return netEvent;
        }
    }

        /// <summary>
        /// Carries a list's size before and after a change; both values are set once, in the
        /// constructor.
        /// </summary>
        public class ListSizeChangedEventArgs : EventArgs
        {
            public int OldListSize;
            public int NewListSize;

            public ListSizeChangedEventArgs(int oldSize, int newSize)
            {
                OldListSize = oldSize;
                NewListSize = newSize;
            }
        }
}
