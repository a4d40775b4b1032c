namespace PELDEBEX.Client.Access.Event
{
    public enum ConnectionStatus
    {
        Logout,
        Login
    }

    /// <summary>
    /// The state of the client's connection to the server.
    /// </summary>
    public class ClientEvent
    {
        private static readonly ClientEvent m_instance = new ClientEvent();

        public static ClientEvent InstanceOf()
        {
            return m_instance;
        }

        public ConnectionStatus IfConnected { get; set; }
    }
}
