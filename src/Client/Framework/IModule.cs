using System.Windows.Forms;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Handles an action asked of a module, or an event a module raises.
    /// </summary>
    public delegate System.EventArgs ModuleEventHandler(string key, object sender, System.EventArgs e);

    /// <summary>
    /// A part of the program, created by its key: it performs actions and raises events.
    /// </summary>
    public interface IModule
    {
        System.EventArgs PerformAction(string key, object sender, System.EventArgs e);

        /// <summary>
        /// Shows the module, as a dialog where ifModal, inside parent where one is given.
        /// </summary>
        void ShowUI(bool ifModal, Control parent);

        void AddSupportedEvent(string key, ModuleEventHandler handler);

        void RemoveSupportedEvent(string key, ModuleEventHandler handler);

        void RaiseSupportedEvent(string key, object sender, System.EventArgs e);
    }
}
