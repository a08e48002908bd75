using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.Phone
{
    public partial class Phone
    {
        /// <summary>
        /// What the park list filter knows of this user: the multi-user call groups the phone answers for.
        /// </summary>
        public ParkListPersonalInfo ParkListPersonachInfo
        {
            get
            {
                ServerConfig config = FensatixServerInstance == null ? null : FensatixServerInstance.Config;
                object[] queues = config == null ? null : config.GetObjects(ServerConfigEnums.CallQueues);
                return new ParkListPersonalInfo(queues, QueueAppearances.Values.Concat(ACDAppearances.Values));
            }
        }
    }

    /// <summary>
    /// The park list information of one user: the extensions of the call queues (multi-user call groups)
    /// whose appearances are on the user's phone. Calls parked for one of them are of interest to the user.
    /// </summary>
    public class ParkListPersonalInfo
    {
        public ParkListPersonalInfo(IEnumerable<object> callQueues, IEnumerable<Appearance> groupAppearances)
        {
            List<Appearance> appearances = groupAppearances.Where(a => a != null).ToList();
            MultUserCallGrps = new HashSet<string>(
                (callQueues ?? Enumerable.Empty<object>()).OfType<CallQueue>()
                    .Where(queue => !string.IsNullOrEmpty(queue.Extension)
                        && appearances.Any(a => a.BLFID != null && queue.BLF.matchBase(a.BLFID)))
                    .Select(queue => queue.Extension));
        }

        /// <summary>
        /// Extensions of the multi-user call groups the user belongs to.
        /// </summary>
        public ICollection<string> MultUserCallGrps { get; private set; }
    }
}
