// Stand-in for the server's licence (PELDEBEX.ServerCluster, which can't be had). It refuses
// every feature, always: no key, setting or data makes it say yes.
namespace PELDEBEX.ServerCluster.License
{
    public enum ClientFeatureType
    {
        PhoneCommenting
    }

    public static class ClientLicense
    {
        public static bool IsFeatureEnabled(ClientFeatureType feature)
        {
            return false;
        }
    }
}

// Stand-in for the server's recording types.
namespace PELDEBEX.ServerCluster.Recording
{
    public enum RecordingType
    {
        Phone,
        Recording
    }
}
