/*
 * Collects Win32 message and hit-test constants, the list view group mask and state flags, the
 * LVGROUP structure layout, and a SendMessage import from User32.dll for calling the Windows API
 * from managed code. A caller fills in an LVGROUP, uses Mask to say which of its fields are valid,
 * and sends LVM_SETGROUPINFO through SendMessage.
 */
using System;
using System.Runtime.InteropServices;

namespace DRARORO
{
    class WinApiConst
    {
        public const Int32 WM_CREATE = 0x0001;
        public const Int32 WM_DESTROY = 0x0002;
        public const Int32 WM_LBUTTONUP = 0x0202;
        public const Int32 WM_NCHITTEST = 0x0084;
        public const Int32 HTCAPTION = 2;
        public const Int32 HTCLOSE = 20;
        public const Int32 WM_NCLBUTTONDBLCLK = 0x00A3;
        public const Int32 WM_NCLBUTTONDOWN = 0x00A1;
        public const Int32 WM_NCLBUTTONUP = 0x00A2;
        public const Int32 WM_SYSCOMMAND = 0x0112;
        public const Int32 WM_SCMOVE = 0x0000F012;
        public const Int32 LVM_FIRST = 0x1000;
        /// <summary>
        /// LVM_FIRST + 147 = 0x1000 + 0x93 = 0x1093.
        /// </summary>
        public const Int32 LVM_SETGROUPINFO = LVM_FIRST + 147;

        /// <summary>
        /// These are bit flags: combine them with | in LVGROUP.Mask to mark which fields hold
        /// values.
        /// </summary>
        public enum ListViewGroupMask
        {
            None = 0,
            Header = 1,
            Footer = 2,
            State = 4,
            Align = 8,
            GroupId = 0x10,
            SubTitle = 0x100,
            Task = 0x200,
            DescriptionTop = 0x400,
            DescriptionBottom = 0x800,
            TitleImage = 0x1000,
            ExtendedImage = 0x2000,
            Items = 0x4000,
            Subset = 0x8000,
            SubsetItems = 0x10000
        }

        /// <summary>
        /// Also bit flags, used in LVGROUP.State, with StateMask choosing which bits apply.
        /// </summary>
        public enum ListViewGroupState
        {
            Normal = 0,
            Collapsed = 1,
            Hidden = 2,
            NoHeader = 4,
            Collapsible = 8,
            Focused = 0x10,
            Selected = 0x20,
            SubSeted = 0x40,
            SubSetLinkFocused = 0x80
        }
        /// <summary>
        /// Sequential Unicode layout keeps the fields in the order declared, and each LPWStr field
        /// is marshaled as a pointer to a UTF-16 string. CbSize is expected to hold the marshaled
        /// size, for example Marshal.SizeOf(typeof(LVGROUP)).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LVGROUP
        {
            public int CbSize;
            public ListViewGroupMask Mask;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string PszHeader;
            public int CchHeader;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string PszFooter;
            public int CchFooter;
            public int GroupId;
            public int StateMask;
            public ListViewGroupState State;
            public uint UAlign;
            /// <summary>
            /// This field and the last three are declared as IntPtr, so they pass through as raw
            /// pointer-sized values with no string marshaling.
            /// </summary>
            public System.IntPtr PszSubtitle;
            public uint CchSubtitle;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string PszTask;
            public uint CchTask;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string PszDescriptionTop;
            public uint CchDescriptionTop;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string PszDescriptionBottom;
            public uint CchDescriptionBottom;
            public int TitleImage;
            public int ExtendedImage;
            public int FirstItem;
            public System.IntPtr CItems;
            public System.IntPtr PszSubsetTitle;
            public System.IntPtr CchSubsetTitle;
        }

        /// <summary>
        /// wParam and lParam are pointer-sized, so an LVGROUP has to be copied into unmanaged
        /// memory and its address passed as lParam.
        /// </summary>
        [DllImport("User32.dll",
        CallingConvention = CallingConvention.StdCall)]
        public static extern int SendMessage(IntPtr hwnd, int msg,
            IntPtr wParam, IntPtr lParam);
    }
}
