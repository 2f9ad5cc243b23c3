/*
 * Reads a set of pack files from one folder. Index files, whose names end in 0000 plus the pack
 * extension, describe each pack and the child files inside it, and the matching pack files hold
 * the child data. FindExistingIndexFileNames lists the index files, CreatePackFileSetFromIndexFile
 * parses one into a PackFileSet, and GetChildFileContent uses a child's offset and sizes to read
 * its bytes, inflating them through a native library when needed. SwapBytes is passed to every
 * multi-byte read so that indexes written in the other byte order can still be read.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DRARORO.PackFiles
{
    public class PackFileReader : IPackFileReader
    {
        public PackFileReader(String rootPath, bool swapBytes)
        {
            RootPath = rootPath;
            SwapBytes = swapBytes;
        }

        public String RootPath { get; private set; }
        public bool SwapBytes { get; private set; }

        public String[] FindExistingIndexFileNames()
        {
            // The pattern matches names ending in 0000.hpz. Only bare file names are returned, and
            // CreatePackFileSetFromIndexFile joins them to RootPath again.
            string[] slotIndexFiles = Directory.GetFiles(RootPath, "*0000" + PackFileExtension);
            for (int i = 0; i < slotIndexFiles.Length; ++i)
            {
                slotIndexFiles[i] = Path.GetFileName(slotIndexFiles[i]);
            }
            return slotIndexFiles;
        }

        public PackFileSet CreatePackFileSetFromIndexFile(string indexFileName)
        {
            indexFileName = Path.Combine(RootPath, indexFileName);
            if (!File.Exists(indexFileName))
            {
                return null;
            }

            PackFileSet packFileSet = new PackFileSet();
            string slashedSlotIndexFileName = Path.GetFileNameWithoutExtension(indexFileName);
            // The set name is the index name without its extension and without the trailing affix,
            // for example levelA0000.hpz gives levelA.
            packFileSet.Name = slashedSlotIndexFileName.Substring(0, slashedSlotIndexFileName.Length - PackFileIndexAffix.Length);

            FileStream fileStream = null;
            BinaryReader binaryReader = null;
            try
            {
                fileStream = new FileStream(indexFileName, FileMode.Open, FileAccess.Read);
                if (fileStream == null)
                    return null;
                binaryReader = new BinaryReader(fileStream);
                if (binaryReader == null)
                    return null;

                // Index layout in read order: a flag for the extra per-child fields, a file time
                // for the set, and a 16-bit pack count. Then, for each pack, come its child count,
                // id, preload byte and size, followed by its children.
                packFileSet.IncludeRad = binaryReader.ReadBoolean();

                packFileSet.TimeStamp = DateTime.FromFileTime(EndianSwap.ReadInt64(binaryReader, SwapBytes));
                ushort packFileCount = EndianSwap.ReadUInt16(binaryReader, SwapBytes);
                for (ushort packFileIndex = 0; packFileIndex < packFileCount; ++packFileIndex)
                {
                    PackFile packFile = new PackFile();
                    // Index is one-based, so the first pack in the index gets 1.
                    packFile.Index = (ushort)(packFileIndex + 1);

                    ushort childFileCount = EndianSwap.ReadUInt16(binaryReader, SwapBytes);
                    packFile.Id = EndianSwap.ReadString(binaryReader, SwapBytes);
                    packFile.Preload = binaryReader.ReadByte() != 0;
                    packFile.Size = EndianSwap.ReadUInt32(binaryReader, SwapBytes);

                    // Child offsets are not stored. Each one is the sum of the packed sizes before
                    // it in the same pack: packed sizes 100, 40 and 25 give offsets 0, 100 and
                    // 140. The sum restarts at zero for every pack.
                    uint accumulatedPackFileOffset = 0;
                    for (ushort childFileIndex = 0; childFileIndex < childFileCount; ++childFileIndex)
                    {
                        ChildFile childFile = new ChildFile();

                        // With IncludeRad set, each child also carries a class type and a list of
                        // dependency names before the shared size and time fields. Without it,
                        // only the name comes before them.
                        if (packFileSet.IncludeRad)
                        {
                            childFile.FileName = EndianSwap.ReadString(binaryReader, SwapBytes);
                            childFile.ClassType = EndianSwap.ReadInt32(binaryReader, SwapBytes);
                            uint dependencyCount = EndianSwap.ReadUInt32(binaryReader, SwapBytes);
                            for (uint dependencyIndex = 0; dependencyIndex < dependencyCount; ++dependencyIndex)
                            {
                                childFile.Dependencies.Add(EndianSwap.ReadString(binaryReader, SwapBytes));
                            }
                        }
                        else
                        {
                            childFile.FileName = EndianSwap.ReadString(binaryReader, SwapBytes);
                        }
                        childFile.SizePacked = EndianSwap.ReadUInt32(binaryReader, SwapBytes);
                        childFile.SizeRaw = EndianSwap.ReadUInt32(binaryReader, SwapBytes);
                        childFile.LastWriteTime = System.DateTime.FromFileTime(EndianSwap.ReadInt64(binaryReader, SwapBytes));
                        childFile.PackFileOffset = (uint)accumulatedPackFileOffset;
                        packFile.AddChildFile(childFile);

                        accumulatedPackFileOffset += childFile.SizePacked;
                    }
                    packFileSet.AddPackFile(packFile);
                }
            }
            catch (Exception)
            {
                // Any read failure, such as a truncated index, throws away the partly built set,
                // and the method returns null, the same result as a missing file.
                packFileSet = null;
            }
            finally
            {
                if (binaryReader != null)
                    binaryReader.Close();
                if (fileStream != null)
                    fileStream.Close();
            }
            return packFileSet;
        }

        public byte[] GetChildFileContent(ChildFile childFile)
        {
            byte[] content = null;
            FileStream fileStream = null;
            BinaryReader binaryReader = null;
            try
            {
                string packFileName = Path.Combine(RootPath, childFile.PackFile.GetPackFileNameWithoutExtension() + PackFileExtension);
                fileStream = new FileStream(packFileName, FileMode.Open, FileAccess.Read);
                if (fileStream == null)
                    return null;
                binaryReader = new BinaryReader(fileStream);
                if (binaryReader == null)
                    return null;

                // Moves to the child's data by reading and discarding PackFileOffset bytes.
                // Offsets and sizes are cast to int for BinaryReader.
                binaryReader.ReadBytes((int)childFile.PackFileOffset);
                byte[] packedBytes = binaryReader.ReadBytes((int)childFile.SizePacked);

                
                // Compressed data is inflated into a buffer of exactly SizeRaw bytes and returned
                // only when the native call reports that many bytes; any other count leaves
                // content null. There is no catch, so I/O errors propagate once the finally block
                // has closed the file.
                if (childFile.IsCompressed)
                {
                    byte[] unpackedBytes = new byte[childFile.SizeRaw];
                    int unpackedSize = Uncompress(packedBytes, (int)childFile.SizePacked, ref unpackedBytes,(int)childFile.SizeRaw);
                    if (unpackedSize == childFile.SizeRaw)
                        content = unpackedBytes;
                }
                else
                {
                    content = packedBytes;
                }
            }

            finally
            {
                if (binaryReader != null)
                    binaryReader.Close();
                if (fileStream != null)
                    fileStream.Close();
            }
            return content;
        }

        /// <summary>
        /// Native entry point in ZLibCompressor.dll using the cdecl convention. The byte arrays are
        /// passed as pointers to their first element, with their lengths passed separately.
        /// </summary>
        [DllImport("ZLibCompressor.dll", EntryPoint = "Uncompress", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UncompressContents([MarshalAs(UnmanagedType.LPArray)] byte[] source, int sourceLength, [MarshalAs(UnmanagedType.LPArray)] byte[] out_dest, int destLength);

        public int Uncompress(byte[] source, int sourceLength, ref byte[] destination, int destinationLength)
        {
            return UncompressContents(source, sourceLength, destination, destinationLength);
        }

        protected static String PackFileExtension = ".hpz";
        protected static string PackFileIndexAffix = "0000";
    }
}
