// Stand-in for the FreeImage .NET wrapper (namespace FreeImageAPI), over Debian's libfreeimage3.
//
// Only the members the editor calls are here (src/ItemDescription.cs icon compositing,
// src/ImagePreview.cs file preview). Everything is done by the native library through
// DllImport("FreeImage"); under Mono the program's .config maps it:
//     <dllmap dll="FreeImage" target="libfreeimage.so.3"/>
// Only the narrow (char*) entry points are used, since the wide ...U ones do not work on Linux,
// and the exported names on Linux carry no stdcall decoration.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace FreeImageAPI
{
    /// <summary>Handle to a native FreeImage bitmap (FIBITMAP*).</summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct FIBITMAP : IEquatable<FIBITMAP>
    {
        private IntPtr data;

        /// <summary>The null handle.</summary>
        public static readonly FIBITMAP Zero;

        internal FIBITMAP(IntPtr ptr) { data = ptr; }

        internal IntPtr Pointer { get { return data; } }

        public bool IsNull { get { return data == IntPtr.Zero; } }

        public static bool operator ==(FIBITMAP left, FIBITMAP right) { return left.data == right.data; }
        public static bool operator !=(FIBITMAP left, FIBITMAP right) { return left.data != right.data; }

        public bool Equals(FIBITMAP other) { return data == other.data; }
        public override bool Equals(object obj) { return obj is FIBITMAP && Equals((FIBITMAP)obj); }
        public override int GetHashCode() { return data.GetHashCode(); }
        public override string ToString() { return "FIBITMAP(0x" + data.ToInt64().ToString("X") + ")"; }
    }

    /// <summary>
    /// One pixel as FreeImage stores it: blue, green, red, reserved (alpha) bytes in that order.
    /// uintValue packs them as 0xAARRGGBB.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct RGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;

        public RGBQUAD(uint value)
        {
            rgbBlue     = (byte)(value & 0xFF);
            rgbGreen    = (byte)((value >> 8) & 0xFF);
            rgbRed      = (byte)((value >> 16) & 0xFF);
            rgbReserved = (byte)((value >> 24) & 0xFF);
        }

        /// <summary>The pixel as 0xAARRGGBB (alpha in the top byte, blue in the lowest).</summary>
        public uint uintValue
        {
            get { return ((uint)rgbReserved << 24) | ((uint)rgbRed << 16) | ((uint)rgbGreen << 8) | rgbBlue; }
        }

        public static implicit operator RGBQUAD(uint value) { return new RGBQUAD(value); }

        public override string ToString() { return "RGBQUAD(0x" + uintValue.ToString("X8") + ")"; }
    }

    /// <summary>Image file formats; the numbers are libfreeimage's.</summary>
    public enum FREE_IMAGE_FORMAT
    {
        FIF_UNKNOWN = -1,
        FIF_PNG     = 13,
        FIF_TARGA   = 17,
    }

    /// <summary>Flags passed to the save plugins; DEFAULT lets each plugin choose.</summary>
    [Flags]
    public enum FREE_IMAGE_SAVE_FLAGS
    {
        DEFAULT = 0,
    }

    /// <summary>Resampling filters for Rescale; the numbers are libfreeimage's.</summary>
    public enum FREE_IMAGE_FILTER
    {
        FILTER_BICUBIC = 1,
    }

    /// <summary>The called members of the wrapper's static FreeImage class.</summary>
    public static class FreeImage
    {
        private const string Lib = "FreeImage";

        // FREE_IMAGE_TYPE.FIT_BITMAP: standard 1..32 bit bitmaps.
        private const int FIT_BITMAP = 1;

        #region Native entry points (libfreeimage)

        [DllImport(Lib, EntryPoint = "FreeImage_Load", CharSet = CharSet.Ansi)]
        private static extern IntPtr NativeLoad(int fif, [MarshalAs(UnmanagedType.LPStr)] string filename, int flags);

        [DllImport(Lib, EntryPoint = "FreeImage_Save", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeSave(int fif, IntPtr dib, [MarshalAs(UnmanagedType.LPStr)] string filename, int flags);

        [DllImport(Lib, EntryPoint = "FreeImage_GetFileType", CharSet = CharSet.Ansi)]
        private static extern int NativeGetFileType([MarshalAs(UnmanagedType.LPStr)] string filename, int size);

        [DllImport(Lib, EntryPoint = "FreeImage_GetFIFFromFilename", CharSet = CharSet.Ansi)]
        private static extern int NativeGetFIFFromFilename([MarshalAs(UnmanagedType.LPStr)] string filename);

        [DllImport(Lib, EntryPoint = "FreeImage_FIFSupportsReading")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeFIFSupportsReading(int fif);

        [DllImport(Lib, EntryPoint = "FreeImage_OpenMemory")]
        private static extern IntPtr NativeOpenMemory(IntPtr data, uint sizeInBytes);

        [DllImport(Lib, EntryPoint = "FreeImage_CloseMemory")]
        private static extern void NativeCloseMemory(IntPtr stream);

        [DllImport(Lib, EntryPoint = "FreeImage_GetFileTypeFromMemory")]
        private static extern int NativeGetFileTypeFromMemory(IntPtr stream, int size);

        [DllImport(Lib, EntryPoint = "FreeImage_LoadFromMemory")]
        private static extern IntPtr NativeLoadFromMemory(int fif, IntPtr stream, int flags);

        [DllImport(Lib, EntryPoint = "FreeImage_Unload")]
        private static extern void NativeUnload(IntPtr dib);

        [DllImport(Lib, EntryPoint = "FreeImage_ConvertTo24Bits")]
        private static extern IntPtr NativeConvertTo24Bits(IntPtr dib);

        [DllImport(Lib, EntryPoint = "FreeImage_ConvertTo32Bits")]
        private static extern IntPtr NativeConvertTo32Bits(IntPtr dib);

        [DllImport(Lib, EntryPoint = "FreeImage_ConvertToStandardType")]
        private static extern IntPtr NativeConvertToStandardType(IntPtr dib, [MarshalAs(UnmanagedType.Bool)] bool scaleLinear);

        [DllImport(Lib, EntryPoint = "FreeImage_GetImageType")]
        private static extern int NativeGetImageType(IntPtr dib);

        [DllImport(Lib, EntryPoint = "FreeImage_GetWidth")]
        private static extern uint NativeGetWidth(IntPtr dib);

        [DllImport(Lib, EntryPoint = "FreeImage_GetHeight")]
        private static extern uint NativeGetHeight(IntPtr dib);

        [DllImport(Lib, EntryPoint = "FreeImage_GetBPP")]
        private static extern uint NativeGetBPP(IntPtr dib);

        [DllImport(Lib, EntryPoint = "FreeImage_GetScanLine")]
        private static extern IntPtr NativeGetScanLine(IntPtr dib, int scanline);

        [DllImport(Lib, EntryPoint = "FreeImage_GetPixelColor")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeGetPixelColor(IntPtr dib, uint x, uint y, ref RGBQUAD value);

        [DllImport(Lib, EntryPoint = "FreeImage_SetPixelColor")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeSetPixelColor(IntPtr dib, uint x, uint y, ref RGBQUAD value);

        [DllImport(Lib, EntryPoint = "FreeImage_Rescale")]
        private static extern IntPtr NativeRescale(IntPtr dib, int dstWidth, int dstHeight, int filter);

        #endregion

        /// <summary>
        /// Loads a file, finding its format from its contents or, failing that, from its name.
        /// Returns FIBITMAP.Zero when the file is missing, of an unknown or unreadable format, or
        /// fails to decode.
        /// </summary>
        public static FIBITMAP LoadEx(string filename)
        {
            if (filename == null) throw new ArgumentNullException("filename");
            filename = filename.Replace('\\', Path.DirectorySeparatorChar);   // callers name Windows paths; MONO_IOMAP never reaches native fopen
            if (!File.Exists(filename)) return FIBITMAP.Zero;

            int fif = NativeGetFileType(filename, 0);
            if (fif < 0 || !NativeFIFSupportsReading(fif))
                fif = NativeGetFIFFromFilename(filename);
            if (fif < 0 || !NativeFIFSupportsReading(fif))
                return FIBITMAP.Zero;

            return new FIBITMAP(NativeLoad(fif, filename, 0));
        }

        /// <summary>
        /// Decodes an image from the rest of a stream, finding its format from the data (or, for a
        /// FileStream whose data says nothing, from the file's name). Returns FIBITMAP.Zero when
        /// the format is unknown or decoding fails. The stream is read to its end, not closed.
        /// </summary>
        public static FIBITMAP LoadFromStream(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (!stream.CanRead) throw new ArgumentException("stream is not readable", "stream");

            byte[] bytes;
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                bytes = ms.ToArray();
            }
            if (bytes.Length == 0) return FIBITMAP.Zero;

            GCHandle pin = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            IntPtr mem = IntPtr.Zero;
            try
            {
                mem = NativeOpenMemory(pin.AddrOfPinnedObject(), (uint)bytes.Length);
                if (mem == IntPtr.Zero) return FIBITMAP.Zero;

                int fif = NativeGetFileTypeFromMemory(mem, 0);
                if (fif < 0 || !NativeFIFSupportsReading(fif))
                {
                    FileStream fs = stream as FileStream;
                    fif = (fs != null && fs.Name != null) ? NativeGetFIFFromFilename(fs.Name) : -1;
                }
                if (fif < 0 || !NativeFIFSupportsReading(fif))
                    return FIBITMAP.Zero;

                return new FIBITMAP(NativeLoadFromMemory(fif, mem, 0));
            }
            finally
            {
                if (mem != IntPtr.Zero) NativeCloseMemory(mem);
                pin.Free();
            }
        }

        /// <summary>Returns a new 24-bit copy of the bitmap (the caller unloads both).</summary>
        public static FIBITMAP ConvertTo24Bits(FIBITMAP dib)
        {
            return new FIBITMAP(NativeConvertTo24Bits(dib.Pointer));
        }

        /// <summary>
        /// Copies the bitmap into a new, upright System.Drawing.Bitmap: 24-bit images become
        /// Format24bppRgb, everything else is converted to 32 bits and becomes Format32bppArgb.
        /// The FreeImage bitmap is left as it is.
        /// </summary>
        public static Bitmap GetBitmap(FIBITMAP dib)
        {
            if (dib.IsNull) throw new ArgumentNullException("dib");

            IntPtr src = dib.Pointer;
            IntPtr temp1 = IntPtr.Zero;   // standard-type copy of a non-bitmap image
            IntPtr temp2 = IntPtr.Zero;   // 32-bit copy
            try
            {
                if (NativeGetImageType(src) != FIT_BITMAP)
                {
                    temp1 = NativeConvertToStandardType(src, true);
                    if (temp1 == IntPtr.Zero) throw new ArgumentException("image type cannot be converted to a bitmap", "dib");
                    src = temp1;
                }

                uint bpp = NativeGetBPP(src);
                PixelFormat format;
                if (bpp == 24)
                {
                    format = PixelFormat.Format24bppRgb;
                }
                else
                {
                    if (bpp != 32)
                    {
                        temp2 = NativeConvertTo32Bits(src);
                        if (temp2 == IntPtr.Zero) throw new ArgumentException("image cannot be converted to 32 bits", "dib");
                        src = temp2;
                    }
                    format = PixelFormat.Format32bppArgb;
                }

                int width = (int)NativeGetWidth(src);
                int height = (int)NativeGetHeight(src);
                int rowBytes = width * (format == PixelFormat.Format24bppRgb ? 3 : 4);

                Bitmap result = new Bitmap(width, height, format);
                if (width == 0 || height == 0) return result;

                BitmapData data = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, format);
                try
                {
                    // FreeImage scanline 0 is the bottom row; both store B,G,R(,A) bytes per pixel.
                    byte[] row = new byte[rowBytes];
                    for (int y = 0; y < height; y++)
                    {
                        IntPtr srcLine = NativeGetScanLine(src, height - 1 - y);
                        IntPtr dstLine = new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride);
                        Marshal.Copy(srcLine, row, 0, rowBytes);
                        Marshal.Copy(row, 0, dstLine, rowBytes);
                    }
                }
                finally
                {
                    result.UnlockBits(data);
                }
                return result;
            }
            finally
            {
                if (temp2 != IntPtr.Zero) NativeUnload(temp2);
                if (temp1 != IntPtr.Zero) NativeUnload(temp1);
            }
        }

        /// <summary>Width in pixels (0 for a null bitmap).</summary>
        public static uint GetWidth(FIBITMAP dib)
        {
            return NativeGetWidth(dib.Pointer);
        }

        /// <summary>Height in pixels (0 for a null bitmap).</summary>
        public static uint GetHeight(FIBITMAP dib)
        {
            return NativeGetHeight(dib.Pointer);
        }

        /// <summary>
        /// Reads the pixel at (x, y), y counted from the bottom row as FreeImage does. libfreeimage
        /// answers for 16-, 24- and 32-bit bitmaps (24-bit leaves rgbReserved 0); false, with a
        /// zero value, for other depths, a null bitmap or a point outside the image.
        /// </summary>
        public static bool GetPixelColor(FIBITMAP dib, uint x, uint y, out RGBQUAD value)
        {
            value = default(RGBQUAD);
            if (dib.IsNull) return false;
            return NativeGetPixelColor(dib.Pointer, x, y, ref value);
        }

        /// <summary>Writes the pixel at (x, y), y counted from the bottom row; false on failure.</summary>
        public static bool SetPixelColor(FIBITMAP dib, uint x, uint y, ref RGBQUAD value)
        {
            if (dib.IsNull) return false;
            return NativeSetPixelColor(dib.Pointer, x, y, ref value);
        }

        /// <summary>Returns a new bitmap resampled to the given size (Zero on failure).</summary>
        public static FIBITMAP Rescale(FIBITMAP dib, int width, int height, FREE_IMAGE_FILTER filter)
        {
            if (dib.IsNull) return FIBITMAP.Zero;
            return new FIBITMAP(NativeRescale(dib.Pointer, width, height, (int)filter));
        }

        /// <summary>Writes the bitmap to a file in the given format; false if it could not.</summary>
        public static bool Save(FREE_IMAGE_FORMAT fif, FIBITMAP dib, string filename, FREE_IMAGE_SAVE_FLAGS flags)
        {
            if (filename == null) throw new ArgumentNullException("filename");
            if (dib.IsNull) return false;
            return NativeSave((int)fif, dib.Pointer, filename.Replace('\\', Path.DirectorySeparatorChar), (int)flags);
        }

        /// <summary>Frees the native bitmap; a null bitmap is ignored.</summary>
        public static void Unload(FIBITMAP dib)
        {
            if (!dib.IsNull) NativeUnload(dib.Pointer);
        }
    }
}
