/*
 * Opens phone rows from the list in a viewer. After the base worker runs, each selected arg gets
 * its own viewer module. The viewer is loaded with the arg, centered on the main form and shown.
 * Download and CancelDownload do nothing, and a Win32Exception stops the whole run.
 */
namespace PELDEBEX.Client.Phone.ListPanel
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;

    using log4net;

    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
    using PELDEBEX.Client.Global;
    using PELDEBEX.Client.Language;
    using PELDEBEX.Library.FormLibrary;
    using PELDEBEX.Library.WindowsAPI;

    public class OpenWorker : PELDEBEX.Library.BaseWorker.DownloadWorker<NewPhoneEventArgs>
    {
        public OpenWorker(PELDEBEX.Library.BaseTreeList.ctrlBaseTreeList<NewPhoneEventArgs> treeList)
        {
            m_treeList = treeList;
            m_itemType = PELDEBEX.ServerCluster.Common.ItemType.Phone;
        }

        /// <summary>
        /// Logger for this type, used to record viewer failures.
        /// </summary>
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 说明:ListView中打开Phone.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        protected override string Download(NewPhoneEventArgs args, bool ifRaiseProgress)
        {
            // Returns null; opening happens in _RunAfter.
            return null;
        }

        protected override void CancelDownload()
        {
        }

        /// <summary>
        /// Viewers open in selection order, one for each arg.
        /// </summary>
        protected override IList<NewPhoneEventArgs> _RunAfter(IList<NewPhoneEventArgs> param)
        {
            foreach (NewPhoneEventArgs arg in param)
            {
                try
                {
                    // A new viewer module is created on every pass, so each arg gets its own
                    // window.
                    IModule viewer = ModuleInfoCollection.InstanceOf()["Phone.Viewer.Modules.frmPhoneLineViewer"].CreateModule();
                    viewer.PerformAction("Phone.Viewer.SupportedKeys.Load", this, arg);
                    // The module is cast to Form for centering. Only Win32Exception is caught, so
                    // a failed cast or any other error propagates.
                    PELDEBEX.Library.FormLibrary.Common.centerFormStartPosition((Form)viewer, Global.FrmMain);
                    viewer.ShowUI(false, null);
                }
                catch (Win32Exception ex)
                {
                    m_logger.Error(ex);
                    string caption = LanguageService.GetString("Message.Depot.10");
                    PELDEBEXMessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // On a Win32Exception, the error is logged and shown. The empty list ends the
                    // run, so later args get no viewer and base._RunAfter is not called.
                    return new List<NewPhoneEventArgs>();
                }
            }

            // The base step runs only after every viewer has opened.
            return base._RunAfter(param);
        }
    }
}
