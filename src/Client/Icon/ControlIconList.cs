/*
 * Maps icon names to fixed indices in one shared image list of 16x16, 32-bit images. The list is
 * built on first access and then reused, with one image for each index.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Client.Icon
{
    /// <summary>
    /// The icons of the controls and their indices. The art is missing: each icon is a blank
    /// placeholder image.
    /// </summary>
    public static class ControlIconList
    {
        public const int Open = 0;
        public const int Remove = 1;
        public const int Copy = 2;
        public const int NewUpload = 3;
        public const int Paste = 4;
        public const int Date = 5;
        public const int PhoneCallList = 6;
        public const int VoicemailList = 7;
        public const int Incoming = 8;
        public const int Outgoing = 9;
        public const int CallIncoming = 10;
        public const int CallOutgoing = 11;
        public const int CallIncomingComment = 12;
        public const int CallOutgoingComment = 13;
        public const int VoicemailComment = 14;
        public const int PhoneCall = 15;
        public const int Comment = 16;
        public const int All = 17;

        /// <summary>
        /// Must be one more than the highest index (All = 17) so that every constant points at an
        /// image; a new icon constant needs this raised too.
        /// </summary>
        private const int m_count = 18;
        private static ImageList m_imageList;

        public static ImageList ImageList
        {
            get
            {
                // Built only once; later reads return the same list, so controls that share it
                // also share its images.
                if (m_imageList == null)
                {
                    // Each bitmap matches ImageSize, and they are added in index order, so image i
                    // is the one at constant i.
                    ImageList images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
                    for (int i = 0; i < m_count; i++)
                        images.Images.Add(new Bitmap(16, 16));
                    m_imageList = images;
                }
                return m_imageList;
            }
        }
    }
}
