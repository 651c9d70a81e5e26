namespace BRARETEC.WPF.ShowXFileDialog
{
    /// <summary>
    /// What a file dialog returns: the chosen file name and the filter it was chosen with.
    /// </summary>
    public class FileDialogResult
    {
        public FileDialogResult(string fileName, FileType selectedFileType)
        {
            FileName = fileName;
            SelectedFileType = selectedFileType;
        }

        public string FileName { get; }
        public FileType SelectedFileType { get; }
    }
}
