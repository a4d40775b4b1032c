/*
 * Shows the phone calls or voicemails linked to one entity in a tree list, with a toolbar and a
 * context menu for viewing, deleting, copying, cutting, pasting and commenting. A Load action
 * stores the request in m_lastRequest and picks the stored view. RefreshData then lays out the
 * columns and starts an asynchronous QueryWorker. The ITreeListHost members give the tree list its
 * table shape, its rows and its visibility filter. Events for a registered call, a synchronized
 * item or an updated item trigger another query when they relate to the current entity. The toggle
 * button's Down state, m_viewDirection and m_lastRequest together decide the columns, the filter
 * and the query, and are shared by most methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using log4net;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Phone.Action.DragItems;
using PELDEBEX.Client.Framework.Base;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.Client.Framework.Synchronization.EventArgs;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Access.Event;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.DateBrowser.EventArgs;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Phone;
using PELDEBEX.ServerCluster.Recording;

namespace PELDEBEX.Client.Phone.ListPanel
{
    /// <summary>
    /// Registers the control under the same module key that MoveCall and DropCall pass as their
    /// source name.
    /// </summary>
    [ModuleAttribute("Phone.ListPanel.Modules.ctrlPhoneLineList")]
    public sealed class ctrlPhoneLineList : BaseUserControl, ITreeListHost<NewPhoneEventArgs>
    {
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Matches ChangeUILanguage so that method can be queued with BeginInvoke when a language
        /// change arrives off the UI thread.
        /// </summary>
        private delegate void ChangeUILanguageDlg();

        // Phone Server Object
        private readonly IClientImpl m_server = ServerProvider.Server;

        /// <summary>
        /// Holds the most recent Load request. Nearly every handler returns early while it is null
        /// or has no entities. Only Entities[0] and ParentEntity are ever used as the query target.
        /// </summary>
        private MultiEntityArgs m_lastRequest;

        // Icon
        private int
            m_indexCallHeader,
            m_indexCallIncoming,
            m_indexCallIncomingWithComment,
            m_indexCallOutgoing, 
            m_indexCallOutgoingWithComment,
            m_indexIncoming,
            m_indexOutgoing,
            m_indexPhoneCall,
            m_indexVoicemail,
            m_indexVoicemailWithComment, 
            m_indexAll;

        // date browser
        private IModule m_modDateBrowser = null;

        /// <summary>
        /// Created once, on the first Load. RefreshData runs it only after m_lastRequest is set,
        /// which also happens in OnLoad after creation, so it is never used before it exists.
        /// </summary>
        private QueryWorker m_queryWorker;
        /// <summary>
        /// Read through ViewDirection. Its setter also copies the chosen item's caption and icon
        /// onto the selector menu.
        /// </summary>
        private ItemListView m_viewDirection = ItemListView.Incoming; // init with incoming, should be changed after loading
        /// <summary>
        /// Compared by calendar day on each timer tick, to detect when the day rolls over.
        /// </summary>
        private DateTime m_curTime = DateTime.UtcNow; // for change date detecting, could be set to incorrect date;
        private bool m_ifLoaded = false;
        /// <summary>
        /// Guards the one-time setup in OnLoad: loading the tree list and creating the query
        /// worker.
        /// </summary>
        private bool m_isLoaded = false;

        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarButtonItem m_mnuCopy;
        private DevExpress.XtraBars.BarButtonItem m_mnuCut;
        private DevExpress.XtraBars.BarButtonItem m_mnuPaste;
        /// <summary>
        /// Fires once per second (Interval 1000) to detect the day change in m_timerDate_Tick.
        /// </summary>
        private System.Windows.Forms.Timer m_timerDate;
        private DevExpress.XtraBars.Bar m_barMain;
        private DevExpress.XtraBars.PopupMenu m_ppuMain;
        private DevExpress.XtraBars.BarButtonItem m_mnuOpen;
        private DevExpress.XtraBars.BarButtonItem m_mnuRemove;
        private DevExpress.XtraBars.BarButtonItem m_mnuComment;
        private DevExpress.XtraBars.BarManager m_barManager;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem m_mnuPhoneVoicemail;
        private DevExpress.XtraBars.BarButtonItem m_mnuDateBrowser;
        private DevExpress.XtraBars.PopupControlContainer m_ppuDateBrowser;
        private DevExpress.Utils.ToolTipController m_toolTipController;
        /// <summary>
        /// Generic tree list that takes its table, rows and filter from this control through
        /// ITreeListHost.
        /// </summary>
        private ctrlBaseTreeList<NewPhoneEventArgs> m_lvwList;
        private DevExpress.XtraBars.BarButtonItem m_mnuIncoming;
        private DevExpress.XtraBars.BarButtonItem m_mnuOutgoing;
        private DevExpress.XtraBars.BarButtonItem m_mnuAll;
        /// <summary>
        /// Drop-down holding the Incoming, Outgoing and All items. Its own ImageIndex tells
        /// SetMenuCaption which caption to show.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem m_mnuViewSelector;

        /// <summary>
        /// Voicemail mode is on while the check-style toggle button is pressed; otherwise the list
        /// shows calls.
        /// </summary>
        private RecordingType RecordingType
        {
            get
            {
                return (this.m_mnuPhoneVoicemail.Down) ? RecordingType.Recording : RecordingType.Phone;
            }
        }

        private ItemDirection Direction
        {
            get
            {
                // Every value other than Incoming maps to Outgoing, so in the All view this yields
                // Outgoing.
                return ((ViewDirection == ItemListView.Incoming) ? ItemDirection.Incoming : ItemDirection.Outgoing);
            }
        }

        /// <summary>
        /// Setting the view also mirrors the matching item's caption, hint and icon onto the
        /// selector. The icon is what SetMenuCaption reads later to rebuild the caption in a new
        /// language.
        /// </summary>
        private ItemListView ViewDirection
        {
            get
            {
                return m_viewDirection;
            }
            set
            {
                m_viewDirection = value;
                if (m_viewDirection == ItemListView.All)
                {
                    m_mnuViewSelector.Caption = m_mnuAll.Caption;
                    m_mnuViewSelector.Hint = m_mnuAll.Caption;
                    m_mnuViewSelector.ImageIndex = m_mnuAll.ImageIndex;
                }
                else if (m_viewDirection == ItemListView.Incoming)
                {
                    m_mnuViewSelector.Caption = m_mnuIncoming.Caption;
                    m_mnuViewSelector.Hint = m_mnuIncoming.Caption;
                    m_mnuViewSelector.ImageIndex = m_mnuIncoming.ImageIndex;
                }
                else if (m_viewDirection == ItemListView.Outgoing)
                {
                    m_mnuViewSelector.Caption = m_mnuOutgoing.Caption;
                    m_mnuViewSelector.Hint = m_mnuOutgoing.Caption;
                    m_mnuViewSelector.ImageIndex = m_mnuOutgoing.ImageIndex;
                }
            }
        }

        #region Constructor

        /// <summary>
        /// The order matters. InitControls creates m_modDateBrowser, and RegisterHandlers
        /// subscribes to that module, so swapping them would dereference null.
        /// </summary>
        public ctrlPhoneLineList()
        {
            InitializeComponent();
            InitControls();
            InitEvents();
            RegisterHandlers();
            InitDrop();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaches from the static language service, the default module's events and the drop
            // registry. Otherwise those global publishers would keep calling into this disposed
            // control.
            if (disposing)
            {
                //unregister event handler
                PELDEBEX.Client.Language.LanguageService.OnLanguageChanged -= new LanguageChangedDlg(this.LanguageService_OnLanguageChanged);
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent("Phone.Action.EventKeys.CallRegister", OnNewCallItem);
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent("Synchronization.EventKeys.ItemSync", OnItemSync);
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent("Default.EventKeys.ItemUpdated", OnItemUpdated);
                Facade.removeSupportedDrop(this);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets icons, binds the context menu to the list and creates the embedded date browser
        /// module.
        /// </summary>
        private void InitControls()
        {
            SuspendLayout();

            // Key events stay off while the list is set up and are switched back on below.
            this.m_lvwList.EnableKeyEvents = false;
            this.m_lvwList.EnableHighlight = false;
            this.m_lvwList.IfLoading = false;

            this.m_barManager.Images = ControlIconList.ImageList;

            /*** pupMenu ***/
            m_mnuOpen.ImageIndex = ControlIconList.Open;
            m_mnuRemove.ImageIndex = ControlIconList.Remove;
            m_mnuCopy.ImageIndex = ControlIconList.Copy;
            m_mnuCut.ImageIndex = ControlIconList.NewUpload;
            m_mnuPaste.ImageIndex = ControlIconList.Paste;
            m_mnuDateBrowser.ImageIndex = ControlIconList.Date;

            // The icon indexes are cached in fields. GetDataRow, the menu toggles and the header
            // painter compare or look them up later.
            m_indexPhoneCall = ControlIconList.PhoneCallList;
            m_mnuPhoneVoicemail.ImageIndex = m_indexPhoneCall;
            m_indexVoicemail = ControlIconList.VoicemailList;
            m_indexIncoming = ControlIconList.Incoming;
            m_indexOutgoing = ControlIconList.Outgoing;
            m_indexCallIncoming = ControlIconList.CallIncoming;
            m_indexCallOutgoing = ControlIconList.CallOutgoing;
            m_indexCallIncomingWithComment = ControlIconList.CallIncomingComment;
            m_indexCallOutgoingWithComment = ControlIconList.CallOutgoingComment;
            m_indexVoicemailWithComment = ControlIconList.VoicemailComment;
            m_indexCallHeader = ControlIconList.PhoneCall;
            m_mnuComment.ImageIndex = ControlIconList.Comment;

            m_indexAll = ControlIconList.All;
            m_mnuViewSelector.PaintStyle = BarItemPaintStyle.CaptionGlyph;

            m_mnuIncoming.ImageIndex = m_indexIncoming;
            m_mnuOutgoing.ImageIndex = m_indexOutgoing;
            m_mnuAll.ImageIndex = m_indexAll;

            this.m_lvwList.EnableKeyEvents = true;
            // Right-clicking the list opens m_ppuMain, whose BeforePopup handler refreshes the
            // Paste item.
            this.m_barManager.SetPopupContextMenu(this.m_lvwList, this.m_ppuMain);

            m_lvwList.OptionsBehavior.DragNodes = true;

            // init date browser module
            m_modDateBrowser = ModuleInfoCollection.InstanceOf()["DateBrowser.Modules.ctrlDateBrowser"].CreateModule(this);
            // The date browser is hosted inside the popup container that drops down from the Date
            // Browser button.
            m_modDateBrowser.ShowUI(false, this.m_ppuDateBrowser);
            m_modDateBrowser.PerformAction("DateBrowser.SupportedKeys.Load", this, null);

            // SetMenuCaption sets the date button to a localized label. The assignment at the end
            // of this method then replaces that label with the stored date range, so the range is
            // what appears on start.
            SetMenuCaption();
            SetMenuHint();

            ResumeLayout(false);

            this.m_mnuDateBrowser.Caption = ItemList.Phone.DateValue.ToString();
        }

        /// <summary>
        /// Wires list, drag, menu, timer and language events. DownChanged of the toggle button is
        /// routed through menu_ItemClick like the other commands.
        /// </summary>
        private void InitEvents()
        {
            m_lvwList.AsyncSelectionChanged += new ctrlBaseTreeList<NewPhoneEventArgs>.SelectionChangedDlg(m_lvwList_SelectionChanged);
            m_lvwList.CustomDrawColumnHeader += new CustomDrawColumnHeaderEventHandler(m_lvwList_CustomDrawColumnHeader);
            m_lvwList.KeyOpen += new ctrlBaseTreeList<NewPhoneEventArgs>.NodeEventDlg(m_lvwList_KeyOpen);
            m_lvwList.KeyDelete += new ctrlBaseTreeList<NewPhoneEventArgs>.NodeEventDlg(m_lvwList_KeyDelete);

            this.m_lvwList.DragDrop += new DragEventHandler(m_lvwList_DragDrop);
            this.m_lvwList.DragEnter += new DragEventHandler(m_lvwList_DragEnter);
            this.m_lvwList.DragOver += new DragEventHandler(m_lvwList_DragOver);
            this.m_lvwList.DragLeave += new EventHandler(m_lvwList_DragLeave);

            m_mnuPhoneVoicemail.DownChanged += new ItemClickEventHandler(menu_ItemClick);
            m_mnuOpen.ItemClick += new ItemClickEventHandler(menu_ItemClick);
            m_mnuRemove.ItemClick += new ItemClickEventHandler(menu_ItemClick);
            m_mnuCopy.ItemClick += new ItemClickEventHandler(menu_ItemClick);
            m_mnuCut.ItemClick += new ItemClickEventHandler(menu_ItemClick);
            m_mnuPaste.ItemClick += new ItemClickEventHandler(menu_ItemClick);
            m_mnuComment.ItemClick += new ItemClickEventHandler(menu_ItemClick);

            this.m_timerDate.Tick += new EventHandler(m_timerDate_Tick);
            this.m_ppuMain.BeforePopup += new System.ComponentModel.CancelEventHandler(this.m_ppuMain_BeforePopup);
            // The three view items share one handler that tells them apart by e.Item.
            m_mnuIncoming.ItemClick += OnViewClick;
            m_mnuOutgoing.ItemClick += OnViewClick;
            m_mnuAll.ItemClick += OnViewClick;

            PELDEBEX.Client.Language.LanguageService.OnLanguageChanged += new LanguageChangedDlg(this.LanguageService_OnLanguageChanged);
        }

        /// <summary>
        /// Register all action events.
        /// </summary>
        public override void RegisterHandlers()
        {
            // Actions are requested by key from other modules. Load, Reset and Move map to OnLoad,
            // OnReset and OnMove.
            base.RegisterHandlers();
            AddSupportedAction("Phone.ListPanel.SupportedKeys.Load", OnLoad);
            AddSupportedAction("Phone.ListPanel.SupportedKeys.Reset", OnReset);
            AddSupportedAction("Phone.ListPanel.SupportedKeys.Move", OnMove);

            // add handler for DateBrowser
            m_modDateBrowser.AddSupportedEvent("DateBrowser.EventKeys.DateChanged", OnUpdateDateEdit);
            // Date changes and closing come only from the embedded date browser. OnUpdateDateEdit
            // also checks the sender again.
            m_modDateBrowser.AddSupportedEvent("DateBrowser.EventKeys.Close", OnClose);

            // Subscribes to application-wide events on the default module. Dispose removes exactly
            // these three.
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Phone.Action.EventKeys.CallRegister", OnNewCallItem);
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Synchronization.EventKeys.ItemSync", OnItemSync);
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Default.EventKeys.ItemUpdated", OnItemUpdated);
        }
        #endregion

        #region ITreeListHost implementation
        /// <summary>
        /// Gives the tree list access to this control's callbacks and exposes the list to the host
        /// interface.
        /// </summary>
        public ctrlBaseTreeList<NewPhoneEventArgs> TreeList { get { return m_lvwList; } }

        public void InitArgs() { }

        public void AfterInit() { }

        /// <summary>
        /// Fills one table row from a call item. It always returns true, so the row is always kept.
        /// </summary>
        public bool GetDataRow(NewPhoneEventArgs log, DataRow row)
        {
            row["UID"] = log.UID;
            row["ParentID"] = log.ParentID;
            row["ImageIndex"] = log.ImageIndex;
            row["From"] = log.Phone.CallerNumber;
            row["To"] = log.Phone.DialNumber;
            // Number shows the other party: the caller for incoming calls and the dialed number
            // for outgoing ones.
            row["Number"] = (log.ItemDirection == ItemDirection.Incoming) ? log.Phone.CallerNumber : log.Phone.DialNumber;
            // Times are converted to local time for display, which assumes the stored values are
            // UTC.
            row["StartTime"] = log.Phone.StartTime.ToLocalTime();
            row["EndTime"] = log.Phone.EndTime.ToLocalTime();
            // Duration is taken as whole seconds. For example, 125 becomes a TimeSpan of 00:02:05
            // before formatting.
            row["Duration"] = Format.formatDuration(new TimeSpan(0, 0, Convert.ToInt32(log.Phone.Duration)));
            row["Status"] = Format.getDescription(log.Phone.CallState);
            int r;
            // The voicemail state is checked before the direction, so a voicemail gets a voicemail
            // icon whatever its direction. A non-empty CommentId picks the variant with a comment
            // marker.
            if (log.Phone.CallState == CallState.Voicemail)
            {
                r = (log.CommentId != Guid.Empty) ? m_indexVoicemailWithComment : m_indexVoicemail;
            }
            else
            {
                if (log.ItemDirection == ItemDirection.Incoming)
                    r = (log.CommentId != Guid.Empty) ? m_indexCallIncomingWithComment : m_indexCallIncoming;
                else
                    r = (log.CommentId != Guid.Empty) ? m_indexCallOutgoingWithComment : m_indexCallOutgoing;
            }

            // Stores the icon image itself in the Call column, and the picture editor set up in
            // CustomizeColumns displays it.
            row["Call"] = ControlIconList.ImageList.Images[r];

            return true;
        }

        /// <summary>
        /// Builds the empty table that the tree list is bound to. UID is the primary key, which
        /// lets items be found by UID, and ParentID sits next to it.
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable myDataTable = new DataTable("PhoneLog");
            // Columns.Add returns the new column, so UID is created and made the primary key in
            // one step.
            myDataTable.PrimaryKey = new DataColumn[] { myDataTable.Columns.Add("UID", typeof(String)) };
            myDataTable.Columns.Add("ParentID", typeof(String));
            myDataTable.Columns.Add("ImageIndex", typeof(int));
            myDataTable.Columns.Add("Call", typeof(Image));
            myDataTable.Columns.Add("From", typeof(String));
            myDataTable.Columns.Add("To", typeof(String));
            myDataTable.Columns.Add("Number", typeof(String));
            myDataTable.Columns.Add("StartTime", typeof(DateTime));
            myDataTable.Columns.Add("EndTime", typeof(DateTime));
            myDataTable.Columns.Add("Duration", typeof(String));
            myDataTable.Columns.Add("Status", typeof(String));
            return myDataTable;
        }

        /// <summary>
        /// Configures the bound columns. The English captions set here are replaced with localized
        /// ones by SetColName, which OnLoad calls right after LoadData.
        /// </summary>
        public void CustomizeColumns()
        {
            // The Clip size mode shows each icon at its own size inside the 20-pixel column
            // instead of stretching it.
            RepositoryItemPictureEdit picPhoneLine = new RepositoryItemPictureEdit()
            {
                BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder,
                SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip,
                Name = "picPhoneLine"
            };
            m_lvwList.Columns["Call"].ColumnEdit = picPhoneLine;
            m_lvwList.Columns["Call"].Caption = " ";
            m_lvwList.Columns["Call"].Width = 20;
            m_lvwList.Columns["Call"].OptionsColumn.AllowEdit = false;
            m_lvwList.Columns["Call"].OptionsColumn.AllowFocus = false;
            m_lvwList.Columns["Call"].OptionsColumn.AllowMove = false;
            m_lvwList.Columns["Call"].OptionsColumn.AllowMoveToCustomizationForm = false;
            m_lvwList.Columns["Call"].OptionsColumn.AllowSize = false;
            m_lvwList.Columns["Call"].OptionsColumn.AllowSort = false;
            m_lvwList.Columns["Call"].OptionsColumn.FixedWidth = true;
            m_lvwList.Columns["Call"].OptionsColumn.ReadOnly = true;
            m_lvwList.Columns["Call"].OptionsColumn.ShowInCustomizationForm = false;

            m_lvwList.Columns["Number"].Caption = "Number";

            m_lvwList.Columns["StartTime"].Format.FormatType = FormatType.DateTime;
            m_lvwList.Columns["StartTime"].Format.FormatString = "hh:mm:ss tt MMM-dd-yy";
            m_lvwList.Columns["StartTime"].Caption = "Start Time";

            m_lvwList.Columns["EndTime"].Format.FormatType = FormatType.DateTime;
            m_lvwList.Columns["EndTime"].Format.FormatString = "hh:mm:ss tt MMM-dd-yy";
            m_lvwList.Columns["EndTime"].Caption = "End Time";

            m_lvwList.Columns["Duration"].Width = 20;

            // From and To start hidden. SetCurrentView decides their visibility on each refresh.
            m_lvwList.Columns["From"].VisibleIndex = -1;
            m_lvwList.Columns["To"].VisibleIndex = -1;
        }

        /// <summary>
        /// Client-side filter for the list. Voicemail mode keeps only items in the Voicemail call
        /// state, of any direction. Call mode keeps everything in the All view and only the
        /// matching direction otherwise.
        /// </summary>
        public bool IsArgsVisible(NewPhoneEventArgs args)
        {
            if (RecordingType == RecordingType.Phone)
            {
                if (ViewDirection == ItemListView.All)
                    return true;
                else
                    return (args.ItemDirection == Direction);
            }
            else
                return (args.Phone.CallState == CallState.Voicemail);
        }

        /// <summary>
        /// Always false, so the tree list's own filtering is not offered.
        /// </summary>
        public bool IsFilteringAllowed()
        {
            return false;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Handles the Load action from the host panel. The list is set up on the first call only.
        /// A request equal to the previous one returns without reloading; any other request becomes
        /// the current one and triggers a fresh query.
        /// </summary>
        private EventArgs OnLoad(string key, object sender, EventArgs e)
        {
            if (!m_isLoaded)
            {
                // Localized captions must be applied after LoadData, because the columns exist
                // only from this point.
                m_lvwList.LoadData(this);

                SetColName();

                m_queryWorker = new QueryWorker(m_lvwList);
                m_queryWorker.WorkerException += new AsyncWorker<QueryParam, IList<NewPhoneEventArgs>>.WorkerExceptionDelegate(m_queryWorker_WorkerException);
                m_queryWorker.WorkerCompleted += new AsyncWorker<QueryParam, IList<NewPhoneEventArgs>>.WorkerCompletedDelegate(m_queryWorker_WorkerCompleted);

                m_isLoaded = true;
            }

            // The cast throws if the caller sends any other EventArgs type.
            MultiEntityArgs args = (MultiEntityArgs)e;
            if (null != m_lastRequest && args.Equals(m_lastRequest))
                return null;

            m_lastRequest = args;
            if (null != m_lastRequest)
            {
                // The All view is offered only for companies. Companies and contacts each keep
                // their own stored view choice.
                m_mnuAll.Visibility = (m_lastRequest.Type == EntityType.Company) ? BarItemVisibility.Always : BarItemVisibility.Never;
                this.ViewDirection = (m_lastRequest.Type == EntityType.Company) ? ItemList.Phone.CompanyView : ItemList.Phone.ContactView;
            }

            // The list is cleared even when the new request has no entities, so an empty request
            // leaves an empty list.
            m_lvwList.ResetAll();
            if (args.Entities.Length != 0)
            {
                RefreshData();
            }
            // The default sort is applied only when the user has no sorted column, so a user's
            // chosen sort survives reloads.
            if (m_lvwList.SortedColumnCount == 0)
                m_lvwList.Columns["StartTime"].SortOrder = SortOrder.Descending;
            return null;
        }

        /// <summary>
        /// Runs when the query worker finishes. Button state and focus are applied only after
        /// success, through BeginInvoke, so the UI work runs on the control's thread whichever
        /// thread raises this callback.
        /// </summary>
        private void m_queryWorker_WorkerCompleted(object sender, bool ifSuccessful, IList<NewPhoneEventArgs> ret)
        {
            if (!ifSuccessful)
                return;

            this.BeginInvoke(new MethodInvoker(delegate()
            {
                SetButtons();
                m_lvwList.MoveFocusToTop();
            }));
        }

        /// <summary>
        /// Shows the worker's error to the user without logging it.
        /// </summary>
        void m_queryWorker_WorkerException(object sender, Exception ex)
        {
            string caption = LanguageService.GetString("Common.Dialog.12");
            PELDEBEXMessageBox.Show(ex.Message, caption);
        }


        /// <summary>
        /// Empties the list but keeps m_lastRequest. A following Load with an equal request
        /// therefore returns early and does not refill the list.
        /// </summary>
        private EventArgs OnReset(string key, object sender, EventArgs e)
        {
            m_lvwList.ResetAll();
            m_lvwList.Nodes.Clear();
            return null;
        }

        private EventArgs OnUpdateDateEdit(string key, object sender, EventArgs e)
        {
            // Events from any other module under the same key are ignored.
            if (sender != m_modDateBrowser)
                return null;

            DateChangedEventArgs args = (DateChangedEventArgs)e;

            this.m_mnuDateBrowser.Caption = args.Value.ToString();
            // The chosen range is saved to the shared configuration before querying, so DateFrom
            // and DateTo read the new range.
            ItemList.Phone.DateValue = args.Value;
            ItemList.instanceOf().SaveConfig();
            RefreshData();
            return null;
        }

        private EventArgs OnClose(string key, object sender, EventArgs e)
        {
            this.m_ppuDateBrowser.HidePopup();
            return null;
        }

        /// <summary>
        /// Handles a newly registered call. It asks the server for the call's relations and
        /// refreshes once if any relation's left side has the same id and entity type as the
        /// current first entity.
        /// </summary>
        private EventArgs OnNewCallItem(string key, object sender, EventArgs e)
        {
            if (null == m_lastRequest || m_lastRequest.Entities.Length == 0)
                return null;
            NewPhoneEventArgs newArgs = (NewPhoneEventArgs)e;

            // check if phone item linked to current item
            try
            {
                // This is a server round trip for every registered call while a request is active.
                // Errors are logged and shown, not rethrown.
                IList<ItemRelation> myItemRelations = m_server.ItemRelationDB.ListAll(ItemType.Phone, newArgs.Phone.Id);
                foreach (ItemRelation phoneRelation in myItemRelations)
                {
                    if (m_lastRequest.Entities[0].Id == phoneRelation.LeftId &&
                        m_lastRequest.Entities[0].EntityType == phoneRelation.LeftType)
                    {
                        RefreshData();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.16");
                PELDEBEXMessageBox.Show(ex.Message, caption);
            }
            return null;
        }

        /// <summary>
        /// Same matching as OnNewCallItem, but it uses the relations carried in the sync record, so
        /// no server call is made.
        /// </summary>
        private EventArgs OnItemSync(string key, object sender, EventArgs e)
        {
            if (null == m_lastRequest || m_lastRequest.Entities.Length == 0)
                return null;

            SyncEventArgs args = (SyncEventArgs)e;

            // Only phone items are considered. Sync records for other item types return at once.
            if (args.ItemSyncRecord.ItemType != ItemType.Phone)
                return null;

            try
            {
                foreach (ItemRelation itemRelation in args.ItemSyncRecord.ItemRelations)
                {
                    if (m_lastRequest.Entities[0].Id == itemRelation.LeftId &&
                        m_lastRequest.Entities[0].EntityType == itemRelation.LeftType)
                    {
                        RefreshData();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.24");
                PELDEBEXMessageBox.Show(ex.Message, caption);
            }
            return null;
        }

        /// <summary>
        /// Applies field updates to items already in the list, and reloads once if an unlisted item
        /// now relates to the current entity.
        /// </summary>
        private EventArgs OnItemUpdated(string key, object sender, EventArgs e)
        {
            // Compares exact types, so a subclass of this event args type is ignored as well.
            if (e.GetType() != typeof(ItemUpdatedEventArgs<NewPhoneEventArgs>))
                return null;

            ItemUpdatedEventArgs<NewPhoneEventArgs> args = e as ItemUpdatedEventArgs<NewPhoneEventArgs>;
            // Collects the need to reload over the whole batch, so RefreshData runs at most once
            // however many items match.
            bool ifReload = false;
            for (int i = 0; i < args.Args.Count; i++)
            {
                NewPhoneEventArgs arg = args.Args[i];
                NewPhoneEventArgs myArgs = m_lvwList.FindArgs(arg.UID);
                // The item is not shown yet. The same relation check as in OnNewCallItem decides
                // whether a reload could bring it in; without an active request it is skipped.
                if (null == myArgs)
                {
                    if (null == m_lastRequest || m_lastRequest.Entities.Length == 0)
                        continue;

                    // This server call is outside any try block, so its exceptions leave this
                    // handler.
                    IList<ItemRelation> myItemRelations = m_server.ItemRelationDB.ListAll(ItemType.Phone, arg.Phone.Id);
                    foreach (ItemRelation phoneRelation in myItemRelations)
                    {
                        if (m_lastRequest.Entities[0].Id == phoneRelation.LeftId &&
                            m_lastRequest.Entities[0].EntityType == phoneRelation.LeftType)
                        {
                            ifReload = true;
                            break;
                        }
                    }
                }
                else
                {
                    // For listed items only the field named by the update type is copied, and the
                    // row is then redrawn in place without a new query.
                    switch (args.Type)
                    {
                        case ItemUpdatedType.CommentId:
                            myArgs.CommentId = arg.CommentId;
                            m_lvwList.UpdateArgs(myArgs, false, true);
                            break;
                        case ItemUpdatedType.BinaryFilePath:
                            // Receiving a file path marks the item as read. Both branches then
                            // redraw the row the same way.
                            myArgs.BinaryFilePath = arg.BinaryFilePath;
                            if (!myArgs.IsRead)
                            {
                                myArgs.IsRead = true;
                                m_lvwList.UpdateArgs(myArgs, false, false);
                            }
                            else
                                m_lvwList.UpdateArgs(myArgs, false, false);
                            break;
                        case ItemUpdatedType.IsKnown:
                            myArgs.IsKnown = arg.IsKnown;
                            m_lvwList.UpdateArgs(myArgs, true, false);
                            break;
                        case ItemUpdatedType.IsRead:
                            myArgs.IsRead = arg.IsRead;
                            m_lvwList.UpdateArgs(myArgs, false, false);
                            break;
                        case ItemUpdatedType.Phone:
                            myArgs.Phone = arg.Phone;
                            m_lvwList.UpdateArgs(myArgs, false, false);
                            break;
                    }

                }
            }
            if (ifReload)
                RefreshData();
            return null;
        }

        #endregion

        #region Auxiliary methods
        /// <summary>
        /// Arranges the visible columns for the current mode and entity type. VisibleIndex -1 hides
        /// a column.
        /// </summary>
        private void SetCurrentView()
        {
            // This block places Call, StartTime, Duration and Status, and hides Status in
            // voicemail mode. The From and To settings made here are overwritten by the project
            // check that follows.
            if (RecordingType == RecordingType.Phone)
            {
                if (ViewDirection == ItemListView.Incoming)
                {
                    m_lvwList.Columns["To"].VisibleIndex = -1;
                    m_lvwList.Columns["Call"].VisibleIndex = 0;
                    m_lvwList.Columns["From"].VisibleIndex = 1;
                    m_lvwList.Columns["StartTime"].VisibleIndex = 3;
                    m_lvwList.Columns["Duration"].VisibleIndex = 4;
                    m_lvwList.Columns["Status"].VisibleIndex = 5;
                }
                else if (ViewDirection == ItemListView.Outgoing)
                {
                    m_lvwList.Columns["From"].VisibleIndex = -1;
                    m_lvwList.Columns["Call"].VisibleIndex = 0;
                    m_lvwList.Columns["To"].VisibleIndex = 1;
                    m_lvwList.Columns["StartTime"].VisibleIndex = 3;
                    m_lvwList.Columns["Duration"].VisibleIndex = 4;
                    m_lvwList.Columns["Status"].VisibleIndex = 5;
                }
                else if (ViewDirection == ItemListView.All)
                {
                    m_lvwList.Columns["Call"].VisibleIndex = 0;
                    m_lvwList.Columns["From"].VisibleIndex = 1;
                    m_lvwList.Columns["To"].VisibleIndex = 2;
                    m_lvwList.Columns["StartTime"].VisibleIndex = 3;
                    m_lvwList.Columns["Duration"].VisibleIndex = 4;
                    m_lvwList.Columns["Status"].VisibleIndex = 5;
                }
            }
            else
            {
                m_lvwList.Columns["To"].VisibleIndex = -1;
                m_lvwList.Columns["Status"].VisibleIndex = -1;
                m_lvwList.Columns["Call"].VisibleIndex = 0;
                m_lvwList.Columns["From"].VisibleIndex = 1;
                m_lvwList.Columns["StartTime"].VisibleIndex = 3;
                m_lvwList.Columns["Duration"].VisibleIndex = 4;
            }
            // Projects show both From and To in slots 1 and 2. Every other entity shows the single
            // Number column in slot 1 and hides From and To.
            if (null != m_lastRequest && m_lastRequest.Type == EntityType.Project)
            {
                m_lvwList.Columns["From"].VisibleIndex = 1;
                m_lvwList.Columns["To"].VisibleIndex = 2;
                m_lvwList.Columns["Number"].VisibleIndex = -1;
            }
            else
            {
                m_lvwList.Columns["Number"].VisibleIndex = 1;
                m_lvwList.Columns["From"].VisibleIndex = -1;
                m_lvwList.Columns["To"].VisibleIndex = -1;
            }

            // The direction selector is hidden for projects and shown otherwise, including when
            // there is no request yet.
            if (null != m_lastRequest)
            {
                if (m_lastRequest.Type == EntityType.Project)
                    m_mnuViewSelector.Visibility = BarItemVisibility.Never;
                else
                    m_mnuViewSelector.Visibility = BarItemVisibility.Always;
            }
            else
                m_mnuViewSelector.Visibility = BarItemVisibility.Always;
        }

        /// <summary>
        /// Called when the toggle button's Down state changes. The caption and icon are updated to
        /// match, and that icon later tells SetMenuCaption and SetMenuHint which mode is active.
        /// </summary>
        private void SwitchPhoneVoicemail()
        {
            if (m_mnuPhoneVoicemail.Down)
            {
                m_mnuPhoneVoicemail.Caption = LanguageService.GetString("Common.Menu.Voicemail");
                m_mnuPhoneVoicemail.ImageIndex = m_indexVoicemail;
            }
            else
            {
                m_mnuPhoneVoicemail.Caption = LanguageService.GetString("Common.Menu.Call");
                m_mnuViewSelector.Enabled = true;
                m_mnuPhoneVoicemail.ImageIndex = m_indexPhoneCall;
            }

            // Without an active request RefreshData returns, so switching modes before any Load
            // only changes the button.
            RefreshData();
        }

        /// <summary>
        /// True only when the request's parent is a project that shares its items, looked up in the
        /// client cache by the project id.
        /// </summary>
        bool ShareItem
        {
            get
            {
                if (null != m_lastRequest && m_lastRequest.ParentEntity.EntityType == EntityType.Project)
                {
                    Guid projectId = m_lastRequest.ParentEntity.Id;
                    ProjectItem myItem = PELDEBEX.Client.Access.Cache.Shared.ProjectDB.ProjectFromProjectId(projectId);
                    return myItem.ShareItems;
                }
                return false;
            }
        }

        /// <summary>
        /// Starts an asynchronous query for the current entity, direction and date range. Results
        /// arrive through the worker, and OnLoad's completion handler updates the buttons.
        /// </summary>
        private void RefreshData()
        {
            if (null == m_lastRequest || m_lastRequest.Entities.Length == 0)
                return;

            // The old rows are cleared and the columns are laid out before the query starts, so
            // stale rows never show under a new layout.
            m_lvwList.ResetAll();
            SetCurrentView();
            // Voicemail mode always queries with Incoming. Call mode uses Direction, which gives
            // Outgoing for the All view.
            ItemDirection type = this.RecordingType == RecordingType.Recording ? ItemDirection.Incoming : this.Direction;

            EntityBase myParentEntity = null;
            // The parent is passed to the query only for a sharing relation whose project does not
            // share items. Because of &&, ShareItem and its cache lookup run only when the
            // relation is Sharing.
            if (m_lastRequest.ParentRelation == EntityRelationType.Sharing && !ShareItem)
                myParentEntity = m_lastRequest.ParentEntity.Entity;
            
            // A system entity under a sharing relation is replaced by a new entity of the same
            // type built from its SystemId, which is then used as the search target.
            EntityBase entity;
            // if is default contact customer, contact default for seaching
            if (m_lastRequest.ParentRelation == EntityRelationType.Sharing && m_lastRequest.Entities[0].IfSystem)
                entity = new EntityBase(m_lastRequest.Entities[0].Entity.EntityType, m_lastRequest.Entities[0].SystemId);
            else
                entity = m_lastRequest.Entities[0].Entity;
            // DateFrom and DateTo clamp the stored range to the limits accepted by SQL.
            QueryParam param = new QueryParam(entity, myParentEntity, type, this.DateFrom, this.DateTo);
            m_queryWorker.BeginRun(param, false, false, null);
        }

        /// <summary>
        /// Opens the selected items through a worker bound to the list. Failures are logged and
        /// reported in a dialog.
        /// </summary>
        private void Open()
        {
            IList<NewPhoneEventArgs> args = m_lvwList.SelectionArgs;
            OpenWorker worker = new OpenWorker(m_lvwList);
            try
            {
                worker.Run(args, true, true, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to open items!", ex);
                string caption = LanguageService.GetString("Common.Message.OpenFailed.Caption");
                PELDEBEXMessageBox.Show(this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The cut worker receives the current entity as the source. Like Copy, it needs
        /// m_lastRequest to hold at least one entity.
        /// </summary>
        private void Cut()
        {
            IList<NewPhoneEventArgs> args = m_lvwList.SelectionArgs;
            CutWorker worker = new CutWorker(m_lvwList, m_lastRequest.Entities[0].Entity);
            try
            {
                worker.Run(args, true, true, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to cut items!", ex);
                string caption = LanguageService.GetString("Common.Message.CutFailed.Caption");
                PELDEBEXMessageBox.Show(this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Copy()
        {
            IList<NewPhoneEventArgs> args = m_lvwList.SelectionArgs;
            CopyWorker worker = new CopyWorker(m_lvwList, m_lastRequest.Entities[0].Entity);
            try
            {
                worker.Run(args, true, true, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to copy items!", ex);
                string caption = LanguageService.GetString("Common.Message.CopyFailed.Caption");
                PELDEBEXMessageBox.Show(this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks for confirmation only when the selection reaches the configured threshold. For
        /// example, with a threshold of 2, one item is deleted silently and three items show the
        /// plural message with the count 3.
        /// </summary>
        private void Remove()
        {
            IList<NewPhoneEventArgs> args = m_lvwList.SelectionArgs;
            if (args.Count >= ClientPrompt.Prompt.ListItemsConfirmDelete)
            {
                // A threshold of 1 or less can reach this point with one item, which shows the
                // singular message instead.
                if (args.Count > 1)
                {
                    if (PELDEBEXMessageBox.Show(this,
                        String.Format(LanguageService.GetString("Message.Phone.07"), args.Count),
                        LanguageService.GetString("Message.Phone.08"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }
                else
                {
                    if (PELDEBEXMessageBox.Show(this,
                        LanguageService.GetString("Message.Phone.09"),
                        LanguageService.GetString("Message.Phone.10"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }
            }

            try
            {
                // The delete worker gets the whole request, not only its first entity.
                DeleteWorker worker = new DeleteWorker(m_lvwList, m_lastRequest);
                worker.Run(args, true, true, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to remove items!", ex);
                string caption = LanguageService.GetString("Common.Message.RemoveFailed.Caption");
                PELDEBEXMessageBox.Show(this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Registers what this list accepts. NewPhoneEventArgs and PhoneDragItem drops associate
        /// calls through DropCall. A PhoneDragItem move, as used by Paste after Cut, goes to
        /// MoveCall.
        /// </summary>
        private void InitDrop()
        {
            Facade.addSupportedDrop(this, typeof(NewPhoneEventArgs), 10,
                "call", "calls",
                DropCallEffect, DropCall);
            Facade.addSupportedDrop(this, typeof(PhoneDragItem), 10,
                "call", "calls",
                DropCallEffect, DropCall);
            Facade.addSupportedDrop(this, typeof(PhoneDragItem), DropType.Move, 10,
                "call", "calls",
                DropCallEffect, MoveCall);
        }

        /// <summary>
        /// Always offers Copy, whatever the payload or parameter.
        /// </summary>
        static DragDropEffects DropCallEffect(object obj, IBaseParam param)
        {
            return DragDropEffects.Copy;
        }

        /// <summary>
        /// Moves dragged calls to a target entity. A null param means a paste or drop onto this
        /// list, so the current request is the target; OnMove supplies an explicit target through
        /// CopyItemParam.
        /// </summary>
        void MoveCall(object obj, IBaseParam param)
        {
            PhoneDragItem args = (PhoneDragItem)obj;
            IEntityItem destEntity, parentEntity;
            if (null == param)
            {
                destEntity = m_lastRequest.Entities[0];
                parentEntity = m_lastRequest.ParentEntity;
            }
            else
            {
                // The as casts yield null for any param type other than CopyItemParam, and the
                // member access then throws.
                destEntity = (param as CopyItemParam).DestEntity;
                parentEntity = (param as CopyItemParam).ParentEntity;
            }
            MoveWorker worker = new MoveWorker(m_lvwList);
            worker.Run(new MoveEventArgs<PhoneDragItem, NewPhoneEventArgs>("Phone.ListPanel.Modules.ctrlPhoneLineList", args, args.Phones, destEntity, parentEntity),
                true, true, Global.Global.FrmMain);
        }

        /// <summary>
        /// Associates the dropped calls with the current first entity and its parent through the
        /// phone action module. Without an active request the drop is ignored.
        /// </summary>
        void DropCall(object obj, IBaseParam param)
        {
            // The payload is cast to an array of call items before the request check, so a payload
            // of any other type throws here.
            NewPhoneEventArgs[] args = (NewPhoneEventArgs[])obj;
            if (null == m_lastRequest || m_lastRequest.Entities.Length == 0)
                return;

            Actions.PerformAction("Phone.Action.Modules.PhoneAction", "Phone.Action.SupportedKeys.Associate",
                this,
                new AssociateEventArgs("Phone.ListPanel.Modules.ctrlPhoneLineList",
                    args, m_lastRequest.Entities[0].EntityType, m_lastRequest.Entities[0],
                    m_lastRequest.ParentEntity.EntityType, m_lastRequest.ParentEntity));
        }

        /// <summary>
        /// Copy and Paste clipboard states run the default drop, which leads to DropCall. Cut runs
        /// the Move drop, which leads to MoveCall. Any other state does nothing.
        /// </summary>
        private void Paste()
        {
            switch (Facade.getCopyType(this))
            {
                case CopyType.Copy:
                case CopyType.Paste:
                    Facade.doDropAction(this);
                    break;
                case CopyType.Cut:
                    Facade.doDropAction(this, DropType.Move);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region ToolBar

        /// <summary>
        /// Dispatches every menu command by comparing e.Item. The wait cursor is restored in
        /// finally even when a command throws.
        /// </summary>
        private void menu_ItemClick(object sender, ItemClickEventArgs e)
        {
            Cursor tempCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (e.Item == m_mnuPhoneVoicemail)
                    SwitchPhoneVoicemail();
                else if (e.Item == m_mnuOpen)
                    Open();
                else if (e.Item == m_mnuRemove)
                    Remove();
                else if (e.Item == m_mnuCopy)
                    Copy();
                else if (e.Item == m_mnuCut)
                    Cut();
                else if (e.Item == m_mnuPaste)
                    Paste();
                else if (e.Item == m_mnuComment)
                    ShowComment();
            }
            finally
            {
                Cursor.Current = tempCursor;
            }
        }

        /// <summary>
        /// Shows the comment for the selection. SetButtons enables the item only for exactly one
        /// selected row.
        /// </summary>
        private void ShowComment()
        {
            IList<NewPhoneEventArgs> args = m_lvwList.SelectionArgs;
            CommentWorker worker = new CommentWorker(m_lvwList);
            try
            {
                worker.Run(args, true, true, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to show comment!", ex);
                string caption = LanguageService.GetString("Common.Message.ShowCommentFailed.Caption");
                PELDEBEXMessageBox.Show(this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Refreshes the Paste item each time the context menu opens. It is enabled only when the
        /// drop registry offers paste text, and that text becomes its caption, with the localized
        /// default otherwise.
        /// </summary>
        private void m_ppuMain_BeforePopup(object sender, EventArgs e)
        {
            String pasteText = Facade.getPasteText(this);
            m_mnuPaste.Enabled = (null != pasteText);
            m_mnuPaste.Caption = pasteText ?? LanguageService.GetString("Common.Button.Paste");
        }
        #endregion

        #region controls event handlers

        /// <summary>
        /// DragEnter and DragOver both ask the drop registry for the effect, so the cursor reflects
        /// the handlers registered in InitDrop.
        /// </summary>
        private void m_lvwList_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = Facade.getDropEffect(this, e);
        }

        private void m_lvwList_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = Facade.getDropEffect(this, e);
        }

        private void m_lvwList_DragDrop(object sender, DragEventArgs e)
        {
            Facade.doDropAction(this, e);
        }

        /// <summary>
        /// Nothing happens on leave; no drag state is kept between events.
        /// </summary>
        private void m_lvwList_DragLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Updates command availability from the selection, the license and the permissions.
        /// BeginUpdate and EndUpdate batch the toolbar changes into one repaint.
        /// </summary>
        private void SetButtons()
        {
            m_barManager.BeginUpdate();
            try
            {
                // Comment needs exactly one selected row, while Open, Delete, Copy and Cut need at
                // least one.
                m_mnuComment.Enabled = (m_lvwList.Selection.Count == 1);
                // The chained assignment gives Open, Remove and Copy the same value, and Cut then
                // copies Copy's value.
                m_mnuOpen.Enabled = m_mnuRemove.Enabled = m_mnuCopy.Enabled = !(m_lvwList.Selection.Count == 0);
                m_mnuCut.Enabled = m_mnuCopy.Enabled;

                // Voicemail mode hides the direction selector. No line here shows it again;
                // SetCurrentView does that on the next refresh.
                if (this.RecordingType == RecordingType.Recording)
                    m_mnuViewSelector.Visibility = BarItemVisibility.Never;

                // enable according to license
                if (!Global.Global.IsEnabled(ClientFeatureType.PhoneCommenting))
                    m_mnuComment.Visibility = BarItemVisibility.Never;

                // enable according to permission
                if (Administration.IsAllowed(Permission.AllowDeleteItems))
                    m_mnuRemove.Visibility = BarItemVisibility.Always;
                else
                    m_mnuRemove.Visibility = BarItemVisibility.Never;
            }
            finally
            {
                // EndUpdate runs in finally so the bar manager leaves update mode even on
                // exceptions.
                m_barManager.EndUpdate();
            }
        }

        /// <summary>
        /// Detects a change of calendar day once per second so the list and date caption follow the
        /// new day.
        /// </summary>
        private void m_timerDate_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the tick runs and restarted in finally, so a tick cannot
            // start while another is still running.
            m_timerDate.Enabled = false;
            DateTime now = DateTime.Now;

            try
            {
                // Only the day number is compared, so a change from the 5th of one month to the
                // 5th of the next goes unnoticed.
                if (now.Day != m_curTime.Day)
                {
                    // need reload default date for detecting time change
                    if (ClientEvent.InstanceOf().IfConnected == ConnectionStatus.Login)
                    {
                        // m_curTime advances only while logged in. When logged out the check
                        // repeats each second until the connection returns.
                        m_curTime = now;
                        RefreshData();
                        this.m_mnuDateBrowser.Caption = ItemList.Phone.DateValue.ToString();
                    }
                }
            }
            finally
            {
                m_timerDate.Enabled = true;
            }
        }
        #endregion

        #region Dev express grid view events

        /// <summary>
        /// Switches between the Incoming, Outgoing and All views through the selector items.
        /// </summary>
        private void OnViewClick(object sender, ItemClickEventArgs e)
        {
            ItemListView oldDirection = this.ViewDirection;
            if (e.Item == m_mnuOutgoing)
                this.ViewDirection = ItemListView.Outgoing;
            else if (e.Item == m_mnuIncoming)
                this.ViewDirection = ItemListView.Incoming;
            else if (e.Item == m_mnuAll)
                this.ViewDirection = ItemListView.All;

            // Choosing the view that is already active does nothing, so no config write or query
            // happens.
            if (ViewDirection == oldDirection)
                return;

            // Before any request the choice is only shown; OnLoad then sets the stored view.
            if (null == m_lastRequest)
                return;

            // The choice is stored per entity type like in OnLoad.
            if (m_lastRequest.Type == EntityType.Company)
                ItemList.Phone.CompanyView = this.ViewDirection;
            else
                ItemList.Phone.ContactView = this.ViewDirection;

            // The choice is saved before querying, so the next Load for the same entity type
            // restores it.
            ItemList.instanceOf().SaveConfig();
            RefreshData();
            this.m_lvwList.Focus();
        }

        /// <summary>
        /// Fires on the tree list's asynchronous selection change, keeping the commands in step
        /// with the selection.
        /// </summary>
        private void m_lvwList_SelectionChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// The key path follows the same Enabled state as the menu, so Enter with an empty
        /// selection does nothing.
        /// </summary>
        private void m_lvwList_KeyOpen(object sender, IList<NewPhoneEventArgs> objects, KeyEventArgs e)
        {
            Cursor tempCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (m_mnuOpen.Enabled)
                    Open();
            }
            finally
            {
                Cursor.Current = tempCursor;
            }
        }

        /// <summary>
        /// The permission is checked here because SetButtons only hides the Delete item and can
        /// still leave it enabled.
        /// </summary>
        private void m_lvwList_KeyDelete(object sender, IList<NewPhoneEventArgs> objects, KeyEventArgs e)
        {
            if (!Administration.IsAllowed(Permission.AllowDeleteItems))
                return;

            Cursor tempCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (m_mnuRemove.Enabled)
                    Remove();
            }
            finally
            {
                Cursor.Current = tempCursor;
            }
        }

        /// <summary>
        /// Paints the Call column header as an icon.
        /// </summary>
        private void m_lvwList_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            if (e.Column == null) return;
            if (e.Column.FieldName != "Call")
                return;
            // Once the column is sorted, default painting takes over so the sort glyph stays
            // visible.
            if (e.Column.SortOrder != SortOrder.None) return;
            // The standard header background is drawn first, then the icon at the caption's
            // top-left at its own size. Handled stops the default painting from drawing over it.
            e.Painter.DrawObject(e.ObjectArgs);
            Graphics g = e.Graphics;
            Image image = ControlIconList.ImageList.Images[m_indexCallHeader];
            Rectangle r = e.CaptionRect;
            g.DrawImageUnscaled(image, r.Location);
            e.Handled = true;
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// Lower bound of the stored date range, raised to the SQL minimum when it is earlier. For
        /// example, DateTime.MinValue becomes Constants.SqlMinimumDateTime.
        /// </summary>
        DateTime DateFrom
        {
            get
            {
                DateTime dateFrom = ItemList.Phone.DateValue.From;
                if (dateFrom < Constants.SqlMinimumDateTime) dateFrom = Constants.SqlMinimumDateTime;
                return dateFrom;
            }
        }

        /// <summary>
        /// Upper bound, lowered to the SQL maximum in the same way.
        /// </summary>
        DateTime DateTo
        {
            get
            {
                DateTime dateTo = ItemList.Phone.DateValue.To;
                if (dateTo > Constants.SqlMaximumDateTime) dateTo = Constants.SqlMaximumDateTime;
                return dateTo;
            }
        }
        #endregion
        
        #region Support Language Changing
        /// <summary>
        /// The language event can come from any thread. The update is queued onto the UI thread
        /// when needed, because WinForms controls must be changed on their own thread.
        /// </summary>
        private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new ChangeUILanguageDlg(this.ChangeUILanguage));
            else
                this.ChangeUILanguage();
        }

        /// <summary>
        /// Reapplies every localized text. Captions that depend on state are chosen from the
        /// current icons.
        /// </summary>
        private void ChangeUILanguage()
        {
            SetMenuCaption();
            SetMenuHint();
            SetColName();
        }

        /// <summary>
        /// The selector and toggle captions are chosen by comparing their icons with the cached
        /// indexes. Any selector icon other than Outgoing or Incoming gets the All caption.
        /// </summary>
        void SetMenuCaption()
        {
            if (m_mnuViewSelector.ImageIndex == m_indexOutgoing)
                m_mnuViewSelector.Caption = LanguageService.GetString("Common.Menu.Outgoing");
            else if (m_mnuViewSelector.ImageIndex == m_indexIncoming)
                m_mnuViewSelector.Caption = LanguageService.GetString("Common.Menu.Incoming");
            else
                m_mnuViewSelector.Caption = LanguageService.GetString("Common.Menu.All");

            if (m_mnuPhoneVoicemail.ImageIndex == m_indexVoicemail)
                m_mnuPhoneVoicemail.Caption = LanguageService.GetString("Common.Menu.Voicemail");
            else
                m_mnuPhoneVoicemail.Caption = LanguageService.GetString("Common.Menu.Call");

            // This replaces the date range shown on the date button with its localized label until
            // the next date change or day rollover.
            m_mnuDateBrowser.Caption = LanguageService.GetString("Common.Menu.DateBrowser");
            m_mnuRemove.Caption = LanguageService.GetString("Common.Menu.Delete");
            m_mnuCopy.Caption = LanguageService.GetString("Common.Menu.Copy");
            m_mnuCut.Caption = LanguageService.GetString("Common.Menu.Cut");
            m_mnuOpen.Caption = LanguageService.GetString("Common.Menu.View");
            m_mnuComment.Caption = LanguageService.GetString("Common.Menu.Comment");

            m_mnuIncoming.Caption = LanguageService.GetString("Common.Menu.Incoming");
            m_mnuOutgoing.Caption = LanguageService.GetString("Common.Menu.Outgoing");
            m_mnuAll.Caption = LanguageService.GetString("Common.Menu.All");
        }

        void SetMenuHint()
        {
            // The toggle's hint names the other mode. In voicemail mode it shows the call hint,
            // and in call mode the voicemail hint.
            if (m_mnuPhoneVoicemail.ImageIndex == m_indexVoicemail)
                m_mnuPhoneVoicemail.Hint = LanguageService.GetString("Common.Menu.Call.Hint");
            else
                m_mnuPhoneVoicemail.Hint = LanguageService.GetString("Common.Menu.Voicemail.Hint");

            m_mnuViewSelector.Hint = LanguageService.GetString("Common.Menu.IncomingOutgoing.Hint");
            m_mnuDateBrowser.Hint = LanguageService.GetString("Common.Menu.DateBrowser.Hint");
            m_mnuOpen.Hint = LanguageService.GetString("Common.Menu.View.Hint");
            m_mnuRemove.Hint = LanguageService.GetString("Common.Menu.Delete.Hint");
            m_mnuComment.Hint = LanguageService.GetString("Common.Menu.Comment.Hint");
        }

        /// <summary>
        /// Localizes the bound column captions. The Call column keeps the blank caption from
        /// CustomizeColumns.
        /// </summary>
        private void SetColName()
        {
            m_lvwList.Columns["Number"].Caption = LanguageService.GetString("Common.Number");
            m_lvwList.Columns["StartTime"].Caption = LanguageService.GetString("Common.Entity.StartTime");
            m_lvwList.Columns["EndTime"].Caption = LanguageService.GetString("Common.Entity.EndTime");
            m_lvwList.Columns["Status"].Caption = LanguageService.GetString("Common.Column.Status");
            m_lvwList.Columns["Duration"].Caption = LanguageService.GetString("Common.Entity.Duration");
        }
        #endregion

        #region Synchronization
        /// <summary>
        /// Handles the Move action from other modules by turning its target entity and parent into
        /// a CopyItemParam. MoveCall then uses them instead of the current request.
        /// </summary>
        private EventArgs OnMove(string key, object sender, EventArgs e)
        {
            // The as casts give null for other event types, and the member access then throws.
            PhoneDragItem args = (e as MoveEventArgs).Data as PhoneDragItem;
            CopyItemParam param = new CopyItemParam((e as MoveEventArgs).Entity, (e as MoveEventArgs).Parent);
            MoveCall(args, param);
            return null;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the designer layout: bar docks, one toolbar with the toggle, view selector, date
        /// drop-down, View, Delete and Comment, and a context menu with View, Delete, Cut, Copy,
        /// Paste and Comment. It also sets up the date popup container and the tree list's colors
        /// and options (read-only, multi-select, no root lines), then adds everything to the
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.m_mnuCopy = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuCut = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuPaste = new DevExpress.XtraBars.BarButtonItem();
            this.m_timerDate = new System.Windows.Forms.Timer(this.components);
            this.m_barMain = new DevExpress.XtraBars.Bar();
            this.m_ppuMain = new DevExpress.XtraBars.PopupMenu(this.components);
            this.m_mnuOpen = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuRemove = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuComment = new DevExpress.XtraBars.BarButtonItem();
            this.m_barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.m_mnuPhoneVoicemail = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuAll = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuDateBrowser = new DevExpress.XtraBars.BarButtonItem();
            this.m_ppuDateBrowser = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.m_mnuIncoming = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuOutgoing = new DevExpress.XtraBars.BarButtonItem();
            this.m_toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.m_lvwList = new ctrlBaseTreeList<NewPhoneEventArgs>();
            this.m_mnuViewSelector = new DevExpress.XtraBars.BarSubItem();
            ((System.ComponentModel.ISupportInitialize)(this.m_ppuMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ppuDateBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_lvwList)).BeginInit();
            this.SuspendLayout();

            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 227);

            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(757, 29);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 227);

            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 256);
            this.barDockControlBottom.Size = new System.Drawing.Size(757, 0);

            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(757, 29);

            this.m_mnuCopy.Caption = "&Copy";
            this.m_mnuCopy.CategoryGuid = new System.Guid("8c671513-3ec6-4dc7-8e3e-e615ae8901c0");
            this.m_mnuCopy.Id = 7;
            this.m_mnuCopy.Name = "m_mnuCopy";

            this.m_mnuCut.Caption = "Cut";
            this.m_mnuCut.CategoryGuid = new System.Guid("8c671513-3ec6-4dc7-8e3e-e615ae8901c0");
            this.m_mnuCut.Id = 10;
            this.m_mnuCut.Name = "m_mnuCut";

            this.m_mnuPaste.Caption = "&Paste";
            this.m_mnuPaste.CategoryGuid = new System.Guid("8c671513-3ec6-4dc7-8e3e-e615ae8901c0");
            this.m_mnuPaste.Id = 6;
            this.m_mnuPaste.Name = "m_mnuPaste";

            this.m_timerDate.Enabled = true;
            this.m_timerDate.Interval = 1000;

            this.m_barMain.BarName = "Main";
            this.m_barMain.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.m_barMain.DockCol = 0;
            this.m_barMain.DockRow = 0;
            this.m_barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.m_barMain.OptionsBar.AllowQuickCustomization = false;
            this.m_barMain.OptionsBar.UseWholeRow = true;
            this.m_barMain.Text = "Main";

            this.m_ppuMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuOpen),
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuRemove),
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuCut, true),
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuCopy),
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuPaste),
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuComment, true)});
            this.m_ppuMain.Manager = this.m_barManager;
            this.m_ppuMain.Name = "m_ppuMain";

            this.m_mnuOpen.Caption = "&View";
            this.m_mnuOpen.CategoryGuid = new System.Guid("13d93b74-5d9d-46cb-89b8-5265c3580ddd");
            this.m_mnuOpen.Hint = "View";
            this.m_mnuOpen.Id = 0;
            this.m_mnuOpen.Name = "m_mnuOpen";
            this.m_mnuOpen.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

            this.m_mnuRemove.Caption = "&Delete";
            this.m_mnuRemove.CategoryGuid = new System.Guid("13d93b74-5d9d-46cb-89b8-5265c3580ddd");
            this.m_mnuRemove.Hint = "Delete";
            this.m_mnuRemove.Id = 1;
            this.m_mnuRemove.Name = "m_mnuRemove";
            this.m_mnuRemove.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

            this.m_mnuComment.Caption = "Co&mment";
            this.m_mnuComment.Id = 9;
            this.m_mnuComment.Name = "m_mnuComment";

            this.m_barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
                this.bar1});
            this.m_barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
                new DevExpress.XtraBars.BarManagerCategory("Main", new System.Guid("13d93b74-5d9d-46cb-89b8-5265c3580ddd")),
                new DevExpress.XtraBars.BarManagerCategory("Edit", new System.Guid("8c671513-3ec6-4dc7-8e3e-e615ae8901c0"))});
            this.m_barManager.DockControls.Add(this.barDockControlTop);
            this.m_barManager.DockControls.Add(this.barDockControlBottom);
            this.m_barManager.DockControls.Add(this.barDockControlLeft);
            this.m_barManager.DockControls.Add(this.barDockControlRight);
            this.m_barManager.Form = this;
            this.m_barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.m_mnuPhoneVoicemail,
                this.m_mnuOpen,
                this.m_mnuRemove,
                this.m_mnuDateBrowser,
                this.m_mnuCut,
                this.m_mnuCopy,
                this.m_mnuPaste,
                this.m_mnuComment,
                this.m_mnuIncoming,
                this.m_mnuOutgoing,
                this.m_mnuAll,
                this.m_mnuViewSelector});
            this.m_barManager.MaxItemId = 15;
            this.m_barManager.ToolTipController = this.m_toolTipController;

            this.bar1.BarName = "Main";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuPhoneVoicemail, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuViewSelector, true),
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuDateBrowser, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuOpen, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuRemove, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuComment, DevExpress.XtraBars.BarItemPaintStyle.Standard)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Main";

            this.m_mnuPhoneVoicemail.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.m_mnuPhoneVoicemail.Caption = "&Call";
            this.m_mnuPhoneVoicemail.CategoryGuid = new System.Guid("13d93b74-5d9d-46cb-89b8-5265c3580ddd");
            this.m_mnuPhoneVoicemail.Id = 8;
            this.m_mnuPhoneVoicemail.Name = "m_mnuPhoneVoicemail";

            this.m_mnuAll.Caption = "All";
            this.m_mnuAll.Id = 13;
            this.m_mnuAll.Name = "m_mnuAll";

            this.m_mnuDateBrowser.ActAsDropDown = true;
            this.m_mnuDateBrowser.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.m_mnuDateBrowser.Caption = "Date &Browser";
            this.m_mnuDateBrowser.CategoryGuid = new System.Guid("13d93b74-5d9d-46cb-89b8-5265c3580ddd");
            this.m_mnuDateBrowser.DropDownControl = this.m_ppuDateBrowser;
            this.m_mnuDateBrowser.Hint = "View items by calendar";
            this.m_mnuDateBrowser.Id = 5;
            this.m_mnuDateBrowser.Name = "m_mnuDateBrowser";
            this.m_mnuDateBrowser.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

            this.m_ppuDateBrowser.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_ppuDateBrowser.Location = new System.Drawing.Point(272, -24);
            this.m_ppuDateBrowser.Manager = this.m_barManager;
            this.m_ppuDateBrowser.Name = "m_ppuDateBrowser";
            this.m_ppuDateBrowser.Size = new System.Drawing.Size(180, 250);
            this.m_ppuDateBrowser.TabIndex = 16;
            this.m_ppuDateBrowser.Visible = false;

            this.m_mnuIncoming.Caption = "Incoming";
            this.m_mnuIncoming.Id = 11;
            this.m_mnuIncoming.Name = "m_mnuIncoming";

            this.m_mnuOutgoing.Caption = "Outgoing";
            this.m_mnuOutgoing.Id = 12;
            this.m_mnuOutgoing.Name = "m_mnuOutgoing";

            this.m_lvwList.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(236, 246, 255);
            this.m_lvwList.Appearance.Empty.Options.UseBackColor = true;
            this.m_lvwList.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(236, 246, 255);
            this.m_lvwList.Appearance.EvenRow.BorderColor = System.Drawing.Color.FromArgb(236, 246, 255);
            this.m_lvwList.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.EvenRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.EvenRow.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.EvenRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.m_lvwList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.FocusedCell.Options.UseBackColor = true;
            this.m_lvwList.Appearance.FocusedCell.Options.UseForeColor = true;
            this.m_lvwList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(38, 109, 189);
            this.m_lvwList.Appearance.FocusedRow.BorderColor = System.Drawing.Color.FromArgb(59, 139, 206);
            this.m_lvwList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.m_lvwList.Appearance.FocusedRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.FocusedRow.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.FocusedRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.FooterPanel.BackColor = System.Drawing.Color.FromArgb(104, 184, 251);
            this.m_lvwList.Appearance.FooterPanel.BorderColor = System.Drawing.Color.FromArgb(104, 184, 251);
            this.m_lvwList.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.FooterPanel.Options.UseBackColor = true;
            this.m_lvwList.Appearance.FooterPanel.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.FooterPanel.Options.UseForeColor = true;
            this.m_lvwList.Appearance.GroupButton.BackColor = System.Drawing.Color.FromArgb(104, 184, 251);
            this.m_lvwList.Appearance.GroupButton.BorderColor = System.Drawing.Color.FromArgb(104, 184, 251);
            this.m_lvwList.Appearance.GroupButton.Options.UseBackColor = true;
            this.m_lvwList.Appearance.GroupButton.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.GroupFooter.BackColor = System.Drawing.Color.FromArgb(170, 216, 254);
            this.m_lvwList.Appearance.GroupFooter.BorderColor = System.Drawing.Color.FromArgb(170, 216, 254);
            this.m_lvwList.Appearance.GroupFooter.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.GroupFooter.Options.UseBackColor = true;
            this.m_lvwList.Appearance.GroupFooter.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.GroupFooter.Options.UseForeColor = true;
            this.m_lvwList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(105, 170, 225);
            this.m_lvwList.Appearance.HideSelectionRow.BorderColor = System.Drawing.Color.FromArgb(83, 155, 215);
            this.m_lvwList.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(236, 246, 255);
            this.m_lvwList.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.HideSelectionRow.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(104, 184, 251);
            this.m_lvwList.Appearance.HorzLine.Options.UseBackColor = true;
            this.m_lvwList.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(247, 251, 255);
            this.m_lvwList.Appearance.OddRow.BorderColor = System.Drawing.Color.FromArgb(247, 251, 255);
            this.m_lvwList.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.OddRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.OddRow.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.OddRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.Preview.ForeColor = System.Drawing.Color.FromArgb(83, 155, 215);
            this.m_lvwList.Appearance.Preview.Options.UseForeColor = true;
            this.m_lvwList.Appearance.Row.BackColor = System.Drawing.Color.FromArgb(247, 251, 255);
            this.m_lvwList.Appearance.Row.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.Row.Options.UseBackColor = true;
            this.m_lvwList.Appearance.Row.Options.UseForeColor = true;
            this.m_lvwList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(83, 155, 215);
            this.m_lvwList.Appearance.SelectedRow.ForeColor = System.Drawing.Color.White;
            this.m_lvwList.Appearance.SelectedRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.SelectedRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.TreeLine.BackColor = System.Drawing.Color.FromArgb(59, 133, 195);
            this.m_lvwList.Appearance.TreeLine.Options.UseBackColor = true;
            this.m_lvwList.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(104, 184, 251);
            this.m_lvwList.Appearance.VertLine.Options.UseBackColor = true;
            this.m_lvwList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_lvwList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lvwList.Location = new System.Drawing.Point(0, 29);
            this.m_lvwList.Name = "m_lvwList";
            this.m_lvwList.OptionsBehavior.AutoMoveRowFocus = true;
            this.m_lvwList.OptionsBehavior.Editable = false;
            this.m_lvwList.OptionsBehavior.MoveOnEdit = false;
            this.m_lvwList.OptionsBehavior.ResizeNodes = false;
            this.m_lvwList.OptionsMenu.EnableColumnMenu = false;
            this.m_lvwList.OptionsMenu.EnableFooterMenu = false;
            this.m_lvwList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_lvwList.OptionsSelection.MultiSelect = true;
            this.m_lvwList.OptionsView.AutoCalcPreviewLineCount = true;
            this.m_lvwList.OptionsView.EnableAppearanceEvenRow = true;
            this.m_lvwList.OptionsView.EnableAppearanceOddRow = true;
            this.m_lvwList.OptionsView.ShowButtons = false;
            this.m_lvwList.OptionsView.ShowFocusedFrame = false;
            this.m_lvwList.OptionsView.ShowIndicator = false;
            this.m_lvwList.OptionsView.ShowPreview = true;
            this.m_lvwList.OptionsView.ShowRoot = false;
            this.m_lvwList.OptionsView.ShowVertLines = false;
            this.m_lvwList.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedCell;
            this.m_lvwList.Size = new System.Drawing.Size(757, 227);
            this.m_lvwList.TabIndex = 17;

            this.m_mnuViewSelector.Caption = "View";
            this.m_mnuViewSelector.Id = 14;
            this.m_mnuViewSelector.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuIncoming),
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuOutgoing),
                new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuAll)});
            this.m_mnuViewSelector.Name = "m_mnuViewSelector";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ppuDateBrowser);
            this.Controls.Add(this.m_lvwList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ctrlPhoneLineList";
            this.Size = new System.Drawing.Size(757, 256);
            ((System.ComponentModel.ISupportInitialize)(this.m_ppuMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ppuDateBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_lvwList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

}
