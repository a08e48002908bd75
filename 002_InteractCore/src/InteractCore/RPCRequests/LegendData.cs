namespace Fensatix.Interact.Server
{
    /// <summary>
    /// One user of the BLF user legend: the system user name and the names of the presences shown for the user
    /// </summary>
    public struct LegendData
    {
        public string name;
        public string[] presences;
    }
}
