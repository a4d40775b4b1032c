/*
 * Checks how the panel fills its grid when an entity is loaded or reset, or when its query fails.
 * Rows come newest first with the number, duration, status, local start time and direction icon
 * formatted for display, and loading another entity replaces the rows. A failing load has to show
 * exactly one error dialog and leave the panel able to load again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Icon;
using PELDEBEX.ServerCluster.Common;
using Xunit;

namespace PELDEBEX.Client.Tests
{
    public class LoadTests
    {
        [Fact]
        public void PickingAnEntityListsItsCallsNewestFirstAndPickingAnotherReplacesThem()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);

            Assert.Equal(new[] { Ui.Call(4), Ui.Call(1) }, Ui.Column(panel, "UID"));
            Assert.Equal(new[] { "+1 555 0100", "+1 555 0101" }, Ui.Column(panel, "Number"));
            Assert.Equal(new[] { "00:12:10", "00:05:00" }, Ui.Column(panel, "Duration"));
            Assert.Equal("Answered", Ui.Column(panel, "Status")[0]);
            // The start time is stored in UTC and shown as local time in the default string
            // format.
            Assert.Equal(new DateTime(2026, 12, 8, 11, 30, 0, DateTimeKind.Utc).ToLocalTime().ToString(), Ui.Column(panel, "StartTime")[0]);
            Assert.Equal(ControlIconList.CallIncoming.ToString(), Ui.Column(panel, "ImageIndex")[0]);
            // Visible headers in display order; the first, a single space, is the icon column.
            Assert.Equal(new[] { " ", "Number", "Start Time", "Duration", "End Time", "Status" }, Ui.Headers(panel));

            Ui.Load(panel, EntityType.Company, Ui.Acme);
            Assert.Equal(new[] { Ui.Call(12), Ui.Call(10), Ui.Call(4) }, Ui.Column(panel, "UID"));
        }

        [Fact]
        public void ResetEmptiesTheList()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            panel.PerformAction("Phone.ListPanel.SupportedKeys.Reset", null, EventArgs.Empty);
            Assert.Empty(Ui.Column(panel, "UID"));
        }

        [Fact]
        public void AFailedQueryIsShownAndTheListStaysUsable()
        {
            // broken.xml is expected to fail for Bob's calls but still serve Alice's, so the
            // failure stays with one query.
            var panel = Ui.NewPanel("Data/broken.xml");
            List<string> dialogs = Ui.Answering(DialogResult.OK, () => Ui.Load(panel, EntityType.Contact, Ui.Bob));
            Assert.Single(dialogs);
            Assert.StartsWith("Loading calls failed: ", dialogs[0]);

            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Assert.Equal(new[] { Ui.Call(1) }, Ui.Column(panel, "UID"));
        }
    }
}
