using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client
{
    /// <summary>
    /// The start: connects to the server of the data file (the first argument, else
    /// Data/sample.xml beside the program), shows the main window with a picker of entities and
    /// the phone list, and asks the list to load the entity picked.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()));
            Application.EnableVisualStyles();
            string dataFile = (args.Length > 0) ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "sample.xml");
            ServerProvider.Connect(dataFile);

            Form main = new Form { Text = "PELDEBEX", Width = 1000, Height = 600 };
            Global.Global.FrmMain = main;
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            main.Controls.Add(split);
            main.Load += delegate { split.SplitterDistance = 250; };

            IModule phoneList = ModuleInfoCollection.InstanceOf()["Phone.ListPanel.Modules.ctrlPhoneLineList"].CreateModule();
            phoneList.ShowUI(false, split.Panel2);

            TreeView picker = new TreeView { Name = "m_tvwPicker", Dock = DockStyle.Fill, HideSelection = false };
            picker.Nodes.AddRange(PickerNodes());
            picker.ExpandAll();
            picker.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                phoneList.PerformAction("Phone.ListPanel.SupportedKeys.Load", main, (MultiEntityArgs)e.Node.Tag);
            };
            split.Panel1.Controls.Add(picker);

            Application.Run(main);
        }

        /// <summary>
        /// Each entity under each of its parents: contacts under the company that contains them,
        /// entities under the projects that share them; companies, projects and contacts of no
        /// company on their own, as their own parent.
        /// </summary>
        private static TreeNode[] PickerNodes()
        {
            IList<EntityRelation> relations = ServerProvider.Server.EntityRelationDB.ReadAll();
            List<TreeNode> roots = new List<TreeNode>();
            foreach (EntityRecord record in ServerProvider.Server.EntityDB.ReadAll().OrderBy(r => r.EntityType))
            {
                bool isContained = relations.Any(r => r.RelationType == EntityRelationType.Contained && r.RightId == record.Id);
                if (record.EntityType == EntityType.Contact && isContained)
                    continue;
                IEntityItem item = CommonDB.GetEntityItem(new EntityBase(record.EntityType, record.Id));
                TreeNode node = PickerNode(item, item, EntityRelationType.None);
                foreach (EntityRelation relation in relations.Where(r => r.LeftId == record.Id))
                    node.Nodes.Add(PickerNode(CommonDB.GetEntityItem(new EntityBase(relation.RightType, relation.RightId)), item, relation.RelationType));
                roots.Add(node);
            }
            return roots.ToArray();
        }

        private static TreeNode PickerNode(IEntityItem entity, IEntityItem parent, EntityRelationType relation)
        {
            return new TreeNode(entity.Name)
            {
                Tag = new MultiEntityArgs(entity.EntityType, new[] { entity }, parent, relation)
            };
        }
    }
}
