/*
 * Lets the user choose a span of days and reports it to other modules through keyed module events.
 * The Load action resets both pickers to today. Apply converts the chosen local days into a UTC
 * DateRange before raising its event, so listeners never see local times.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Base;
using PELDEBEX.Client.Framework.DateBrowser.EventArgs;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.DateBrowser
{
    /// <summary>
    /// Picks a range of days: Apply raises DateBrowser.EventKeys.DateChanged with the range from
    /// the start of the first day to the end of the last, Close raises DateBrowser.EventKeys.Close.
    /// </summary>
    [ModuleAttribute("DateBrowser.Modules.ctrlDateBrowser")]
    public class ctrlDateBrowser : BaseUserControl
    {
        private DateTimePicker m_dtpFrom;
        private DateTimePicker m_dtpTo;
        private Button m_btnApply;
        private Button m_btnClose;

        public ctrlDateBrowser()
        {
            InitializeComponent();
            // Registering here makes the Load action available as soon as the control exists;
            // PerformAction throws NotSupportedException for a key not yet added.
            RegisterHandlers();
        }

        public override void RegisterHandlers()
        {
            base.RegisterHandlers();
            AddSupportedAction("DateBrowser.SupportedKeys.Load", OnLoad);
        }

        private System.EventArgs OnLoad(string key, object sender, System.EventArgs e)
        {
            // Both pickers start on the same day, so an Apply with no changes gives a one-day
            // range.
            m_dtpFrom.Value = m_dtpTo.Value = DateTime.Today;
            return null;
        }

        private void m_btnApply_Click(object sender, EventArgs e)
        {
            // The end is the last tick of the To day, treated as local time. For example, To set
            // to 5 March gives 5 March 23:59:59.9999999 local, then converted to UTC, so every
            // start time on that day falls inside the range.
            DateRange range = new DateRange(m_dtpFrom.Value.Date.ToUniversalTime(),
                m_dtpTo.Value.Date.AddDays(1).AddTicks(-1).ToUniversalTime());
            RaiseSupportedEvent("DateBrowser.EventKeys.DateChanged", this, new DateChangedEventArgs(range));
        }

        private void m_btnClose_Click(object sender, EventArgs e)
        {
            RaiseSupportedEvent("DateBrowser.EventKeys.Close", this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            Label lblFrom = new Label { Text = LanguageService.GetString("Common.Date.From"), Location = new Point(8, 8), AutoSize = true };
            m_dtpFrom = new DateTimePicker { Name = "m_dtpFrom", Format = DateTimePickerFormat.Short, Location = new Point(8, 26), Width = 160 };
            Label lblTo = new Label { Text = LanguageService.GetString("Common.Date.To"), Location = new Point(8, 56), AutoSize = true };
            m_dtpTo = new DateTimePicker { Name = "m_dtpTo", Format = DateTimePickerFormat.Short, Location = new Point(8, 74), Width = 160 };
            m_btnApply = new Button { Name = "m_btnApply", Text = LanguageService.GetString("Common.Button.Apply"), Location = new Point(8, 110) };
            m_btnClose = new Button { Name = "m_btnClose", Text = LanguageService.GetString("Common.Button.Close"), Location = new Point(90, 110) };
            m_btnApply.Click += m_btnApply_Click;
            m_btnClose.Click += m_btnClose_Click;
            Controls.AddRange(new Control[] { lblFrom, m_dtpFrom, lblTo, m_dtpTo, m_btnApply, m_btnClose });
            Size = new Size(180, 250);
        }
    }
}
