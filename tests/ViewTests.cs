/*
 * Tests a panel that lists phone calls for a loaded entity, driving it through its menu items and
 * reading back its columns and headers. The tests cover the outgoing, incoming, all and voicemail
 * views, the date-range browser, and how a project parent narrows the listed calls. Persistence is
 * checked by building a second panel over the same settings file and loading the entity again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Icon;
using PELDEBEX.ServerCluster.Common;
using Xunit;

namespace PELDEBEX.Client.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// The path is static, so every test in this class that uses it shares the file; a fresh
        /// Guid keeps it apart from other runs.
        /// </summary>
        private static readonly string m_settings = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

        [Fact]
        public void TheChosenViewIsShownAndKeptPerEntityTypeAcrossARestart()
        {
            var panel = Ui.NewPanel(settingsFile: m_settings);
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Ui.Click(panel, "m_mnuOutgoing");
            // After the outgoing click the calls are expected in this exact order, 11 before 2, so
            // row order matters here.
            Assert.Equal(new[] { Ui.Call(11), Ui.Call(2) }, Ui.Column(panel, "UID"));
            Assert.Equal("+1 555 0101", Ui.Column(panel, "Number")[1]);
            Assert.Equal(ControlIconList.CallOutgoingComment.ToString(), Ui.Column(panel, "ImageIndex")[1]);

            // The second panel reads the settings the first one wrote, so the outgoing choice must
            // have been saved for contacts.
            panel = Ui.NewPanel(settingsFile: m_settings);
            Ui.Load(panel, EntityType.Contact, Ui.Bob);
            Assert.Equal(new[] { Ui.Call(7) }, Ui.Column(panel, "UID"));
            Ui.Load(panel, EntityType.Company, Ui.Acme);
            // A company still shows all three of its calls, so the contact's view choice did not
            // carry over to other entity types.
            Assert.Equal(3, Ui.Column(panel, "UID").Count);
        }

        [Fact]
        public void PickingAViewBeforeAnEntityOrTheViewAlreadyShownNeitherSavesNorReloads()
        {
            string settings = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var panel = Ui.NewPanel(settingsFile: settings);
            // No entity is loaded yet, so this click must not create the settings file.
            Ui.Click(panel, "m_mnuOutgoing");
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            // Calls are removed on the server after loading; if the next click reloaded, the row
            // count would change.
            ServerProvider.Server.ItemRelationDB.Delete(EntityType.Contact, Ui.Alice, ItemType.Phone, new Guid(Ui.Call(1)));
            // Still showing two rows and having no settings file proves that picking the current
            // view neither reloads nor saves.
            Ui.Click(panel, "m_mnuIncoming");
            Assert.Equal(2, Ui.Column(panel, "UID").Count);
            Assert.False(File.Exists(settings));
        }

        [Fact]
        public void ACompanysAllViewListsItsAndItsContactsCallsOnceEachButNotUnderAProject()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Company, Ui.Acme);
            Ui.Click(panel, "m_mnuAll");
            var calls = Ui.Column(panel, "UID");
            // Both sides are sorted, so only the set of calls is compared, not their order.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 10, 11, 12 }.Select(Ui.Call).OrderBy(c => c), calls.OrderBy(c => c));

            Ui.Load(panel, EntityType.Company, Ui.Acme, Ui.Item(EntityType.Project, Ui.Project), EntityRelationType.Sharing);
            Assert.Equal(new[] { Ui.Call(5) }, Ui.Column(panel, "UID"));
        }

        [Fact]
        public void TheVoicemailToggleShowsOnlyVoicemailsAndBackTheCalls()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Bob);
            Ui.Click(panel, "m_mnuPhoneVoicemail");
            Assert.Equal(new[] { Ui.Call(6) }, Ui.Column(panel, "UID"));
            // The voicemail list has no Status column, and the view selector is hidden while it is
            // shown.
            Assert.Equal(new[] { " ", "Number", "Start Time", "Duration", "End Time" }, Ui.Headers(panel));
            Assert.False(Ui.Click(panel, "m_mnuViewSelector").Available);

            Ui.Click(panel, "m_mnuPhoneVoicemail");
            Assert.Equal(new[] { Ui.Call(6), Ui.Call(3) }, Ui.Column(panel, "UID"));
        }

        [Fact]
        public void ANewDateRangeLeavesItsCallsAndIsKeptAcrossARestart()
        {
            string settings = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var panel = Ui.NewPanel(settingsFile: settings);
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            ToolStripItem button = Ui.Click(panel, "m_mnuDateBrowser");
            ((ToolStripDropDownItem)button).ShowDropDown();
            Control browser = (Control)Ui.Field(panel, "m_modDateBrowser");
            // The day is turned from UTC into local time before taking its date, so the pickers
            // hold the local day of call 4.
            DateTime day = new DateTime(2026, 12, 8, 11, 30, 0, DateTimeKind.Utc).ToLocalTime().Date;
            ((DateTimePicker)browser.Controls["m_dtpFrom"]).Value = day;
            ((DateTimePicker)browser.Controls["m_dtpTo"]).Value = day;
            ((Button)browser.Controls["m_btnApply"]).PerformClick();
            Ui.Settle();
            Assert.Equal(new[] { Ui.Call(4) }, Ui.Column(panel, "UID"));
            string caption = button.Text;
            // The browser button's caption shows the chosen day in MMM-dd-yy form.
            Assert.Contains(day.ToString("MMM-dd-yy"), caption);

            panel = Ui.NewPanel(settingsFile: settings);
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Assert.Equal(new[] { Ui.Call(4) }, Ui.Column(panel, "UID"));
        }

        [Fact]
        public void AnEntityUnderAProjectListsOnlyTheProjectsCallsUnlessTheProjectSharesItsItems()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Company, Ui.Acme, Ui.Item(EntityType.Project, Ui.Project), EntityRelationType.Sharing);
            Assert.Equal(new[] { Ui.Call(12) }, Ui.Column(panel, "UID"));

            // This panel is built with the shareItems attribute text changed from false to true.
            panel = Ui.NewPanel(Ui.Data("shareItems=\"false\"", "shareItems=\"true\""));
            Ui.Load(panel, EntityType.Company, Ui.Acme, Ui.Item(EntityType.Project, Ui.Project), EntityRelationType.Sharing);
            Assert.Equal(3, Ui.Column(panel, "UID").Count);
        }

        [Fact]
        public void AProjectShowsFromAndToInsteadOfNumberAndNoViewSelector()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Project, Ui.Project);
            // A project replaces Number with From and To and keeps the Status column.
            Assert.Equal(new[] { " ", "From", "To", "Start Time", "Duration", "End Time", "Status" }, Ui.Headers(panel));
            Assert.False(Ui.Click(panel, "m_mnuViewSelector").Available);
        }
    }
}
