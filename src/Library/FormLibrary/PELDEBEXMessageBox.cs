/*
 * Builds a modal dialog in code: a top-down flow panel holds the message label and a row of
 * localized buttons, and the form grows or shrinks to fit them. The three Show overloads all end
 * in the five-argument one, which creates the box, shows it modally and disposes it, returning the
 * DialogResult of the button used. Only YesNo gets two buttons; any other MessageBoxButtons value
 * gives a single OK button. Common.centerFormStartPosition stands apart and places a given form
 * over the middle of its owner by hand.
 */
using System.Drawing;
using System.Windows.Forms;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Library.FormLibrary
{
    /// <summary>
    /// The program's message box: the text, the caption and the buttons asked for.
    /// </summary>
    public class PELDEBEXMessageBox : Form
    {
        private PELDEBEXMessageBox(string text, string caption, MessageBoxButtons buttons)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
            // A MaximumSize of width 400 and height 0 makes the auto-sized label wrap long text at
            // 400 pixels and grow downward without a height limit.
            panel.Controls.Add(new Label { Name = "m_lblMessage", Text = text, AutoSize = true, MaximumSize = new Size(400, 0) });
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right };
            panel.Controls.Add(buttonPanel);
            Controls.Add(panel);

            bool isYesNo = (buttons == MessageBoxButtons.YesNo);
            // Any value but YesNo, for example OKCancel or YesNoCancel, takes this path and yields
            // one OK button that returns OK.
            Button accept = AddButton(buttonPanel, isYesNo ? "Common.Button.Yes" : "Common.Button.OK", isYesNo ? DialogResult.Yes : DialogResult.OK);
            AcceptButton = accept;
            // With YesNo, Escape answers No; otherwise the OK button is also the cancel button, so
            // Escape returns OK.
            CancelButton = isYesNo ? AddButton(buttonPanel, "Common.Button.No", DialogResult.No) : accept;
        }

        /// <summary>
        /// Buttons are added in call order, so Yes comes before No in the flow panel.
        /// </summary>
        private static Button AddButton(Control parent, string key, DialogResult result)
        {
            Button button = new Button { Text = LanguageService.GetString(key), DialogResult = result };
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// These overloads pass a null owner to ShowDialog, which then uses the active window as
        /// owner.
        /// </summary>
        public static DialogResult Show(string text, string caption)
        {
            return Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }

        /// <summary>
        /// Shows the message until it is answered (OK, or Yes and No); the icon is not drawn.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (PELDEBEXMessageBox box = new PELDEBEXMessageBox(text, caption, buttons))
                return box.ShowDialog(owner);
        }
    }

    public static class Common
    {
        /// <summary>
        /// Places the form in the middle of the owner, or of the screen without one.
        /// </summary>
        public static void centerFormStartPosition(Form form, Form owner)
        {
            if (owner == null)
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                return;
            }

            // Manual is needed so that the Location set below is used when the form is shown.
            form.StartPosition = FormStartPosition.Manual;
            // Integer division, e.g. owner Left 100 and Width 800 with a form Width of 300 gives x
            // = 100 + 250 = 350; a form wider than its owner gets a left edge left of the owner's.
            form.Location = new Point(owner.Left + (owner.Width - form.Width) / 2, owner.Top + (owner.Height - form.Height) / 2);
        }
    }
}
