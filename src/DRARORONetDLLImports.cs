/*
 * Binds native ENet entry points in enet.dll with the cdecl convention so the editor can open
 * sockets, create hosts and peers, and move packets. Hosts, peers, packets, addresses and events
 * cross the boundary as raw IntPtr values, and sockets cross as int handles. The managed side
 * never reads their fields, so they are created and freed only through these functions.
 * enet_initialize must return 0 before any other call is made, and enet_deinitialize ends use of
 * the library. Parameters that are size_t natively are typed IntPtr, so their width follows the
 * process's pointer size.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DRARORO
{
	static class DRARORONetDLLImports
	{
		/// <summary>
		/// Arrays of this struct are passed behind an IntPtr to enet_socket_send and
		/// enet_socket_receive, so its bytes must match the native layout exactly. Declaration
		/// order puts the length first and the data pointer after it, each pointer-sized.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct ENetBuffer
		{
            public IntPtr dataLength;
            public IntPtr data;
		}

		#region enet invoke

		/// <summary>
		/// These values reach enet_socket_set_option as a plain int, so they must stay equal to the
		/// native option numbers.
		/// </summary>
		public enum ENetSocketOption
		{
			ENET_SOCKOPT_NONBLOCK = 1,
			ENET_SOCKOPT_BROADCAST = 2,
			ENET_SOCKOPT_RCVBUF = 3,
			ENET_SOCKOPT_SNDBUF = 4,
			ENET_SOCKOPT_REUSEADDR = 5
		}

		public enum ENetSocketType
		{
			ENET_SOCKET_TYPE_STREAM = 1,
			ENET_SOCKET_TYPE_DATAGRAM = 2
		}

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_initialize();

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_deinitialize();

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern uint enet_time_get();

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_time_set(uint time);

		/// <summary>
		/// Returns a native socket handle as an int. That handle is the socket argument of the
		/// other enet_socket_* calls and is released with enet_socket_destroy.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_socket_create(int type); // ENetSocketType

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_socket_accept(int socket, IntPtr address);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_socket_connect(int socket, IntPtr address);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_socket_send(int socket, IntPtr address, IntPtr buffers, IntPtr numBuffers);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_socket_receive(int socket, IntPtr address, IntPtr buffers, IntPtr numBuffers);

		/// <summary>
		/// condition is passed by ref because the native call reads it as the wait mask and writes
		/// back the conditions that became ready. timeout is in milliseconds.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_socket_wait(int socket, ref UInt32 condition, UInt32 timeout);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_socket_set_option(int socket, int opt, int value); // ENetSocketOption

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_socket_destroy(int socket);

		/// <summary>
		/// hostName is marshaled as an ANSI string, which is the DllImport default. The call
		/// returns 0 when the name resolves into the address and a negative value otherwise.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern Int32 enet_address_set_host(IntPtr address, string hostName);

		/// <summary>
		/// The native side writes a null-terminated name into hostName, so the StringBuilder needs
		/// a capacity of at least nameLength.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern Int32 enet_address_get_host_ip(IntPtr address, StringBuilder hostName, IntPtr nameLength);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern Int32 enet_address_get_host(IntPtr address, StringBuilder hostName, IntPtr nameLength);

		/// <summary>
		/// If initialData is IntPtr.Zero, the packet gets size bytes that are not initialized. Once
		/// enet_peer_send or enet_host_broadcast accepts a packet, ENet owns it, so
		/// enet_packet_destroy is only for packets that were never handed over.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern IntPtr enet_packet_create(IntPtr initialData, IntPtr size, UInt32 flags);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_packet_destroy(IntPtr packetData);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_packet_resize(IntPtr packetData, IntPtr newSize);

		/// <summary>
		/// Returns IntPtr.Zero on failure. peerCount caps how many peers the host can hold, and a
		/// bandwidth of 0 means unlimited.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern IntPtr enet_host_create(IntPtr pPreAllocatedHost, IntPtr address, IntPtr peerCount, IntPtr channelLimit, UInt32 incomingBandwidth, UInt32 outgoingBandwidth);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_host_destroy(IntPtr host);

		/// <summary>
		/// Returns the new peer, or IntPtr.Zero when no peer slot is free. The connection completes
		/// later, through enet_host_service.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern IntPtr enet_host_connect(IntPtr host, IntPtr address, IntPtr channelCount, UInt32 data);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_host_check_events(IntPtr host, IntPtr nextEvent);

		/// <summary>
		/// Sends queued packets, receives incoming ones, and fills the native event at nextEvent.
		/// It returns a positive value when an event was delivered, 0 when none arrived within
		/// timeOut milliseconds, and a negative value on failure.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_host_service(IntPtr host, IntPtr nextEvent, UInt32 timeOut);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_host_flush(IntPtr host);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_host_broadcast(IntPtr host, byte channelID, IntPtr broadcastPacket);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_host_bandwidth_limit(IntPtr host, UInt32 incomingBandwidth, UInt32 outgoingBandwidth);
		
		/// <summary>
		/// Returns 0 when the packet is queued, and ENet then owns the packet.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_peer_send(IntPtr peer, byte channelID, IntPtr packet);
		
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern IntPtr enet_peer_receive(IntPtr peer, byte channelID);
		
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_peer_ping(IntPtr peer);
		
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_peer_reset(IntPtr peer);
		
		/// <summary>
		/// All three disconnect calls deliver dataToExplain to the remote side. This one waits for
		/// acknowledgement, the _now form drops the peer at once, and the _later form first sends
		/// the outgoing packets still queued.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_peer_disconnect(IntPtr peer, UInt32 dataToExplain);

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_peer_disconnect_now(IntPtr peer, UInt32 dataToExplain);
		
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_peer_disconnect_later(IntPtr peer, UInt32 dataToExplain);
		
		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void enet_peer_throttle_configure(IntPtr peer, UInt32 interval, UInt32 accel, UInt32 decel);
		
		#endregion
		
		#region enet custom
		
		// custom

		[System.Runtime.InteropServices.DllImport(@"enet.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int enet_peer_get_connection_state(IntPtr peer);
		#endregion
	}
}
