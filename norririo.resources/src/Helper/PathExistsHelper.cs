using System;
using System.IO;

namespace norririo.resources.Helper
{
    /// <summary>
    /// Existence checks that take an empty path as missing.
    /// </summary>
    public static class PathExistsHelper
    {
        public static bool DirectoryExists(string path)
        {
            return !string.IsNullOrWhiteSpace(path) && Directory.Exists(path);
        }

        public static bool FileExists(string path)
        {
            return !string.IsNullOrWhiteSpace(path) && File.Exists(path);
        }

        /// <summary>
        /// Null when the file does not exist.
        /// </summary>
        public static DateTime? GetLastWriteTimeUtc(string path)
        {
            return FileExists(path) ? File.GetLastWriteTimeUtc(path) : (DateTime?)null;
        }
    }
}
