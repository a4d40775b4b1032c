// Stand-in for the DevExpress.Utils part of the DevExpress WinForms suite (not served by any
// registry here): only the members that the client calls, built on WinForms.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// How a column's values are formatted.
    /// </summary>
    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    /// <summary>
    /// A column's format; a change is handed on to the column that owns it.
    /// </summary>
    public class FormatInfo
    {
        private FormatType m_formatType = FormatType.None;
        private string m_formatString = string.Empty;

        internal System.Action Changed;

        public FormatType FormatType
        {
            get { return m_formatType; }
            set { m_formatType = value; if (Changed != null) Changed(); }
        }

        public string FormatString
        {
            get { return m_formatString; }
            set { m_formatString = value; if (Changed != null) Changed(); }
        }
    }

    /// <summary>
    /// Holds the tool tip settings of a bar manager; the hints are shown by the tool strips.
    /// </summary>
    public class ToolTipController : Component
    {
        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }
    }

    /// <summary>
    /// Which of an appearance's colours are used.
    /// </summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseForeColor { get; set; }
    }

    /// <summary>
    /// The colours of one part of a control; they only set the look and are held.
    /// </summary>
    public class AppearanceObject
    {
        private readonly AppearanceOptions m_options = new AppearanceOptions();

        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public AppearanceOptions Options { get { return m_options; } }
    }
}
