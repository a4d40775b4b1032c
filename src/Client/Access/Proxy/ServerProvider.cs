using PELDEBEX.Client.Access.Event;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The server the client is connected to.
    /// </summary>
    public static class ServerProvider
    {
        public static IClientImpl Server { get; private set; }

        /// <summary>
        /// Connects to the server that serves the data file and marks the client signed in.
        /// </summary>
        public static void Connect(string dataFile)
        {
            Server = new InMemoryServer(dataFile);
            ClientEvent.InstanceOf().IfConnected = ConnectionStatus.Login;
        }
    }

    /// <summary>
    /// The signed-in user's rights.
    /// </summary>
    public static class Administration
    {
        public static bool IsAllowed(Permission permission)
        {
            return ServerProvider.Server.IsAllowed(permission);
        }
    }
}
