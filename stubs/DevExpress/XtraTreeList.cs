// Stand-in for the DevExpress.XtraTreeList part of the DevExpress WinForms suite (not served by
// any registry here): only the members that the client calls, built on a WinForms DataGridView.
// The list shows the rows and columns of the table it is bound to, in the columns' VisibleIndex
// order, sorted by the columns' SortOrder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList
{
    public enum ShowButtonModeEnum
    {
        Default,
        ShowForFocusedCell
    }

    public class TreeListOptionsBehavior
    {
        public bool DragNodes { get; set; }
        public bool AutoMoveRowFocus { get; set; }
        public bool Editable { get; set; }
        public bool MoveOnEdit { get; set; }
        public bool ResizeNodes { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
    }

    public class TreeListOptionsSelection
    {
        private bool m_multiSelect;

        internal Action Changed;

        public bool EnableAppearanceFocusedCell { get; set; }

        public bool MultiSelect
        {
            get { return m_multiSelect; }
            set { m_multiSelect = value; if (Changed != null) Changed(); }
        }
    }

    public class TreeListOptionsView
    {
        public bool AutoCalcPreviewLineCount { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowButtons { get; set; }
        public bool ShowFocusedFrame { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowPreview { get; set; }
        public bool ShowRoot { get; set; }
        public bool ShowVertLines { get; set; }
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupButton { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject TreeLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
    }

    public class TreeListOptionsColumn
    {
        private bool m_allowSort = true, m_allowSize = true, m_fixedWidth;

        internal Action Changed;

        public bool AllowEdit { get; set; }
        public bool AllowFocus { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowMoveToCustomizationForm { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; }
        public bool AllowSort { get { return m_allowSort; } set { m_allowSort = value; Changed(); } }
        public bool AllowSize { get { return m_allowSize; } set { m_allowSize = value; Changed(); } }
        public bool FixedWidth { get { return m_fixedWidth; } set { m_fixedWidth = value; Changed(); } }
    }

    /// <summary>
    /// A column bound to one field of the table. VisibleIndex -1 hides it; a fixed-width column
    /// keeps its Width, the others share the list's width.
    /// </summary>
    public class TreeListColumn
    {
        private readonly TreeList m_owner;
        private string m_caption;
        private int m_width = 75;
        private int m_visibleIndex;
        private SortOrder m_sortOrder = SortOrder.None;

        internal TreeListColumn(TreeList owner, DataGridViewColumn gridColumn, string fieldName, int ordinal)
        {
            m_owner = owner;
            GridColumn = gridColumn;
            FieldName = fieldName;
            m_caption = fieldName;
            m_visibleIndex = ordinal;
            Ordinal = ordinal;
            Format = new FormatInfo { Changed = owner.ApplyColumns };
            OptionsColumn = new TreeListOptionsColumn { Changed = owner.ApplyColumns };
        }

        internal DataGridViewColumn GridColumn { get; private set; }
        internal int Ordinal { get; private set; }
        internal int SortIndex { get; set; }

        public string FieldName { get; private set; }
        public FormatInfo Format { get; private set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }
        /// <summary>
        /// The editor set here is only stored and nothing reads it; whether a column shows pictures
        /// comes from its field's data type in DataSource instead, whereas DevExpress draws and
        /// edits the column's cells through this repository item.
        /// </summary>
        public RepositoryItemPictureEdit ColumnEdit { get; set; }

        public string Caption { get { return m_caption; } set { m_caption = value; m_owner.ApplyColumns(); } }
        public int Width { get { return m_width; } set { m_width = value; m_owner.ApplyColumns(); } }
        public int VisibleIndex { get { return m_visibleIndex; } set { m_visibleIndex = value; m_owner.ApplyColumns(); } }

        public SortOrder SortOrder
        {
            get { return m_sortOrder; }
            set
            {
                SetSortOrder(value);
                m_owner.ApplySort();
            }
        }

        internal void SetSortOrder(SortOrder value)
        {
            if (value != SortOrder.None && m_sortOrder == SortOrder.None)
                SortIndex = m_owner.Columns.Max(c => c.SortIndex) + 1;
            m_sortOrder = value;
        }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> m_columns = new List<TreeListColumn>();

        public int Count { get { return m_columns.Count; } }

        public TreeListColumn this[int index] { get { return m_columns[index]; } }

        public TreeListColumn this[string fieldName]
        {
            get { return m_columns.FirstOrDefault(c => c.FieldName == fieldName); }
        }

        internal void Add(TreeListColumn column) { m_columns.Add(column); }

        internal void Clear() { m_columns.Clear(); }

        public IEnumerator<TreeListColumn> GetEnumerator() { return m_columns.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return m_columns.GetEnumerator(); }
    }

    /// <summary>
    /// One row of the list.
    /// </summary>
    public class TreeListNode
    {
        private readonly DataRowView m_row;

        internal TreeListNode(DataRowView row)
        {
            m_row = row;
        }

        public object GetValue(string fieldName)
        {
            return m_row[fieldName];
        }
    }

    /// <summary>
    /// The rows of the list; Clear empties the bound table.
    /// </summary>
    public class TreeListNodes
    {
        private readonly TreeList m_owner;

        internal TreeListNodes(TreeList owner)
        {
            m_owner = owner;
        }

        public void Clear()
        {
            if (m_owner.View != null)
                m_owner.View.Table.Rows.Clear();
        }
    }

    /// <summary>
    /// The selected rows.
    /// </summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly DataGridView m_grid;

        internal TreeListMultiSelection(DataGridView grid)
        {
            m_grid = grid;
        }

        public int Count { get { return m_grid.SelectedRows.Count; } }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return m_grid.SelectedRows.Cast<DataGridViewRow>()
                .Where(r => r.DataBoundItem is DataRowView)
                .OrderBy(r => r.Index)
                .Select(r => new TreeListNode((DataRowView)r.DataBoundItem))
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ObjectInfoArgs
    {
        internal ObjectInfoArgs(DataGridViewCellPaintingEventArgs paintArgs)
        {
            PaintArgs = paintArgs;
        }

        internal DataGridViewCellPaintingEventArgs PaintArgs { get; private set; }
    }

    /// <summary>
    /// Paints a header the default way.
    /// </summary>
    public class ObjectPainter
    {
        public void DrawObject(ObjectInfoArgs e)
        {
            e.PaintArgs.Paint(e.PaintArgs.ClipBounds, DataGridViewPaintParts.All);
        }
    }

    public class CustomDrawColumnHeaderEventArgs : EventArgs
    {
        internal CustomDrawColumnHeaderEventArgs(TreeListColumn column, DataGridViewCellPaintingEventArgs paintArgs)
        {
            Column = column;
            Graphics = paintArgs.Graphics;
            CaptionRect = paintArgs.CellBounds;
            Painter = new ObjectPainter();
            ObjectArgs = new ObjectInfoArgs(paintArgs);
        }

        public TreeListColumn Column { get; private set; }
        public Graphics Graphics { get; private set; }
        public Rectangle CaptionRect { get; private set; }
        public ObjectPainter Painter { get; private set; }
        public ObjectInfoArgs ObjectArgs { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e);

    /// <summary>
    /// A list of rows bound to a DataTable. The key, parent and image index fields get no column.
    /// Key presses, mouse and drag events of the inner grid are raised by the list itself.
    /// </summary>
    public class TreeList : UserControl, ISupportInitialize
    {
        private readonly TreeListGrid m_grid;
        private readonly TreeListColumnCollection m_columns = new TreeListColumnCollection();
        private readonly TreeListOptionsSelection m_optionsSelection = new TreeListOptionsSelection();
        private object m_dataSource;

        public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader;
        public event EventHandler SelectionChanged;

        public TreeList()
        {
            m_grid = new TreeListGrid(this);
            m_grid.Dock = DockStyle.Fill;
            m_grid.AutoGenerateColumns = false;
            // The grid stays read-only whatever OptionsBehavior.Editable or a column's AllowEdit
            // and ReadOnly say, whereas in DevExpress those options let cells be edited.
            m_grid.ReadOnly = true;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            m_grid.RowHeadersVisible = false;
            m_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_grid.BackgroundColor = SystemColors.Window;
            m_grid.AllowDrop = true;
            m_grid.CellPainting += Grid_CellPainting;
            m_grid.Sorted += Grid_Sorted;
            m_grid.SelectionChanged += delegate { if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty); };
            m_grid.MouseDown += delegate(object s, MouseEventArgs e) { OnMouseDown(e); };
            m_grid.MouseMove += delegate(object s, MouseEventArgs e) { OnMouseMove(e); };
            m_grid.DragEnter += delegate(object s, DragEventArgs e) { OnDragEnter(e); };
            m_grid.DragOver += delegate(object s, DragEventArgs e) { OnDragOver(e); };
            m_grid.DragDrop += delegate(object s, DragEventArgs e) { OnDragDrop(e); };
            m_grid.DragLeave += delegate(object s, EventArgs e) { OnDragLeave(e); };
            m_optionsSelection.Changed = delegate { m_grid.MultiSelect = m_optionsSelection.MultiSelect; };
            m_optionsSelection.MultiSelect = false;
            Controls.Add(m_grid);

            Nodes = new TreeListNodes(this);
            Selection = new TreeListMultiSelection(m_grid);
            // OptionsBehavior, OptionsMenu, OptionsView and Appearance only keep what is set on
            // them and nothing here reads them, whereas in DevExpress they change how the list
            // behaves, which menus it shows and how it is drawn.
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsMenu = new TreeListOptionsMenu();
            OptionsView = new TreeListOptionsView();
            Appearance = new TreeListAppearanceCollection();
        }

        public TreeListColumnCollection Columns { get { return m_columns; } }
        public TreeListNodes Nodes { get; private set; }
        public TreeListMultiSelection Selection { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get { return m_optionsSelection; } }
        public TreeListOptionsView OptionsView { get; private set; }
        public TreeListAppearanceCollection Appearance { get; private set; }
        /// <summary>
        /// ShowButtonMode and the BorderStyle below are only stored here, unlike DevExpress, where
        /// they set when cell editor buttons appear and how the border is drawn.
        /// </summary>
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public new BorderStyles BorderStyle { get; set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public string ImageIndexFieldName { get; set; }

        public int SortedColumnCount
        {
            get { return m_columns.Count(c => c.SortOrder != SortOrder.None); }
        }

        internal DataView View { get; private set; }

        /// <summary>
        /// A DataTable or DataView; the columns are made anew from its fields.
        /// </summary>
        public object DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                // Only a DataTable or DataView is taken; any other source, such as a list or a
                // BindingSource, leaves View null and the list empty, whereas DevExpress also
                // binds to other kinds of source.
                View = (value is DataTable) ? ((DataTable)value).DefaultView : value as DataView;
                m_grid.DataSource = null;
                m_grid.Columns.Clear();
                m_columns.Clear();
                if (View == null)
                    return;
                // Rows are shown flat in one level: the key and parent fields are used only to
                // skip their columns and are never used to nest rows, and the image index field
                // gives no node images, whereas DevExpress builds a tree from KeyFieldName and
                // ParentFieldName.
                foreach (DataColumn field in View.Table.Columns)
                {
                    if (field.ColumnName == KeyFieldName || field.ColumnName == ParentFieldName || field.ColumnName == ImageIndexFieldName)
                        continue;
                    DataGridViewColumn gridColumn = typeof(Image).IsAssignableFrom(field.DataType)
                        ? (DataGridViewColumn)new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Normal }
                        : new DataGridViewTextBoxColumn();
                    gridColumn.DataPropertyName = field.ColumnName;
                    gridColumn.Name = field.ColumnName;
                    m_grid.Columns.Add(gridColumn);
                    m_columns.Add(new TreeListColumn(this, gridColumn, field.ColumnName, m_columns.Count));
                }
                m_grid.DataSource = View;
                ApplyColumns();
            }
        }

        /// <summary>
        /// Focuses and selects the first row.
        /// </summary>
        public void MoveFirst()
        {
            if (m_grid.Rows.Count == 0)
                return;
            DataGridViewColumn first = m_grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            if (first != null)
                m_grid.CurrentCell = m_grid.Rows[0].Cells[first.Index];
            m_grid.ClearSelection();
            m_grid.Rows[0].Selected = true;
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, unlike DevExpress, where the list puts
        /// off its setup from BeginInit until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void ApplyColumns()
        {
            List<TreeListColumn> order = m_columns.OrderBy(c => c.VisibleIndex < 0).ThenBy(c => c.VisibleIndex).ThenBy(c => c.Ordinal).ToList();
            foreach (TreeListColumn column in order)
            {
                DataGridViewColumn gridColumn = column.GridColumn;
                gridColumn.Visible = column.VisibleIndex >= 0;
                gridColumn.HeaderText = column.Caption;
                gridColumn.DefaultCellStyle.Format = column.Format.FormatString;
                gridColumn.SortMode = column.OptionsColumn.AllowSort && !(gridColumn is DataGridViewImageColumn)
                    ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                gridColumn.Resizable = column.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
                gridColumn.AutoSizeMode = column.OptionsColumn.FixedWidth ? DataGridViewAutoSizeColumnMode.None : DataGridViewAutoSizeColumnMode.Fill;
                if (column.OptionsColumn.FixedWidth)
                    gridColumn.Width = column.Width;
            }
            List<DataGridViewColumn> wanted = order.Select(c => c.GridColumn).ToList();
            if (m_grid.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).SequenceEqual(wanted))
                return;
            // Mono's grid puts columns of equal display index in the order of the collection, so
            // the collection is put in the wanted order before the indices are set.
            m_grid.Columns.Clear();
            m_grid.Columns.AddRange(wanted.ToArray());
            for (int i = 0; i < wanted.Count; i++)
                wanted[i].DisplayIndex = i;
        }

        internal void ApplySort()
        {
            if (View == null)
                return;
            View.Sort = string.Join(", ", m_columns.Where(c => c.SortOrder != SortOrder.None).OrderBy(c => c.SortIndex)
                .Select(c => "[" + c.FieldName + "]" + (c.SortOrder == SortOrder.Descending ? " DESC" : " ASC")));
            foreach (TreeListColumn column in m_columns)
                column.GridColumn.HeaderCell.SortGlyphDirection = column.SortOrder;
        }

        private void Grid_Sorted(object sender, EventArgs e)
        {
            // A click on a header sorts by that column alone.
            foreach (TreeListColumn column in m_columns)
                column.SetSortOrder(column.GridColumn == m_grid.SortedColumn ? m_grid.SortOrder : SortOrder.None);
        }

        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex < 0 || CustomDrawColumnHeader == null)
                return;
            TreeListColumn column = m_columns.FirstOrDefault(c => c.GridColumn.Index == e.ColumnIndex);
            CustomDrawColumnHeaderEventArgs args = new CustomDrawColumnHeaderEventArgs(column, e);
            CustomDrawColumnHeader(this, args);
            e.Handled = args.Handled;
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// The grid inside the list: its key presses are first offered to the list.
        /// </summary>
        private class TreeListGrid : DataGridView
        {
            private readonly TreeList m_owner;

            public TreeListGrid(TreeList owner)
            {
                m_owner = owner;
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                m_owner.RaiseKeyDown(e);
                if (!e.Handled)
                    base.OnKeyDown(e);
            }

            protected override bool ProcessDialogKey(Keys keyData)
            {
                if (keyData == Keys.Enter)
                {
                    KeyEventArgs e = new KeyEventArgs(keyData);
                    m_owner.RaiseKeyDown(e);
                    if (e.Handled)
                        return true;
                }
                return base.ProcessDialogKey(keyData);
            }
        }
    }
}
