
namespace Fensatix.Interact.Server
{
    /// <summary>
    /// The field names of an ACD status record the server sends.
    /// </summary>
    public static class Constants
    {
        public const string AGENT_ID = "agent_id";
        public const string AGENT_EXTENSION = "agent_extension";
        public const string AGENT_NAME = "agent_name";
        public const string AGENT_NUM_CALLS = "agent_num_calls";
        public const string AGENT_SPECIALTIES = "agent_specialties";
        public const string AGENT_STATE = "agent_state";
        public const string AGENT_STATE_TIME = "agent_state_time";
        public const string QUEUE_ID = "queue_id";
        public const string QUEUE_NAME = "queue_name";
        public const string QUEUE_EXTENSION = "queue_extension";
        public const string QUEUE_ALGORITHM = "queue_algorithm";
        public const string QUEUE_ALGORITHM_PARAMS = "queue_algorithm_params";
    }
}
