using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace PELDEBEX.Library.BaseTreeList
{
    /// <summary>
    /// A tree list of items: one row per item, keyed by its UID, filled by the host. Enter and
    /// Delete are raised as KeyOpen and KeyDelete, a change of selection as AsyncSelectionChanged
    /// after the list has settled, and selected rows can be dragged out as an array of items.
    /// </summary>
    public class ctrlBaseTreeList<T> : TreeList where T : class, ITreeListArgs
    {
        #region Fields

        private readonly Dictionary<string, T> m_args = new Dictionary<string, T>();
        private ITreeListHost<T> m_host;
        private DataTable m_table;
        private int m_resetCount;
        private bool m_ifSelectionPosted;
        private Rectangle m_dragBox = Rectangle.Empty;

        #endregion

        public delegate void SelectionChangedDlg(object sender, EventArgs e);

        public delegate void NodeEventDlg(object sender, IList<T> objects, KeyEventArgs e);

        public event SelectionChangedDlg AsyncSelectionChanged;
        public event NodeEventDlg KeyOpen;
        public event NodeEventDlg KeyDelete;

        public ctrlBaseTreeList()
        {
            SelectionChanged += new EventHandler(TreeList_SelectionChanged);
        }

        #region Properties

        /// <summary>
        /// Whether Enter and Delete are raised as KeyOpen and KeyDelete.
        /// </summary>
        public bool EnableKeyEvents { get; set; }

        public bool EnableHighlight { get; set; }

        public bool IfLoading { get; set; }

        /// <summary>
        /// How often the list was emptied; rows asked for before the last reset are dropped.
        /// </summary>
        public int ResetCount
        {
            get { return m_resetCount; }
        }

        /// <summary>
        /// The items of the selected rows, top to bottom.
        /// </summary>
        public IList<T> SelectionArgs
        {
            get
            {
                return Selection.Select(node => FindArgs((string)node.GetValue("UID")))
                    .Where(args => args != null)
                    .ToList();
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Binds the list to the host's table and lets the host set up the columns.
        /// </summary>
        public void LoadData(ITreeListHost<T> host)
        {
            m_host = host;
            host.InitArgs();
            m_table = host.GetDataTable();
            KeyFieldName = "UID";
            ParentFieldName = "ParentID";
            ImageIndexFieldName = "ImageIndex";
            DataSource = m_table;
            host.CustomizeColumns();
            host.AfterInit();
        }

        /// <summary>
        /// Removes every row.
        /// </summary>
        public void ResetAll()
        {
            m_resetCount++;
            m_args.Clear();
            if (m_table != null)
                m_table.Rows.Clear();
        }

        /// <summary>
        /// Adds the items the host shows, from any thread; nothing is added when the list was reset
        /// after resetCount was read.
        /// </summary>
        public void AddArgs(IList<T> args, int resetCount)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { AddArgs(args, resetCount); }));
                return;
            }

            if (resetCount != m_resetCount)
                return;

            foreach (T arg in args)
                UpdateArgs(arg, true, false);
        }

        public T FindArgs(string uid)
        {
            T args;
            return m_args.TryGetValue(uid, out args) ? args : null;
        }

        /// <summary>
        /// Fills the item's row anew, or adds it where the host shows it. With ifCheckVisible a
        /// listed item that the host no longer shows leaves the list; with ifRaiseSelectionChanged
        /// AsyncSelectionChanged follows, so what depends on the selection is shown anew.
        /// </summary>
        public void UpdateArgs(T args, bool ifCheckVisible, bool ifRaiseSelectionChanged)
        {
            DataRow row = m_table.Rows.Find(args.UID);
            if ((row == null || ifCheckVisible) && !m_host.IsArgsVisible(args))
            {
                RemoveArgs(new[] { args });
                return;
            }

            bool isNew = (row == null);
            if (isNew)
                row = m_table.NewRow();
            if (!m_host.GetDataRow(args, row))
                return;
            if (isNew)
                m_table.Rows.Add(row);
            m_args[args.UID] = args;

            if (ifRaiseSelectionChanged)
                PostSelectionChanged();
        }

        public void RemoveArgs(IList<T> args)
        {
            foreach (T arg in args)
            {
                DataRow row = m_table.Rows.Find(arg.UID);
                if (row != null)
                    m_table.Rows.Remove(row);
                m_args.Remove(arg.UID);
            }
        }

        public void MoveFocusToTop()
        {
            MoveFirst();
        }

        #endregion

        #region Event handlers

        private void TreeList_SelectionChanged(object sender, EventArgs e)
        {
            PostSelectionChanged();
        }

        /// <summary>
        /// Raises AsyncSelectionChanged once after a burst of selection changes.
        /// </summary>
        private void PostSelectionChanged()
        {
            if (!IsHandleCreated)
            {
                RaiseSelectionChanged();
                return;
            }

            if (m_ifSelectionPosted)
                return;
            m_ifSelectionPosted = true;
            BeginInvoke(new MethodInvoker(delegate
            {
                m_ifSelectionPosted = false;
                RaiseSelectionChanged();
            }));
        }

        private void RaiseSelectionChanged()
        {
            if (AsyncSelectionChanged != null)
                AsyncSelectionChanged(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!EnableKeyEvents)
                return;

            NodeEventDlg handler = (e.KeyCode == Keys.Enter) ? KeyOpen : (e.KeyCode == Keys.Delete) ? KeyDelete : null;
            if (handler == null)
                return;
            handler(this, SelectionArgs, e);
            e.Handled = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Size size = SystemInformation.DragSize;
            m_dragBox = (e.Button == MouseButtons.Left && OptionsBehavior.DragNodes)
                ? new Rectangle(e.X - size.Width / 2, e.Y - size.Height / 2, size.Width, size.Height)
                : Rectangle.Empty;
        }

        /// <summary>
        /// Dragging the selected rows hands them on as an array of items.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button != MouseButtons.Left || m_dragBox == Rectangle.Empty || m_dragBox.Contains(e.Location))
                return;

            m_dragBox = Rectangle.Empty;
            IList<T> args = SelectionArgs;
            if (args.Count == 0)
                return;
            DataObject data = new DataObject();
            data.SetData(typeof(T), args.ToArray());
            DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
        }

        #endregion
    }
}
