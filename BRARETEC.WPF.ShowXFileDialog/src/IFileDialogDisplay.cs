/*
 * Contract for showing open and save file dialogs from a set of file types, defaults and a
 * starting folder, each returning a FileDialogResult.
 */
using System.Collections.Generic;

namespace BRARETEC.WPF.ShowXFileDialog
{
    public interface IFileDialogDisplay
    {
        FileDialogResult ShowOpenFileDialog(IEnumerable<FileType> fileTypes,
            FileType defaultFileType, string defaultFileName, string initialDirectory);
        FileDialogResult ShowSaveFileDialog(IEnumerable<FileType> fileTypes,
            FileType defaultFileType, string defaultFileName, string initialDirectory);
    }
}
