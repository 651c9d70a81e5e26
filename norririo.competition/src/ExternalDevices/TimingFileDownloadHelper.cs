using System;
using System.IO;
using System.Windows.Forms;

namespace norririo.competition.ExternalDevices
{
    public static class TimingFileDownloadHelper
    {
        /// <summary>
        /// Offers a saved LSS file from Documents\NORRIRIO\Timing\Lynx for saving elsewhere; does
        /// nothing if the file is missing.
        /// </summary>
        public static void GetLynxLssFile(string filename)
        {
            var fp = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "Timing", "Lynx"), filename);
            if (File.Exists(fp))
            {
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Filter = "FinishLynx LSS|*.lss";
                saveDialog.Title = "FinishLynx LSS";
                saveDialog.FileName = filename;
                saveDialog.CheckFileExists = false;
                saveDialog.OverwritePrompt = false;
                DialogResult dr = saveDialog.ShowDialog(); // Display the dialog  
                // The dialog is shown again while no file name is chosen, unless the user
                // cancelled.
                while (string.IsNullOrEmpty(saveDialog.FileName))
                {
                    if (dr != DialogResult.OK)
                    {
                        return;
                    }
                    dr = saveDialog.ShowDialog(); // Display the dialog  
                }
                if (dr == DialogResult.OK)
                {
                    // File.Copy replaces the target if it exists; OverwritePrompt is
                    // off, so the user is not warned first.
                    File.Copy(fp, saveDialog.FileName, true);
                }
            }
        }
    }
}
