/*
 * Drives the call list panel through copy, cut, paste, drag-drop and the move action on the sample
 * data, then checks the clipboard, the grid and the server's item relations. Each test builds a
 * fresh panel, loads an entity, selects rows by call UID and clicks toolbar or context-menu items,
 * with Ui.Answering replying to any dialog that opens. Relations are read back from the server, so
 * a test sees what was stored and not only what the grid shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Phone.Action.DragItems;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.Client.Phone.ListPanel;
using PELDEBEX.ServerCluster.Common;
using Xunit;

namespace PELDEBEX.Client.Tests
{
    public class CopyMoveTests
    {
        /// <summary>
        /// True when the server holds a relation whose left side is the given entity and whose
        /// phone item has the id Ui.Call(call); used to check links that a paste or move should add
        /// or remove.
        /// </summary>
        private static bool IsLinked(EntityType type, Guid entity, int call)
        {
            return ServerProvider.Server.ItemRelationDB.ListAll(ItemType.Phone, new Guid(Ui.Call(call))).Any(r => r.LeftType == type && r.LeftId == entity);
        }

        /// <summary>
        /// Opens the context menu and pumps messages before closing it and finding the paste item,
        /// so whatever runs when the menu opens has run before the item's text and enabled state
        /// are read.
        /// </summary>
        private static ToolStripItem OpenMenu(ctrlPhoneLineList panel)
        {
            ContextMenuStrip menu = panel.TreeList.ContextMenuStrip;
            menu.Show(panel, 0, 0);
            Ui.Pump();
            menu.Close();
            return Ui.Find(panel, "m_mnuPaste", true);
        }

        [Fact]
        public void CopyPutsTheCallsAndTheirRecordingsOnTheClipboard()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Bob);
            Ui.Click(panel, "m_mnuOutgoing");
            // The copy's source is expected to be the entity loaded last, Acme, not Bob.
            Ui.Load(panel, EntityType.Company, Ui.Acme);
            Ui.Click(panel, "m_mnuAll");
            Ui.Select(panel, Ui.Call(7), Ui.Call(6));
            Ui.Click(panel, "m_mnuCopy", true);

            // The copy is checked on the system clipboard itself, as another program would see it.
            IDataObject data = Clipboard.GetDataObject();
            PhoneDragItem drag = (PhoneDragItem)data.GetData(typeof(PhoneDragItem));
            Assert.Equal(CopyType.Copy, drag.CopyType);
            Assert.Equal(Ui.Acme, drag.FromEntity.Id);
            // FileDrop holds one path per copied call, in the same order as the calls.
            string[] files = (string[])data.GetData(DataFormats.FileDrop);
            // Ui.Select ignores the order of its arguments, so this order is the one the rows have
            // in the grid.
            Assert.Equal(new[] { Ui.Call(7), Ui.Call(6) }, drag.Phones.Select(p => p.UID));
            // Call 6 is expected to give an empty file name, and only call 7's file is checked on
            // disk.
            Assert.Equal(new[] { "call-7.wav", "" }, files.Select(Path.GetFileName));
            Assert.True(File.Exists(files[0]));
        }

        [Fact]
        public void PasteIsOfferedOnlyForCallsAndCopiesThemToTheListedEntity()
        {
            var panel = Ui.NewPanel();
            // A cleared clipboard should leave the paste item disabled with its plain caption.
            Clipboard.Clear();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Assert.False(OpenMenu(panel).Enabled);
            Assert.Equal("Paste", OpenMenu(panel).Text);

            Ui.Select(panel, Ui.Call(1), Ui.Call(4));
            Ui.Click(panel, "m_mnuCopy", true);
            Ui.Load(panel, EntityType.Contact, Ui.Carol);
            // After two calls are copied, the caption gives their count.
            Assert.Equal("Paste 2 calls", OpenMenu(panel).Text);
            Ui.Click(panel, "m_mnuPaste", true);

            Assert.Equal(new[] { Ui.Call(8), Ui.Call(4), Ui.Call(1) }, Ui.Column(panel, "UID"));
            // A copy adds links and leaves the source's links alone, so Alice still has call 1.
            Assert.True(IsLinked(EntityType.Contact, Ui.Alice, 1));
        }

        [Fact]
        public void CutThenPasteMovesACallAndLeavesOneAlreadyThereAsItWas()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Alice);
            Ui.Select(panel, Ui.Call(1), Ui.Call(4));
            Ui.Click(panel, "m_mnuCut", true);
            // Linking call 4 to Bob first means the paste meets one call that is already there.
            ServerProvider.Server.ItemRelationDB.Add(new ItemRelation(EntityType.Contact, Ui.Bob, ItemType.Phone, new Guid(Ui.Call(4)), ItemDirection.Incoming));
            Ui.Load(panel, EntityType.Contact, Ui.Bob, Ui.Item(EntityType.Company, Ui.Acme), EntityRelationType.Contained);

            // Two dialogs are expected, a question for call 1 and a notice for call 4; sorting by
            // length makes the check independent of the order they opened in.
            var asked = Ui.Answering(DialogResult.Yes, () => Ui.Click(panel, "m_mnuPaste", true));
            Assert.Equal(new[] { "Move: Move the call +1 555 0101 to the Contact Bob Jones?", "Move: The call +1 555 0100 is already linked to the Contact Bob Jones." },
                asked.OrderBy(a => a.Length));
            Assert.Contains(Ui.Call(1), Ui.Column(panel, "UID"));
            Assert.False(IsLinked(EntityType.Contact, Ui.Alice, 1));
            // The call that was already linked is left as it was, so its link to Alice stays.
            Assert.True(IsLinked(EntityType.Contact, Ui.Alice, 4));
            Assert.False(IsLinked(EntityType.Company, Ui.Acme, 1));
        }

        [Fact]
        public void CallsDraggedOntoTheListAreLinkedToItsEntity()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Carol);
            // Builds the payload a dropped call carries: an array holding call 1 from Alice's
            // incoming calls, wrapped as NewPhoneEventArgs.
            NewPhoneEventArgs call = ServerProvider.Server.PhoneDB.ReadAll(new EntityBase(EntityType.Contact, Ui.Alice), null, ItemDirection.Incoming, DateTime.MinValue, DateTime.MaxValue)
                .Select(p => new NewPhoneEventArgs(p, ItemDirection.Incoming)).First(a => a.UID == Ui.Call(1));
            DataObject data = new DataObject();
            data.SetData(typeof(NewPhoneEventArgs), new[] { call });
            var drop = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            // OnDragDrop is protected, so it is called through reflection on the grid; no mouse
            // drag is needed.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Ui.Grid(panel), new object[] { drop });
            Ui.Settle();
            Assert.Equal(new[] { Ui.Call(8), Ui.Call(1) }, Ui.Column(panel, "UID"));
        }

        [Fact]
        public void TheMoveActionMovesToTheEntityAndKeepsAContactParentsLink()
        {
            var panel = Ui.NewPanel();
            Ui.Load(panel, EntityType.Contact, Ui.Carol);
            Ui.Select(panel, Ui.Call(8));
            Ui.Click(panel, "m_mnuCut", true);
            object drag = Clipboard.GetDataObject().GetData(typeof(PhoneDragItem));
            // Calls the Move action directly with the cut drag item, Acme and Alice; the asserts
            // below expect call 8 to leave Carol and end up linked to both.
            Ui.Answering(DialogResult.Yes, () => panel.PerformAction("Phone.ListPanel.SupportedKeys.Move", null,
                new MoveEventArgs(drag, Ui.Item(EntityType.Company, Ui.Acme), Ui.Item(EntityType.Contact, Ui.Alice))));
            Assert.Empty(Ui.Column(panel, "UID"));
            Assert.False(IsLinked(EntityType.Contact, Ui.Carol, 8));
            Assert.True(IsLinked(EntityType.Company, Ui.Acme, 8));
            Assert.True(IsLinked(EntityType.Contact, Ui.Alice, 8));
        }
    }
}
