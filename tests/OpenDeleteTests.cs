/*
 * Covers opening and deleting calls, the state of the panel's commands, and error reporting from
 * background workers. Keys go through Ui.Press, which calls the grid's protected OnKeyDown, and
 * Ui.Answering replies to confirmations and returns their captions and label texts for exact
 * comparison. The delete test hooks the default module's RemoveCall event to see what the panel
 * announces, and unhooks it in finally so later tests don't receive it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.Client.Phone.Viewer;
using PELDEBEX.ServerCluster.Common;
using Xunit;

namespace PELDEBEX.Client.Tests
{
    public class OpenDeleteTests
    {
        [Fact]
        public void EnterOpensAViewerForEachSelectedCall()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Ui.Select(panel, Ui.Call(1), Ui.Call(4));
            Ui.Press(panel, Keys.Enter);
            // Viewers may open after the key press returns; Settle lets them appear before the
            // open forms are read.
            Ui.Settle();

            List<string> viewers = Application.OpenForms.OfType<frmPhoneLineViewer>()
                .Select(f => string.Join(" ", Ui.All(f).OfType<Label>().Select(l => l.Text))).ToList();
            Assert.Equal(2, viewers.Count);
            Assert.Contains(viewers, v => v.Contains("+1 555 0101") && v.Contains("00:05:00") && v.Contains("Incoming"));
            Assert.Contains(viewers, v => v.Contains("+1 555 0100") && v.Contains("00:12:10"));
        }

        [Fact]
        public void TheButtonsFollowTheSelection()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            // With no UIDs given, Select only clears the selection.
            Ui.Select(panel);
            Assert.False(Ui.Find(panel, "m_mnuOpen").Enabled);
            Assert.False(Ui.Find(panel, "m_mnuCopy", true).Enabled);

            Ui.Select(panel, Ui.Call(1), Ui.Call(4));
            Assert.True(Ui.Find(panel, "m_mnuRemove").Enabled);
            Assert.True(Ui.Find(panel, "m_mnuCut", true).Enabled);
            // With two calls selected the comment item is disabled and hidden; a single call
            // enables it.
            Assert.False(Ui.Find(panel, "m_mnuComment", true).Enabled);
            Assert.False(Ui.Find(panel, "m_mnuComment", true).Available);

            Ui.Select(panel, Ui.Call(1));
            Assert.True(Ui.Find(panel, "m_mnuComment", true).Enabled);
        }

        [Fact]
        public void DeleteAsksThenRemovesTheCallFromTheEntityAndTellsTheProgram()
        {
            var panel = Ui.NewPanel();
            var removed = new List<NewPhoneEventArgs>();
            ModuleEventHandler handler = (key, sender, e) => { removed.Add((NewPhoneEventArgs)e); return null; };
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Phone.Action.EventKeys.RemoveCall", handler);
            try
            {
                Ui.Load(panel, EntityType.Contact, Ui.Alice);
                Ui.Select(panel, Ui.Call(1));
                var asked = Ui.Answering(DialogResult.Yes, () => Ui.Click(panel, "m_mnuRemove"));
                Assert.Equal(new[] { "Delete call: Delete the selected call?" }, asked);
                Assert.Equal(new[] { Ui.Call(4) }, Ui.Column(panel, "UID"));
                Assert.Equal(Ui.Call(1), removed.Single().UID);

                // Loading another entity and then Alice again reads from the server, so the delete
                // has to have reached the stored data, not only the grid.
                Ui.Load(panel, EntityType.Company, Ui.Acme);
                Ui.Load(panel, EntityType.Contact, Ui.Alice);
                Assert.Equal(new[] { Ui.Call(4) }, Ui.Column(panel, "UID"));
            }
            finally
            {
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent("Phone.Action.EventKeys.RemoveCall", handler);
            }
        }

        [Fact]
        public void NoDeletesNothingAndWithoutThePermissionThereIsNoDelete()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Ui.Select(panel, Ui.Call(1), Ui.Call(4));
            // Answering No still shows the plural question but removes nothing.
            var asked = Ui.Answering(DialogResult.No, () => Ui.Press(panel, Keys.Delete));
            Assert.Equal(new[] { "Delete calls: Delete the 2 selected calls?" }, asked);
            Assert.Equal(2, Ui.Column(panel, "UID").Count);

            // Settings taken from a copy of the sample data with the delete permission turned off:
            // no Remove item, and the Delete key opens no dialog.
            panel = Ui.NewPanel(Ui.Data("allowDeleteItems=\"true\"", "allowDeleteItems=\"false\""));
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Ui.Select(panel, Ui.Call(1));
            Assert.False(Ui.Find(panel, "m_mnuRemove").Available);
            Assert.Empty(Ui.Answering(DialogResult.Yes, () => Ui.Press(panel, Keys.Delete)));
            Assert.Equal(2, Ui.Column(panel, "UID").Count);
        }

        [Fact]
        public void AFailureInAWorkerIsShownWithItsCaption()
        {
            // Every "recordings/" in the sample data becomes "missing/", so copying call 7 fails
            // in the worker and exactly one dialog, starting with the Copy caption, is expected.
            var panel = Ui.NewPanel(Ui.Data("recordings/", "missing/"));
            Ui.Load(panel, EntityType.Contact, Ui.Bob);
            Ui.Click(panel, "m_mnuOutgoing");
            Ui.Select(panel, Ui.Call(7));
            var shown = Ui.Answering(DialogResult.OK, () => Ui.Click(panel, "m_mnuCopy", true));
            Assert.Single(shown);
            Assert.StartsWith("Copy failed: ", shown[0]);
        }
    }
}
