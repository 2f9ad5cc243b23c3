using System;
using System.IO;

namespace DRARORO
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FileFilterAttribute : System.Attribute
    {
        public const string cImageFilters = "Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|PS3 Graphics Texture Format (*.gtf)|*.gtf" +
                                          "|Portable Network Graphic (*.png)|*.png|Direct Draw Surface (*.dds)|*.dds|Targa (*.tga)|*.tga" +
                                          "|JPEG (*.jpg)|*.jpg|TIFF (*.tiff)|*.tiff|ALL (*.*)|*.*";

        // For texture arrays. We do not have a TGA loader for that and targa cannot be loaded as an array of textures
        public const string cTextureArrayImageFilters = "Texture Array Image Formats|*.bmp;*.png;*.jpg;*.tiff;*.dds|Portable Network Graphic (*.png)|*.png|Direct Draw Surface (*.dds)|*.dds|JPEG (*.jpg)|*.jpg|TIFF (*.tiff)|*.tiff|ALL (*.*)|*.*";
        
        private static string sAssetDirectory;
        private string mFileFilter;

        /// <summary>
        /// Sets a global asset directory for the pipeline.  All FileFilters are kept to this directory by default.
        /// </summary>
        /// <param name="path">A directory containing all of the assets of the project currently being edited.</param>
        public static void SetAssetDirectory(string path)
        {
            sAssetDirectory = Path.GetFullPath(path);
        }

        private bool mInAssetsDirectory = true;

        public FileFilterAttribute(string fileFilter)
        {
            mFileFilter = fileFilter;
        }
        public FileFilterAttribute(string fileFilter, bool mustBeInAssetsDirectory)
        {
            mFileFilter = fileFilter;
            mInAssetsDirectory = mustBeInAssetsDirectory;
        }
        
        public string BaseDirectory
        {
            get
            {
                if(mInAssetsDirectory)
                {
                    return sAssetDirectory;
                }
                return null;
            }
        }

        public string GetFileFilter()
        {
            return mFileFilter;
        }
        public static string GetDefaultBaseDirectory()
        {
            return sAssetDirectory;
        }
    }
}
