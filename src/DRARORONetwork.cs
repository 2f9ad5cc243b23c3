/*
 * Wraps native ENet calls for addresses and hosts behind managed types. DRARORONetAddress mirrors
 * the native 6-byte address so it can be marshalled to and from unmanaged buffers. DRARORONet
 * initializes the library and creates or destroys hosts, handing back DRARORONetworkHost objects
 * that hold the native handle. DRARORONetworkEvent carries what one network event reports.
 */
#region Using Statements
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
#endregion

namespace DRARORO
{
	/// <summary>
	/// The native calls read and write this exact layout: 6 bytes, host at offset 0 and port at
	/// offset 4. Changing it breaks marshalling.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size=6)]
	public class DRARORONetAddress
	{
		[FieldOffset(0)]
        public uint host; // host IP address
        [FieldOffset(4)]
        public ushort port; // port number
        /// <summary>
        /// Resolves hostName into a temporary native buffer and, on success, copies it over this
        /// object. Either way port is then set to hostPort, and on failure host becomes 0.
        /// </summary>
        public bool SetFromHostName(string hostName, ushort hostPort)
        {
	        port = 0;
	        bool retVal;
	        IntPtr thisPtr = Marshal.AllocHGlobal(6);
	        int hostCalled = DRARORONetDLLImports.enet_address_set_host(thisPtr, hostName);
	        if(hostCalled == 0)
	        {
		        Marshal.PtrToStructure(thisPtr, this);
		        retVal = true;
	        }
	        else
	        {
		        host = 0;
		        retVal = false;
	        }
	        Marshal.FreeHGlobal(thisPtr);
	        port = hostPort;
	        return retVal;
        }
		public void SetFromAddrBytes(byte A, byte B, byte C, byte D, ushort _port)
		{
			// A is the lowest byte, so 192,168,1,10 gives 0x0A01A8C0, which sits in little-endian
			// memory as C0 A8 01 0A. The port is stored as given, with no byte swap.
			host = A + ((uint)(B) << 8) + ((uint)(C) << 16) + ((uint)(D) << 24);
			port = (ushort)_port;
		}
		/// <summary>
		/// Reverse-resolves the address into a 2048-character buffer. Returns
		/// "&lt;unable.to.resolve&gt;" when the native call returns nonzero.
		/// </summary>
		public string GetName()
		{
			string retVal = "<unable.to.resolve>";
			StringBuilder sBuilder = new StringBuilder(2048);
			
			IntPtr thisPtr = Marshal.AllocHGlobal(6);
			Marshal.StructureToPtr(this, thisPtr, false);
			
			if(DRARORONetDLLImports.enet_address_get_host(thisPtr, sBuilder, (IntPtr)2048) == 0)
			{
				retVal = sBuilder.ToString();
			}
			
			Marshal.FreeHGlobal(thisPtr);
			
			return retVal;
		}
		/// <summary>
		/// Works like GetName but asks for the numeric dotted form.
		/// </summary>
		public string GetDottedIPName()
		{
			string retVal = "<unable.to.resolve>";
			StringBuilder sBuilder = new StringBuilder(2048);
			
			IntPtr thisPtr = Marshal.AllocHGlobal(6);
			Marshal.StructureToPtr(this, thisPtr, false);
			
			if(DRARORONetDLLImports.enet_address_get_host_ip(thisPtr, sBuilder, (IntPtr)2048) == 0)
			{
				retVal = sBuilder.ToString();
			}
			
			Marshal.FreeHGlobal(thisPtr);
			
			return retVal;
		}
	}
	public class DRARORONet
	{
		public DRARORONet()
		{
		}
		/// <summary>
		/// Only a return value of -1 counts as failure.
		/// </summary>
		public bool Initialize()
		{
			int initialized = DRARORONetDLLImports.enet_initialize();
			if (initialized == -1)
			{
				return false;
			}
			return true;
		}
		public void Shutdown()
		{
			DRARORONetDLLImports.enet_deinitialize();
		}
		/// <summary>
		/// Host 0 lets ENet bind on any local address at the given port. The address buffer is
		/// freed right after creation, and a zero handle makes this return null.
		/// </summary>
		public DRARORONetworkHost CreateNetworkHostServer(UInt16 port, IntPtr maxIncomingConnections, uint incomingBandwidthLimit, uint outgoingBandwidthLimit)
		{
			DRARORONetAddress addr = new DRARORONetAddress();
			addr.host = 0;
			addr.port = port;
			
			IntPtr networkAddressPointer = Marshal.AllocHGlobal(6);
			Marshal.StructureToPtr(addr, networkAddressPointer, false);
			
			IntPtr hostIDPointer = DRARORONetDLLImports.enet_host_create(
				(IntPtr)0, 
				networkAddressPointer,
				maxIncomingConnections,
				(IntPtr)0,
				incomingBandwidthLimit,
				outgoingBandwidthLimit);
			
			Marshal.FreeHGlobal(networkAddressPointer);
			
			if(hostIDPointer == (IntPtr)0)
			{
				return null;
			}
			
			return new DRARORONetworkHost{ Handle = hostIDPointer};
		}
		/// <summary>
		/// Zeroes the handle after destroying, so the object no longer refers to the freed native
		/// host.
		/// </summary>
		public void DestroyHost(DRARORONetworkHost host)
		{
			DRARORONetDLLImports.enet_host_destroy(host.Handle);
			host.Handle = (IntPtr)0;
		}
		/// <summary>
		/// Passes no address, so the host accepts no incoming connections and only connects out.
		/// Returns null when creation fails.
		/// </summary>
		public DRARORONetworkHost CreateNetworkHostClient(IntPtr maxOutgoingConnections, uint incomingBandwidthLimit, uint outgoingBandwidthLimit)
		{
			IntPtr hostIDPointer = DRARORONetDLLImports.enet_host_create(
				(IntPtr)0, 
				(IntPtr)0,
				maxOutgoingConnections,
				(IntPtr)0,
				incomingBandwidthLimit,
				outgoingBandwidthLimit);
			
			if(hostIDPointer == (IntPtr)0)
			{
				return null;
			}
			
			return new DRARORONetworkHost{ Handle = hostIDPointer};
		}
	}	
	public class DRARORONetworkEvent
	{
		public enum Type
		{
			None,
			Connect,
			Disconnect,
			Receive
		}
        public enum PacketType
        {
	        None,
	        Reliable,
	        Unsequenced
        }
		public Type eventType;
		public DRARORONetworkConnection connection;
		public byte channelID;
		public UInt32 extraData;
		public PacketType packetType;
		public byte[] packetData;
	}
}
