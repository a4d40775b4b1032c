/*
 * Shows the details of one call as caption and value labels in a two-column table. The form
 * forwards its IModule members to an inner BaseModule, where the Load action is registered, so a
 * caller reaches it through ModuleInfoCollection and PerformAction and then calls ShowUI. Each
 * Load clears the table and fills it again from the call in the NewPhoneEventArgs.
 */
using System;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Base;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Phone.Viewer
{
    /// <summary>
    /// A window showing one call: Phone.Viewer.SupportedKeys.Load fills it from a
    /// NewPhoneEventArgs.
    /// </summary>
    [ModuleAttribute("Phone.Viewer.Modules.frmPhoneLineViewer")]
    public class frmPhoneLineViewer : Form, IModule
    {
        /// <summary>
        /// Holds the action and event tables that the IModule members delegate to; the form keeps
        /// none of its own.
        /// </summary>
        private readonly BaseModule m_module = new BaseModule();
        private readonly TableLayoutPanel m_tblDetails;

        public frmPhoneLineViewer()
        {
            m_tblDetails = new TableLayoutPanel { Name = "m_tblDetails", Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            Controls.Add(m_tblDetails);
            ClientSize = new System.Drawing.Size(360, 220);
            // Registered in the constructor, so Load can run before the form is shown.
            m_module.AddSupportedAction("Phone.Viewer.SupportedKeys.Load", OnLoad);
        }

        private System.EventArgs OnLoad(string key, object sender, System.EventArgs e)
        {
            // The cast throws InvalidCastException if another kind of EventArgs is passed.
            NewPhoneEventArgs args = (NewPhoneEventArgs)e;
            ServerCluster.Phone.Phone phone = args.Phone;
            Text = LanguageService.GetString("Viewer.Title");
            // Clearing first lets Load run again on the same form without rows piling up.
            m_tblDetails.Controls.Clear();
            // Any direction other than Incoming is shown as outgoing.
            AddLine("Viewer.Direction", LanguageService.GetString(args.ItemDirection == ItemDirection.Incoming ? "Common.Menu.Incoming" : "Common.Menu.Outgoing"));
            AddLine("Viewer.From", phone.CallerNumber);
            AddLine("Viewer.To", phone.DialNumber);
            AddLine("Common.Entity.StartTime", phone.StartTime.ToLocalTime().ToString());
            AddLine("Common.Entity.EndTime", phone.EndTime.ToLocalTime().ToString());
            // Duration is rounded to whole seconds before formatting; for example, 61.6 becomes 62
            // seconds.
            AddLine("Common.Entity.Duration", Format.formatDuration(TimeSpan.FromSeconds(Math.Round(phone.Duration))));
            AddLine("Common.Column.Status", Format.getDescription(phone.CallState));
            if (!string.IsNullOrEmpty(phone.Comment))
                AddLine("Common.Menu.Comment", phone.Comment);
            return null;
        }

        private void AddLine(string captionKey, string value)
        {
            // Caption then value, so with two columns each call to AddLine fills exactly one row.
            m_tblDetails.Controls.Add(new Label { Text = LanguageService.GetString(captionKey), AutoSize = true });
            m_tblDetails.Controls.Add(new Label { Text = value, AutoSize = true });
        }

        #region IModule

        public System.EventArgs PerformAction(string key, object sender, System.EventArgs e)
        {
            return m_module.PerformAction(key, sender, e);
        }

        public void ShowUI(bool ifModal, Control parent)
        {
            // A modal call blocks until the dialog closes; otherwise the form opens modeless,
            // owned by parent.
            if (ifModal)
                ShowDialog(parent);
            else
                Show(parent);
        }

        public void AddSupportedEvent(string key, ModuleEventHandler handler)
        {
            m_module.AddSupportedEvent(key, handler);
        }

        public void RemoveSupportedEvent(string key, ModuleEventHandler handler)
        {
            m_module.RemoveSupportedEvent(key, handler);
        }

        public void RaiseSupportedEvent(string key, object sender, System.EventArgs e)
        {
            m_module.RaiseSupportedEvent(key, sender, e);
        }

        #endregion
    }
}
