/*
 * Builds a zip archive through System.IO.Packaging: Open must be called first, then Add for each
 * file, then Close to flush the package and release the file.
 */
using System;
using System.IO;
using System.IO.Packaging;

namespace DRARORO
{
    public class SimpleZipPackage
    {
        private Package mPack;
        private FileStream mZipFile;

        public void Open(string filePath)
        {
            mZipFile = File.Open(filePath, FileMode.OpenOrCreate);
            mPack = Package.Open(mZipFile, FileMode.OpenOrCreate);
        }
        public void Add(string filePath)
        {
            FileStream from = File.OpenRead(filePath);
            // Parts are named by file name alone, so adding two files with the same name makes
            // CreatePart throw.
            string fileName = System.IO.Path.GetFileName(filePath);
            Uri partURI = PackUriHelper.CreatePartUri(new Uri(fileName, UriKind.Relative));
            PackagePart pPart = mPack.CreatePart(partURI, "", CompressionOption.Normal);
            CopyStreamInto(from, pPart.GetStream());
            from.Close();
        }
        public void Close()
        {
            // The package is closed before its stream so that its data is written out first.
            mPack.Close();
            mZipFile.Close();
        }
        private static void CopyStreamInto(Stream src, Stream dest)
        {
            int count = 0;
            byte[] data = new byte[4096];
            while ((count = src.Read(data, 0, 4096)) > 0)
            {
                dest.Write(data, 0, count);
            }
        }
    }
}
