using System.Windows.Forms;
using PELDEBEX.ServerCluster.License;

namespace PELDEBEX.Client.Global
{
    public static class Global
    {
        /// <summary>
        /// The program's main window.
        /// </summary>
        public static Form FrmMain { get; set; }

        /// <summary>
        /// Whether the licence allows the feature.
        /// </summary>
        public static bool IsEnabled(ClientFeatureType feature)
        {
            return ClientLicense.IsFeatureEnabled(feature);
        }
    }
}
