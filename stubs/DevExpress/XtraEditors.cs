// Stand-in for the DevExpress.XtraEditors part of the DevExpress WinForms suite (not served by
// any registry here): only the members that the client calls.
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple,
        Flat
    }

    public enum PictureSizeMode
    {
        Clip,
        Stretch,
        Zoom
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Controls;

    /// <summary>
    /// Marks a column as showing pictures; the tree list shows such a column as images.
    /// </summary>
    public class RepositoryItemPictureEdit
    {
        public BorderStyles BorderStyle { get; set; }
        public PictureSizeMode SizeMode { get; set; }
        public string Name { get; set; }
    }
}
