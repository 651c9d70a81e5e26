using System;

namespace norririo.resources.Helper
{
    public static class FilesystemPermissionHelper
    {
        /// <summary>
        /// Only UnauthorizedAccessException gives false, so a missing folder or a bad path throws.
        /// True only means the security descriptor was readable; nothing is written.
        /// </summary>
        public static bool hasWriteAccessToFolder(string folderPath)
        {
            try
            {
                // Attempt to get a list of security permissions from the folder.
                // This will raise an exception if the path is read only or do not have access to view the permissions.
                System.IO.Directory.GetAccessControl(folderPath);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
