namespace Fensatix.Interact.Data
{
    public class Agent
    {
        string m_agent;

        public Agent()
        {
        }
        public Agent(Agent agent)
            : this(agent.m_agent, agent.DisplayName, agent.Extension,agent.BlfID)
        {
        }

        public Agent(string agent,string displayName,string extension,string blfID)
        {
            m_agent = agent;
            DisplayName = displayName;
            Extension = extension;
            BlfID = blfID;
        }

        public string DisplayName { get; set; }

        public string Extension { get; set; }

        public string BlfID {  get; set; }
    }
}
