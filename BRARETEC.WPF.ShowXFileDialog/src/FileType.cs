namespace BRARETEC.WPF.ShowXFileDialog
{
    /// <summary>
    /// One entry of a file dialog's type filter, e.g. "Text files" with "*.txt".
    /// </summary>
    public class FileType
    {
        public FileType(string description, string extension)
        {
            Description = description;
            Extension = extension;
        }

        public string Description { get; }
        public string Extension { get; }
    }
}
