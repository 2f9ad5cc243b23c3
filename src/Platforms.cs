using System;
using System.Collections.Generic;

namespace DRARORO
{
    /// <summary>
    /// Helpers over the Platform flags.
    /// </summary>
    public static class Platforms
    {
        /// <summary>The single-bit platforms set in mask, in declared order (never Default or All).</summary>
        public static IEnumerable<Platform> GetValues(Platform mask)
        {
            foreach (Platform platform in Enum.GetValues(typeof(Platform)))
            {
                int bits = (int)platform;
                if (bits != 0 && (bits & (bits - 1)) == 0 && (mask & platform) == platform)
                {
                    yield return platform;
                }
            }
        }

        public static string GetFriendlyName(Platform platform)
        {
            switch (platform)
            {
                case Platform.Win32: return "Windows";
                case Platform.Xbox360: return "Xbox 360";
                case Platform.XboxOne: return "Xbox One";
            }
            return platform.ToString();
        }
    }
}
