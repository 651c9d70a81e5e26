using System;

namespace norririo.resources.Helper
{
    public static class FilesystemPermissionHelper
    {
        /// <summary>
        /// Only UnauthorizedAccessException gives false, so a missing folder or a bad path throws.
        /// True means a probe file could be created there; it is deleted again when closed.
        /// </summary>
        public static bool hasWriteAccessToFolder(string folderPath)
        {
            try
            {
                // Attempt to create a file in the folder.
                // This will raise an exception if the path is read only or writing to it is denied.
                using (System.IO.File.Create(System.IO.Path.Combine(folderPath, System.IO.Path.GetRandomFileName()), 1, System.IO.FileOptions.DeleteOnClose)) { }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
