// Stands in for the game's servers: the account area's hook for a lost connection (a server restart or a cut network).
namespace GameServer
{
    public static class Account
    {
        /// <summary>Closes every game socket, as a server going down would; the clients see the
        /// connection lost. Returns how many were closed.</summary>
        public static int DropConnections(GameServerHost host)
        {
            int closed = 0;
            foreach (Session s in host.Sessions.Keys)
            {
                s.Close();
                closed++;
            }
            return closed;
        }
    }
}
