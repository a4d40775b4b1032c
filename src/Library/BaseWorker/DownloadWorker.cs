using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PELDEBEX.Library.BaseTreeList;

namespace PELDEBEX.Library.BaseWorker
{
    /// <summary>
    /// Fetches the file of each item; a failure cancels what is under way.
    /// </summary>
    public abstract class DownloadWorker<T> : TreeListWorker<IList<T>, T> where T : class, ITreeListArgs
    {
        /// <summary>
        /// Fetches the item's file and returns its local path, or null where nothing is fetched.
        /// </summary>
        protected abstract string Download(T args, bool ifRaiseProgress);

        protected abstract void CancelDownload();

        protected override IList<T> _RunAfter(IList<T> param)
        {
            try
            {
                foreach (T args in param)
                    Download(args, false);
            }
            catch
            {
                CancelDownload();
                throw;
            }

            return param;
        }
    }

    /// <summary>
    /// Puts items on the clipboard.
    /// </summary>
    public abstract class CopyWorker<T> : DownloadWorker<T> where T : class, ITreeListArgs
    {
        protected abstract DataObject GetDragObj(IList<T> args);

        /// <summary>
        /// Copies the item's file (fetched first, where Download fetches one) into a folder of its
        /// own under the temporary folder and returns the copy's path.
        /// </summary>
        protected string CopyFile(T args)
        {
            string source = Download(args, false) ?? args.BinaryFilePath;
            string folder = Path.Combine(Path.GetTempPath(), "PELDEBEX", System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, Path.GetFileName(source));
            File.Copy(source, target);
            return target;
        }
    }
}
