using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Phone.ListPanel;
using PELDEBEX.ServerCluster.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELDEBEX.Client.Tests
{
    /// <summary>
    /// Starts the panel as the program does, on the sample data, and drives it as a user would.
    /// </summary>
    internal static class Ui
    {
        public static readonly Guid Acme = new Guid("c0000000-0000-0000-0000-000000000001");
        public static readonly Guid Alice = new Guid("c0000000-0000-0000-0000-000000000002");
        public static readonly Guid Bob = new Guid("c0000000-0000-0000-0000-000000000003");
        public static readonly Guid Carol = new Guid("c0000000-0000-0000-0000-000000000004");
        public static readonly Guid Project = new Guid("c0000000-0000-0000-0000-000000000005");

        public static string Base(string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        /// <summary>
        /// Connects to the data file with fresh settings and shows a new panel in a main window.
        /// </summary>
        public static ctrlPhoneLineList NewPanel(string dataFile = "Data/sample.xml", string settingsFile = null)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            ItemList.ConfigFile = settingsFile ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            ServerProvider.Connect(Path.IsPathRooted(dataFile) ? dataFile : Base(dataFile));
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                open.Dispose();
            Form main = new Form { Width = 900, Height = 500 };
            Global.Global.FrmMain = main;
            IModule module = ModuleInfoCollection.InstanceOf()["Phone.ListPanel.Modules.ctrlPhoneLineList"].CreateModule();
            module.ShowUI(false, main);
            main.Show();
            Pump();
            return (ctrlPhoneLineList)module;
        }

        /// <summary>
        /// A copy of the sample data, changed, in a folder of its own.
        /// </summary>
        public static string Data(string from, string to)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(file, File.ReadAllText(Base("Data/sample.xml")).Replace(from, to));
            return file;
        }

        public static IEntityItem Item(EntityType type, Guid id)
        {
            return CommonDB.GetEntityItem(new EntityBase(type, id));
        }

        /// <summary>
        /// Sends the load request for the entity (its own parent where none is given) and waits
        /// for the rows.
        /// </summary>
        public static void Load(ctrlPhoneLineList panel, EntityType type, Guid id, IEntityItem parent = null,
            EntityRelationType relation = EntityRelationType.None)
        {
            IEntityItem entity = Item(type, id);
            panel.PerformAction("Phone.ListPanel.SupportedKeys.Load", null,
                new MultiEntityArgs(type, new[] { entity }, parent ?? entity, relation));
            Settle();
        }

        /// <summary>
        /// Lets queued work and messages finish.
        /// </summary>
        public static void Settle()
        {
            for (int i = 0; i < 4; i++)
            {
                Thread.Sleep(100);
                Pump();
            }
        }

        public static void Pump()
        {
            Application.DoEvents();
        }

        public static DataGridView Grid(ctrlPhoneLineList panel)
        {
            return (DataGridView)panel.TreeList.Controls[0];
        }

        /// <summary>
        /// The values of a column, top to bottom.
        /// </summary>
        public static List<string> Column(ctrlPhoneLineList panel, string field)
        {
            return Grid(panel).Rows.Cast<DataGridViewRow>()
                .Select(r => Convert.ToString(((DataRowView)r.DataBoundItem)[field]))
                .ToList();
        }

        /// <summary>
        /// The headers of the visible columns, left to right.
        /// </summary>
        public static List<string> Headers(ctrlPhoneLineList panel)
        {
            return Grid(panel).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText).ToList();
        }

        /// <summary>
        /// Selects the rows of the calls.
        /// </summary>
        public static void Select(ctrlPhoneLineList panel, params string[] uids)
        {
            DataGridView grid = Grid(panel);
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
                row.Selected = uids.Contains(Convert.ToString(((DataRowView)row.DataBoundItem)["UID"]));
            Settle();
        }

        public static string Call(int number)
        {
            return string.Format("a0000000-0000-0000-0000-{0:000000000000}", number);
        }

        /// <summary>
        /// Clicks the panel's bar item (a field of the panel) where the toolbar, or with inMenu
        /// the context menu, shows it.
        /// </summary>
        public static ToolStripItem Click(ctrlPhoneLineList panel, string field, bool inMenu = false)
        {
            ToolStripItem item = Find(panel, field, inMenu);
            item.PerformClick();
            Settle();
            return item;
        }

        public static ToolStripItem Find(ctrlPhoneLineList panel, string field, bool inMenu = false)
        {
            object barItem = Field(panel, field);
            IEnumerable<ToolStripItem> items = inMenu
                ? panel.TreeList.ContextMenuStrip.Items.Cast<ToolStripItem>()
                : All(panel).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>());
            return Flatten(items).First(i => i.Tag is LinkPersistInfo && ((LinkPersistInfo)i.Tag).Item == barItem);
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static IEnumerable<ToolStripItem> Flatten(IEnumerable<ToolStripItem> items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                    foreach (ToolStripItem child in Flatten(dropDown.DropDownItems.Cast<ToolStripItem>()))
                        yield return child;
            }
        }

        public static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Answers each dialog that opens while the action runs with the result, and gives back
        /// the dialogs' captions and texts.
        /// </summary>
        public static List<string> Answering(DialogResult result, System.Action action, Action<Form> fill = null)
        {
            List<string> seen = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    seen.Add(dialog.Text + ": " + string.Join(" ", All(dialog).OfType<Label>().Select(l => l.Text)));
                    if (fill != null)
                        fill(dialog);
                    dialog.DialogResult = result;
                }
            };
            timer.Start();
            try
            {
                action();
                Settle();
            }
            finally
            {
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>
        /// Sends a key to the list as if it were pressed.
        /// </summary>
        public static void Press(ctrlPhoneLineList panel, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Grid(panel), new object[] { new KeyEventArgs(key) });
        }
    }
}
