using System.Windows.Forms;

namespace PELDEBEX.Library.WindowsAPI
{
    public static class Clipboard
    {
        /// <summary>
        /// Adds the file list to the data object, its positions kept (an empty path stays), and
        /// puts the data object on the clipboard.
        /// </summary>
        public static void setFileDrop(DataObject dataObj, string[] filePathes)
        {
            dataObj.SetData(DataFormats.FileDrop, true, filePathes);
            System.Windows.Forms.Clipboard.SetDataObject(dataObj, true);
        }
    }
}
