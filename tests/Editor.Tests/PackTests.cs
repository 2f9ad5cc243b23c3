/*
 * Builds a small pack on disk in both byte orders and checks that MainForm finds its children by
 * wildcard pattern, reads their bytes whether stored raw or compressed, and opens them as typed
 * assets. Zlib produces the compressed form, and WritePack lays out the index and pack files from
 * filled, serialized assets; the test then queries that folder through the form. A child whose
 * bytes are corrupted is still listed and read, but fails to become an asset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using DG2Editor;
using DRARORO;
using DRARORO.PackFiles;
using Xunit;

namespace Editor.Tests
{
    public class PackTests
    {
        /// <summary>
        /// Produces a zlib stream: the two header bytes, a raw deflate body, then the Adler-32
        /// checksum of the uncompressed data in big-endian order. For data {1, 2}, a goes to 2 then
        /// 4 and b to 2 then 6, so the trailer is 00 06 00 04.
        /// </summary>
        private static byte[] Zlib(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            output.WriteByte(0x78);
            output.WriteByte(0x9c);
            // leaveOpen is true so disposing the deflate stream flushes its last block without
            // closing output, which still has to take the trailer.
            using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
                deflate.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
            output.Write(new[] { (byte)(b >> 8), (byte)b, (byte)(a >> 8), (byte)a }, 0, 4);
            return output.ToArray();
        }

        /// <summary>An index set0000.hpz and one pack set0001.hpz holding the children in the reader's format.</summary>
        private static void WritePack(string root, bool swap, params Tuple<string, byte[], bool>[] children)
        {
            using (BinaryWriter index = new BinaryWriter(File.Create(Path.Combine(root, "set0000.hpz"))))
            using (FileStream pack = File.Create(Path.Combine(root, "set0001.hpz")))
            {
                // Header fields in order are a bool, a file time, a 16-bit 1, the child count, the
                // name pack1, a zero byte and a zero 32-bit value; swap picks the byte order of
                // every multi-byte field.
                index.Write(false);
                EndianSwap.WriteInt64(index, DateTime.Now.ToFileTime(), swap);
                EndianSwap.WriteUInt16(index, 1, swap);
                EndianSwap.WriteUInt16(index, (ushort)children.Length, swap);
                EndianSwap.WriteString(index, "pack1", swap);
                index.Write((byte)0);
                EndianSwap.WriteUInt32(index, 0, swap);
                foreach (Tuple<string, byte[], bool> child in children)
                {
                    // No offset is written: stored bytes go into the pack back to back in index
                    // order, and each entry records stored size then original size, which differ
                    // only for compressed children.
                    byte[] stored = child.Item3 ? Zlib(child.Item2) : child.Item2;
                    pack.Write(stored, 0, stored.Length);
                    EndianSwap.WriteString(index, child.Item1, swap);
                    EndianSwap.WriteUInt32(index, (uint)stored.Length, swap);
                    EndianSwap.WriteUInt32(index, (uint)child.Item2.Length, swap);
                    EndianSwap.WriteInt64(index, DateTime.Now.ToFileTime(), swap);
                }
            }
        }

        [Fact]
        public void PackChildrenAreFoundReadAndOpenedAsAssets()
        {
            Ui.Run(delegate
            {
                TowerDescription tower = Fill.Object(new TowerDescription());
                HPAuraDescription aura = Fill.Object(new HPAuraDescription());
                byte[] towerBytes, auraBytes;
                HPSerializable.ExportToBinaryBytes(tower, out towerBytes);
                HPSerializable.ExportToBinaryBytes(aura, out auraBytes);
                byte[] corrupt = (byte[])towerBytes.Clone();
                // One flipped byte inside the serialized tower; this child is stored compressed,
                // so it still decompresses and only fails when parsed as an asset.
                corrupt[5] ^= 0xff;
                using (MainForm form = new MainForm(new EditorSettings(new[] { "AssetRoot=" + Ui.NewFolder(), "EnginePort=4996" })))
                {
                    foreach (bool swap in new[] { false, true })
                    {
                        string root = Ui.NewFolder();
                        WritePack(root, swap, Tuple.Create("towers/laser.tower", towerBytes, false), Tuple.Create("auras/slow.aura", auraBytes, true),
                            Tuple.Create("towers/broken.tower", corrupt, true));
                        // The pack folder is not the current directory, so the finds below depend
                        // on the root argument.
                        Assert.NotEqual(root, Environment.CurrentDirectory);

                        // Matches come back in index order, and the aura entry between them is
                        // left out by the pattern.
                        Assert.Equal(new[] { "towers/laser.tower", "towers/broken.tower" }, form.FindPackChildFiles(root, "towers/*").ConvertAll(c => c.FileName));
                        List<ChildFile> auras = form.FindPackChildFiles(root, "auras/slow.aura");
                        Assert.Equal(auraBytes, Assert.Single(auras).GetContents());
                        ChildFile laser = form.FindPackChildFiles(root, "*laser*")[0];
                        Assert.Equal(towerBytes, laser.GetContents());

                        Assert.True(form.OpenPackChild(laser));
                        byte[] opened;
                        // Re-exporting the opened asset must give exactly the bytes that were
                        // packed.
                        HPSerializable.ExportToBinaryBytes(Assert.IsType<TowerDescription>(form.Asset), out opened);
                        Assert.Equal(towerBytes, opened);
                        Assert.True(form.OpenPackChild(auras[0]));
                        Assert.IsType<HPAuraDescription>(form.Asset);

                        HPSerializable broken = null;
                        Assert.False(form.FindPackChildFiles(root, "*broken*")[0].GetAsset(ref broken));
                    }
                    form.Close();
                }
            });
        }
    }
}
