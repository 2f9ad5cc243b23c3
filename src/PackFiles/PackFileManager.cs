/*
 * Keeps a list of pack file sets, filled either directly or by asking an optional reader to find
 * index files and build a set from each one. Name searches then run across every set in the order
 * the sets were added.
 */
using System.Collections.Generic;

namespace DRARORO.PackFiles
{
    /// <summary>
    /// Used to encapsulate pack file reading & writing. This can be extended or inherited from to support customized and varying file formats.
    /// </summary>
    public class PackFileManager
    {
        public IPackFileReader PackFileReader { get; set; }
        public IPackFileWriter PackFileWriter { get; set; }
        protected List<PackFileSet> mPackFileSets = new List<PackFileSet>();

        public PackFileManager()
        {
            PackFileReader = null;
            PackFileWriter = null;
        }

        /// <summary>
        /// Also points the set back at this manager. Duplicates are not filtered, so a set added
        /// twice returns its matches twice.
        /// </summary>
        public void AddPackFileSet(PackFileSet packFileSet)
        {
            mPackFileSets.Add(packFileSet);
            packFileSet.PackFileManager = this;
        }

        /// <summary>
        /// Returns how many sets were added. It returns 0 when no reader is assigned, and index
        /// files for which the reader returns null are skipped without being counted.
        /// </summary>
        public int AddExistingPackFileSets()
        {
            int totalPackFileSetsFound = 0;
            if (PackFileReader == null)
            {
                return totalPackFileSetsFound; 
            }
            else
            {
                string[] foundIndexFileNames = PackFileReader.FindExistingIndexFileNames();
                foreach (string indexFileName in foundIndexFileNames)
                {
                    PackFileSet packFileSet = PackFileReader.CreatePackFileSetFromIndexFile(indexFileName);
                    if (packFileSet != null)
                    {
                        AddPackFileSet(packFileSet);
                        totalPackFileSetsFound++;
                    }
                }
                return totalPackFileSetsFound;
            }
        }

        /// <summary>
        /// Concatenates each set's matches in the order the sets were added. It returns an empty
        /// list, never null, when there are no sets or no matches.
        /// </summary>
        public List<ChildFile> FindChildFilesByName(string expression)
        {
            List<ChildFile> allFoundChildFiles = new List<ChildFile>();
            foreach (PackFileSet packFileSet in mPackFileSets)
            {
                List<ChildFile> foundChildFiles = packFileSet.FindChildFilesByName(expression);
                allFoundChildFiles.AddRange(foundChildFiles);
            }
            return allFoundChildFiles;
        }

    }
}
