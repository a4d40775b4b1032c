/*
 * Checks how the panel reacts to events that other parts of the program raise on the default
 * module: comments, newly registered calls, sync records, item updates and language changes. The
 * helpers read a call from a contact's incoming calls, link a call to a contact in the server
 * store only, and raise an event then settle so handlers and any reload have finished before the
 * asserts. Data is changed behind the panel first, so a reload shows up as a new row or count in
 * the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.Client.Framework.Synchronization.EventArgs;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Phone.ListPanel;
using PELDEBEX.ServerCluster.Common;
using Xunit;

namespace PELDEBEX.Client.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// Searches the contact's incoming calls over the widest time range; First throws if the
        /// call isn't there.
        /// </summary>
        private static NewPhoneEventArgs Read(Guid contact, int call)
        {
            return ServerProvider.Server.PhoneDB.ReadAll(new EntityBase(EntityType.Contact, contact), null, ItemDirection.Incoming, DateTime.MinValue, DateTime.MaxValue)
                .Select(p => new NewPhoneEventArgs(p, ItemDirection.Incoming)).First(a => a.UID == Ui.Call(call));
        }

        /// <summary>
        /// The panel isn't told about this relation; the grid changes only if a later event makes
        /// it reload.
        /// </summary>
        private static void Link(Guid contact, int call)
        {
            ServerProvider.Server.ItemRelationDB.Add(new ItemRelation(EntityType.Contact, contact, ItemType.Phone, new Guid(Ui.Call(call)), ItemDirection.Incoming));
        }

        private static void Raise(string key, EventArgs e)
        {
            // Raised with a null sender; Settle waits for the handlers and any reload they start.
            ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(key, null, e);
            Ui.Settle();
        }

        [Fact]
        public void ACommentIsAskedForStoredAndShownWithTheCall()
        {
            var panel = Ui.NewPanel();
            var updated = new List<EventArgs>();
            ModuleEventHandler handler = (key, sender, e) => { updated.Add(e); return null; };
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Default.EventKeys.ItemUpdated", handler);
            try
            {
                Ui.Load(panel, EntityType.Contact, Ui.Alice);
                Ui.Select(panel, Ui.Call(1));
                // Runs the comment worker directly on the current selection; the fill callback
                // types the comment into the dialog before OK is set.
                Ui.Answering(DialogResult.OK, () => new CommentWorker(panel.TreeList).Run(panel.TreeList.SelectionArgs, true, true, null),
                    dialog => dialog.Controls["m_txtComment"].Text = "Call back on Monday");

                // Row 1 is call 1, because newest first puts call 4 above it.
                Assert.Equal(ControlIconList.CallIncomingComment.ToString(), Ui.Column(panel, "ImageIndex")[1]);
                Assert.Equal("Call back on Monday", Read(Ui.Alice, 1).Phone.Comment);
                // Exactly one ItemUpdated event, typed CommentId, is expected.
                Assert.Equal(ItemUpdatedType.CommentId, ((ItemUpdatedEventArgs<NewPhoneEventArgs>)updated.Single()).Type);
            }
            finally
            {
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent("Default.EventKeys.ItemUpdated", handler);
            }
        }

        [Fact]
        public void ANewCallReloadsTheListOnlyWhenItIsLinkedToTheListedEntity()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Link(Ui.Alice, 10);
            // Call 3 belongs to Bob and isn't linked to Alice, so the list stays at two rows; call
            // 10 was linked just above and adds a third.
            Raise("Phone.Action.EventKeys.CallRegister", Read(Ui.Bob, 3));
            Assert.Equal(2, Ui.Column(panel, "UID").Count);

            Raise("Phone.Action.EventKeys.CallRegister", Read(Ui.Alice, 10));
            Assert.Equal(3, Ui.Column(panel, "UID").Count);
        }

        [Fact]
        public void ASyncOfTheListedEntitysCallsReloadsTheList()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Link(Ui.Alice, 8);
            Raise("Synchronization.EventKeys.ItemSync", new SyncEventArgs(new ItemSyncRecord(ItemType.Phone,
                ServerProvider.Server.ItemRelationDB.ListAll(ItemType.Phone, new Guid(Ui.Call(8))))));
            Assert.Contains(Ui.Call(8), Ui.Column(panel, "UID"));
        }

        [Fact]
        public void AnUpdatedCallIsShownAnewAndAnUnlistedOneOfTheEntityReloads()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            NewPhoneEventArgs call = Read(Ui.Alice, 1);
            call.Phone.CallerNumber = "+1 555 0111";
            // An update for a call already in the list should show its new number.
            Raise("Default.EventKeys.ItemUpdated", new ItemUpdatedEventArgs<NewPhoneEventArgs>(ItemUpdatedType.Phone, new[] { call }));
            Assert.Contains("+1 555 0111", Ui.Column(panel, "Number"));

            Link(Ui.Alice, 12);
            // Call 12 isn't in the list but is now linked to Alice, so its update should reload
            // the list and bring it in.
            Raise("Default.EventKeys.ItemUpdated", new ItemUpdatedEventArgs<NewPhoneEventArgs>(ItemUpdatedType.IsRead, new[] { Read(Ui.Alice, 12) }));
            Assert.Contains(Ui.Call(12), Ui.Column(panel, "UID"));
        }

        [Fact]
        public void CaptionsFollowTheLanguageUntilThePanelIsDisposed()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            try
            {
                // The "xx" language is expected to give German captions to both menu items and
                // column headers.
                LanguageService.ChangeLanguage("xx");
                Ui.Settle();
                Assert.Equal("Ansehen", Ui.Find(panel, "m_mnuOpen").Text);
                Assert.Contains("Nummer", Ui.Headers(panel));

                LanguageService.ChangeLanguage("en");
                // After disposal, a language change and a sync must leave the panel alone: the
                // caption stays English and the table keeps two rows although call 8 is now
                // linked.
                panel.Dispose();
                LanguageService.ChangeLanguage("xx");
                Link(Ui.Alice, 8);
                Raise("Synchronization.EventKeys.ItemSync", new SyncEventArgs(new ItemSyncRecord(ItemType.Phone,
                    ServerProvider.Server.ItemRelationDB.ListAll(ItemType.Phone, new Guid(Ui.Call(8))))));
                Assert.Equal("Number", panel.TreeList.Columns["Number"].Caption);
                Assert.Equal(2, ((DataTable)panel.TreeList.DataSource).Rows.Count);
            }
            finally
            {
                LanguageService.ChangeLanguage("en");
            }
        }
    }
}
