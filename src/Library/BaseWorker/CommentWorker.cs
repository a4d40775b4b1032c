using System.Collections.Generic;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Library.BaseWorker
{
    /// <summary>
    /// Asks for a comment on each item, stores it through Update, shows the stored item in the
    /// list and tells the program that the items' comments changed. Cancel stops.
    /// </summary>
    public abstract class CommentWorker<T> : TreeListWorker<IList<T>, T> where T : class, ITreeListArgs
    {
        /// <summary>
        /// Stores the comment and returns the item as now stored.
        /// </summary>
        protected abstract T Update(T args, ItemNew itemNew);

        protected override IList<T> _RunAfter(IList<T> param)
        {
            List<T> updated = new List<T>();
            foreach (T args in param)
            {
                string comment = frmComment.Ask(m_owner);
                if (comment == null)
                    break;
                T stored = Update(args, new ItemNew(comment));
                m_treeList.UpdateArgs(stored, false, true);
                updated.Add(stored);
            }

            if (updated.Count > 0)
                ModuleInfoCollection.DefaultModule.RaiseSupportedEvent("Default.EventKeys.ItemUpdated", this,
                    new ItemUpdatedEventArgs<T>(ItemUpdatedType.CommentId, updated));
            return updated;
        }
    }

    /// <summary>
    /// The dialog that asks for a comment.
    /// </summary>
    public class frmComment : Form
    {
        private readonly TextBox m_txtComment;

        private frmComment()
        {
            Text = LanguageService.GetString("Common.Menu.Comment");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 150);

            m_txtComment = new TextBox { Name = "m_txtComment", Multiline = true, Location = new System.Drawing.Point(8, 8), Size = new System.Drawing.Size(304, 100) };
            Button ok = new Button { Name = "m_btnOK", Text = LanguageService.GetString("Common.Button.OK"), DialogResult = DialogResult.OK, Location = new System.Drawing.Point(156, 116) };
            Button cancel = new Button { Name = "m_btnCancel", Text = LanguageService.GetString("Common.Button.Cancel"), DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(237, 116) };
            Controls.AddRange(new Control[] { m_txtComment, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The comment entered, or null when the user cancels.
        /// </summary>
        public static string Ask(IWin32Window owner)
        {
            using (frmComment dialog = new frmComment())
                return (dialog.ShowDialog(owner) == DialogResult.OK) ? dialog.m_txtComment.Text : null;
        }
    }
}
