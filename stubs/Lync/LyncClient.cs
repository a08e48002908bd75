// Stand-in for the Microsoft Lync 2013 client model (Microsoft.Lync.Model): the running client the sync code attaches
// to. It is a plain in-process client, signed in for the life of the process, whose Self keeps the user's published
// presence and raises the change events as the real client does.
using System;

namespace Microsoft.Lync.Model
{
    /// <summary>Sign-in state of the client.</summary>
    public enum ClientState
    {
        SignedOut = 0,
        SignedIn = 2
    }

    /// <summary>What the client can do; Invalid for a client that cannot be used.</summary>
    [Flags]
    public enum LyncClientCapabilityTypes
    {
        Invalid = 0,
        PublishPresence = 0x1
    }

    /// <summary>The client the sync code drives: one per process, reached through GetClient.</summary>
    public sealed class LyncClient
    {
        private static readonly object s_lock = new object();
        private static LyncClient s_client;

        private readonly Self m_self;

        private LyncClient()
        {
            m_self = new Self();
        }

        /// <summary>Returns the running client, starting it on first use.</summary>
        public static LyncClient GetClient()
        {
            lock (s_lock)
            {
                return s_client ?? (s_client = new LyncClient());
            }
        }

        /// <summary>Returns the running client; the in-process client serves side-by-side callers the same way.</summary>
        public static LyncClient GetClient(bool sideBySide)
        {
            return GetClient();
        }

        /// <summary>Raised when the sign-in state changes; this client stays signed in, so it is not raised.</summary>
        public event EventHandler<ClientStateChangedEventArgs> StateChanged;

        /// <summary>The client signs its user in when it starts and keeps them signed in.</summary>
        public ClientState State
        {
            get { return ClientState.SignedIn; }
        }

        /// <summary>This client publishes its user's presence.</summary>
        public LyncClientCapabilityTypes Capabilities
        {
            get { return LyncClientCapabilityTypes.PublishPresence; }
        }

        /// <summary>The signed-in user: their own contact and presence publishing.</summary>
        public Self Self
        {
            get { return m_self; }
        }
    }

    /// <summary>Carries a change of the client's sign-in state.</summary>
    public class ClientStateChangedEventArgs : EventArgs
    {
    }

    /// <summary>Thrown when the client refuses or fails an operation.</summary>
    [Serializable]
    public class LyncClientException : Exception
    {
        public LyncClientException(string message)
            : base(message)
        {
        }
    }
}
