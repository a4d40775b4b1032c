/*
 * Copies selected phone rows from the list. The selected args are wrapped in a PhoneDragItem that
 * also carries the source entity and a copy type, and the DataObject holding it goes to the
 * clipboard. A file path is added for each row that has a recording. Download and CancelDownload
 * do nothing here.
 */
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Phone.ListPanel
{
    using System.Windows.Forms;

    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Phone.Action.DragItems;
    using PELDEBEX.Client.Language;
    using PELDEBEX.Library.BaseTreeList;
    using PELDEBEX.Library.BaseWorker;
    using PELDEBEX.Library.WindowsAPI;

    using Common = PELDEBEX.Library.ClientLibrary.Common;

    public class CopyWorker : PELDEBEX.Library.BaseWorker.CopyWorker<NewPhoneEventArgs>
    {
        /// <summary>
        /// Source entity of the selection, passed into every PhoneDragItem built by this worker and
        /// by CutWorker.
        /// </summary>
        protected EntityBase m_fromEntity;

        private CopyWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList)
        {
            m_treeList = treeList;
            m_itemType = ItemType.Phone;
        }

        public CopyWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList, EntityBase fromEntity)
            : this(treeList)
        {
            this.m_fromEntity = fromEntity;
        }

        /// <summary>
        /// Returns null without fetching anything. Here the copy work happens in _RunAfter.
        /// </summary>
        protected override string Download(NewPhoneEventArgs args, bool ifRaiseProgress)
        {
            return null;
        }

        protected override void CancelDownload()
        {
            
        }

        protected override DataObject GetDragObj(IList<NewPhoneEventArgs> args)
        {
            return this.GetDragObj(args, CopyType.Copy);
        }

        /// <summary>
        /// Shared by Copy and Cut. Only copyType differs between them, and the source module name
        /// and entity stay the same.
        /// </summary>
        protected DataObject GetDragObj(IList<NewPhoneEventArgs> args, CopyType copyType)
        {
            // 创建dataObj。

            NewPhoneEventArgs[] phoneArgs = new NewPhoneEventArgs[args.Count];
            // The IList is copied into an array because PhoneDragItem is built from an array of
            // args.
            for (int i = 0; i < args.Count; i++)
            {
                phoneArgs[i] = args[i];
            }

            PhoneDragItem phoneDrag = new PhoneDragItem("Phone.ListPanel.Modules.ctrlPhoneLineList", phoneArgs, this.m_fromEntity, copyType);
            DataObject dataObj = new DataObject();
            // The item is keyed by its type, so a drop target can get it back with the same type.
            dataObj.SetData(typeof(PhoneDragItem), phoneDrag);
            
            return dataObj;
        }

        /// <summary>
        /// The selection is passed back unchanged; the clipboard is the only effect.
        /// </summary>
        protected override IList<NewPhoneEventArgs> _RunAfter(IList<NewPhoneEventArgs> param)
        {
            DataObject dataObj = this.GetDragObj(param);
            // This array has one slot per arg, so paths stay index-aligned with param.
            string[] filePathes = new string[param.Count];

            for (int i = 0; i < filePathes.Length; i++)
            {
                // Rows with IfRecord get the path returned by CopyFile. Other rows get an empty
                // string. For example, if the second of three rows has no recording, the array is
                // {path1, "", path3}.
                if (param[i].IfRecord)
                    filePathes[i] = CopyFile(param[i]);
                else
                    filePathes[i] = string.Empty;
            }


            if (dataObj != null)
            {
                // The file paths are set on the same DataObject, so the clipboard holds both the
                // drag item and the file drop.
                PELDEBEX.Library.WindowsAPI.Clipboard.setFileDrop(dataObj, filePathes); //复制文件到剪切板
            }

            return param;
        }
    }
}
