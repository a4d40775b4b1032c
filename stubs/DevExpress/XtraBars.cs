// Stand-in for the DevExpress.XtraBars part of the DevExpress WinForms suite (not served by any
// registry here): only the members that the client calls, built on WinForms tool strips. The bars
// become tool strips in the top dock control, a popup menu becomes a control's context menu.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility
    {
        Always,
        Never
    }

    public enum BarItemPaintStyle
    {
        Standard,
        Caption,
        CaptionGlyph
    }

    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown
    }

    public enum BarCanDockStyle
    {
        Top
    }

    public enum BarDockStyle
    {
        None,
        Top
    }

    public enum BarLinkUserDefines
    {
        None,
        PaintStyle
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>
    /// One place where an item is shown: the item, whether a separator goes before it and, where
    /// the link says so, its own paint style.
    /// </summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle)
            : this(item, false)
        {
            if (userDefine == BarLinkUserDefines.PaintStyle)
                PaintStyle = paintStyle;
        }

        /// <summary>
        /// Caption, visible, mostRecentlyUsed, width and glyph are dropped in this stub, so only
        /// the group start and the paint style take effect; in DevExpress these arguments customise
        /// the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup,
            bool visible, bool mostRecentlyUsed, int width, Image glyph, BarItemPaintStyle paintStyle)
            : this(userDefine, item, paintStyle)
        {
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
        public BarItemPaintStyle? PaintStyle { get; private set; }

        /// <summary>
        /// Adds the links' items to a tool strip's item list, a separator before each group.
        /// </summary>
        internal static void AddViews(IEnumerable<LinkPersistInfo> links, ToolStripItemCollection target, bool inMenu)
        {
            foreach (LinkPersistInfo link in links)
            {
                if (link.BeginGroup && target.Count > 0)
                    target.Add(new ToolStripSeparator());
                target.Add(link.Item.CreateView(link, inMenu));
            }
        }
    }

    /// <summary>
    /// A command shown on bars and menus. Every change of caption, hint, image, state or
    /// visibility is shown at once by each tool strip item made for it.
    /// </summary>
    public class BarItem : Component
    {
        private readonly List<ToolStripItem> m_views = new List<ToolStripItem>();
        private string m_caption = string.Empty;
        private string m_hint = string.Empty;
        private int m_imageIndex = -1;
        private bool m_enabled = true;
        private BarItemVisibility m_visibility = BarItemVisibility.Always;
        private BarItemPaintStyle m_paintStyle = BarItemPaintStyle.Standard;

        public event ItemClickEventHandler ItemClick;

        public string Caption { get { return m_caption; } set { m_caption = value; RefreshViews(); } }
        public string Hint { get { return m_hint; } set { m_hint = value; RefreshViews(); } }
        public int ImageIndex { get { return m_imageIndex; } set { m_imageIndex = value; RefreshViews(); } }
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; RefreshViews(); } }
        public BarItemVisibility Visibility { get { return m_visibility; } set { m_visibility = value; RefreshViews(); } }
        public BarItemPaintStyle PaintStyle { get { return m_paintStyle; } set { m_paintStyle = value; RefreshViews(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public Guid CategoryGuid { get; set; }

        internal BarManager Manager { get; set; }

        internal ToolStripItem CreateView(LinkPersistInfo link, bool inMenu)
        {
            ToolStripItem view = NewView(inMenu);
            view.Tag = link;
            view.Click += delegate { OnClick(); };
            m_views.Add(view);
            UpdateView(view);
            return view;
        }

        protected virtual ToolStripItem NewView(bool inMenu)
        {
            return inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
        }

        protected virtual void UpdateView(ToolStripItem view)
        {
            LinkPersistInfo link = (LinkPersistInfo)view.Tag;
            view.Text = m_caption;
            view.ToolTipText = m_hint;
            ImageList images = (Manager != null) ? Manager.Images : null;
            view.Image = (images != null && m_imageIndex >= 0 && m_imageIndex < images.Images.Count) ? images.Images[m_imageIndex] : null;
            BarItemPaintStyle style = link.PaintStyle ?? m_paintStyle;
            view.DisplayStyle = (style == BarItemPaintStyle.Caption) ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            view.Enabled = m_enabled;
            view.Available = (m_visibility != BarItemVisibility.Never);
        }

        protected void RefreshViews()
        {
            foreach (ToolStripItem view in m_views)
                UpdateView(view);
        }

        protected virtual void OnClick()
        {
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs(this));
        }
    }

    /// <summary>
    /// A button: a Check button toggles Down on each click; a DropDown button with a drop-down
    /// control shows that control under it.
    /// </summary>
    public class BarButtonItem : BarItem
    {
        private bool m_down;

        public event ItemClickEventHandler DownChanged;

        public BarButtonStyle ButtonStyle { get; set; }
        public bool ActAsDropDown { get; set; }
        public PopupControlContainer DropDownControl { get; set; }

        public bool Down
        {
            get { return m_down; }
            set
            {
                if (m_down == value)
                    return;
                m_down = value;
                RefreshViews();
                if (DownChanged != null)
                    DownChanged(this, new ItemClickEventArgs(this));
            }
        }

        protected override ToolStripItem NewView(bool inMenu)
        {
            if (ButtonStyle != BarButtonStyle.DropDown || DropDownControl == null)
                return base.NewView(inMenu);

            ToolStripDropDownButton button = new ToolStripDropDownButton();
            button.DropDown = DropDownControl.CreateDropDown();
            return button;
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton)
                ((ToolStripButton)view).Checked = m_down;
            else if (view is ToolStripMenuItem)
                ((ToolStripMenuItem)view).Checked = m_down;
        }

        protected override void OnClick()
        {
            if (ButtonStyle == BarButtonStyle.Check)
                Down = !Down;
            base.OnClick();
        }
    }

    /// <summary>
    /// An item that drops down the items of its links.
    /// </summary>
    public class BarSubItem : BarItem
    {
        private readonly List<LinkPersistInfo> m_links = new List<LinkPersistInfo>();

        public List<LinkPersistInfo> LinksPersistInfo { get { return m_links; } }

        protected override ToolStripItem NewView(bool inMenu)
        {
            ToolStripDropDownItem view = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            LinkPersistInfo.AddViews(m_links, view.DropDownItems, true);
            return view;
        }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool UseWholeRow { get; set; }
    }

    /// <summary>
    /// A tool bar; the manager shows the bars docked at the top in its top dock control.
    /// </summary>
    public class Bar
    {
        private readonly List<LinkPersistInfo> m_links = new List<LinkPersistInfo>();
        private readonly BarOptions m_options = new BarOptions();

        public string BarName { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        /// <summary>
        /// DockCol and DockRow are only held here: DevExpress places a bar by them, while EndInit
        /// in this stub adds each top bar's tool strip to the top dock control in list order.
        /// </summary>
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public string Text { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get { return m_links; } }
        public BarOptions OptionsBar { get { return m_options; } }
    }

    public class BarManagerCategory
    {
        public BarManagerCategory(string name, Guid guid)
        {
            Name = name;
            Guid = guid;
        }

        public string Name { get; private set; }
        public Guid Guid { get; private set; }
    }

    /// <summary>
    /// The area a bar is docked in.
    /// </summary>
    public class BarDockControl : Panel
    {
    }

    /// <summary>
    /// Owns the bars and items of a form or control. At EndInit the docked bars are built as
    /// tool strips.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        private readonly List<Bar> m_bars = new List<Bar>();
        private readonly List<BarManagerCategory> m_categories = new List<BarManagerCategory>();
        private readonly List<BarDockControl> m_dockControls = new List<BarDockControl>();
        private readonly List<BarItem> m_items = new List<BarItem>();

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public ImageList Images { get; set; }
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public List<Bar> Bars { get { return m_bars; } }
        public List<BarManagerCategory> Categories { get { return m_categories; } }
        public List<BarDockControl> DockControls { get { return m_dockControls; } }
        public List<BarItem> Items { get { return m_items; } }

        /// <summary>
        /// Shows the popup menu as the control's context menu.
        /// </summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            // This stub builds the menu once, from the links present at this call, so links added
            // later do not show; a DevExpress popup menu shows its links as they are when it
            // opens.
            control.ContextMenuStrip = menu.CreateMenu();
        }

        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub, unlike DevExpress, where they hold
        /// back layout and repaint until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        public void BeginInit()
        {
        }

        /// <summary>
        /// Only bars docked at the top are built, and only when a dock control with Dock set to Top
        /// exists; DevExpress shows bars on every dock side.
        /// </summary>
        public void EndInit()
        {
            foreach (BarItem item in m_items)
                item.Manager = this;

            BarDockControl top = m_dockControls.Find(d => d.Dock == DockStyle.Top);
            foreach (Bar bar in m_bars)
            {
                if (bar.DockStyle != BarDockStyle.Top || top == null)
                    continue;
                ToolStrip strip = new ToolStrip();
                strip.Dock = DockStyle.Fill;
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.ShowItemToolTips = true;
                LinkPersistInfo.AddViews(bar.LinksPersistInfo, strip.Items, false);
                top.Controls.Add(strip);
            }
        }
    }

    /// <summary>
    /// A menu of links, shown as a context menu; BeforePopup is raised before it opens.
    /// </summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly List<LinkPersistInfo> m_links = new List<LinkPersistInfo>();

        public event CancelEventHandler BeforePopup;

        public PopupMenu(IContainer container)
        {
            container.Add(this);
        }

        public List<LinkPersistInfo> LinksPersistInfo { get { return m_links; } }
        public BarManager Manager { get; set; }
        public string Name { get; set; }

        internal ContextMenuStrip CreateMenu()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            LinkPersistInfo.AddViews(m_links, menu.Items, true);
            menu.Opening += delegate(object sender, CancelEventArgs e)
            {
                if (BeforePopup != null)
                    BeforePopup(this, e);
            };
            return menu;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A control shown in a drop-down under a button; HidePopup closes it.
    /// </summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        private ToolStripDropDown m_dropDown;

        public PopupControlContainer(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// BorderStyle is only held in this stub and draws no border, whereas DevExpress draws the
        /// chosen border around the container.
        /// </summary>
        public new BorderStyles BorderStyle { get; set; }
        public BarManager Manager { get; set; }

        public void HidePopup()
        {
            if (m_dropDown != null)
                m_dropDown.Close();
        }

        internal ToolStripDropDown CreateDropDown()
        {
            Size size = Size;
            m_dropDown = new ToolStripDropDown();
            m_dropDown.Opening += delegate { Visible = true; };
            ToolStripControlHost host = new ToolStripControlHost(this);
            host.AutoSize = false;
            host.Size = size;
            m_dropDown.Items.Add(host);
            return m_dropDown;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
