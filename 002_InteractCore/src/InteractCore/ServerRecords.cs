namespace Fensatix.Interact.Server
{
    /// <summary>
    /// The servers the client knows of, as the voicemail reads them.
    /// </summary>
    public class ServerRecords
    {
        public static readonly ServerRecords Instance = new ServerRecords();

        private ServerRecords()
        {
        }

        /// <summary>
        /// The record of the server the client is logged on to, or null before a logon.
        /// </summary>
        public ServerRecord GetCurrentServer()
        {
            Data.ServerLoginInfo login = FensatixServerImpl.Instance.Login;
            if (login == null || string.IsNullOrEmpty(login.Host))
                return null;
            return new ServerRecord(login.Host) { Address = login.Host };
        }
    }
}
