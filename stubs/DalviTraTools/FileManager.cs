// Stand-in for the editor host: its file import.
using Microsoft.Win32;

namespace DalviTra
{
    public static class FileManager
    {
        public enum LocalFileType
        {
            Picture,
        }

        /// <summary>
        /// Asks for one file of the given type; null when the dialog is cancelled.
        /// </summary>
        public static string ImportFileByType(LocalFileType type, bool restoreDirectory)
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Pictures|*.png;*.jpg;*.jpeg;*.bmp;*.gif",
                RestoreDirectory = restoreDirectory,
            };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
