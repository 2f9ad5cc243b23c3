/*
 * Defines the contract for reading packed data: finding index files, building a file set from one,
 * reading a child file's bytes and uncompressing buffers.
 */
namespace DRARORO.PackFiles
{
	public enum CompressionSetting
	{
		UseRatio = 0,
		NotCompressed = 1,
		Compressed = 2
	};

	public interface IPackFileReader
	{
		string[] FindExistingIndexFileNames();
		PackFileSet CreatePackFileSetFromIndexFile(string indexFileName);
		byte[] GetChildFileContent(ChildFile childFile);
		int Uncompress(byte[] source, int sourceLength, ref byte[] destination, int destinationLength);
		string RootPath { get; }
		bool SwapBytes { get; }
	}
}
