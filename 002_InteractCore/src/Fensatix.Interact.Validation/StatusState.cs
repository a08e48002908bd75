using Fensatix.Interact.Data;
using System;
using Fensatix.Interact.UI.Framework;

namespace Fensatix.Interact.Validation
{
    /// <summary>
    /// Defines state of Interact as a whole. StatusStates are used to update the status bar and main form.
    /// </summary>
    public class StatusState
    {
        private State m_state;
        private ErrorCode m_errorCode;
        private StateDetails m_stateDetails;

        private WispMessage m_message;

        public StatusState()
            : this(State.Unknown)
        { }

        /// <summary>
        /// Creates a new instance of StatusState.
        /// </summary>
        /// <param name="state">Connection state.</param>
        /// <param name="code">Error code associated with the state.</param>
        public StatusState(State state, ErrorCode code = ErrorCode.NoError)
        {
            State = state;
            Error = code;
            Details = null;
        }

        /// <summary>
        /// Creates a new instance of StatusState.
        /// </summary>
        /// <param name="state">Connection state.</param>
        /// <param name="details">Additional state details.</param>
        public StatusState(State state, StateDetails details)
            : this(state, ErrorCode.NoError)
        {
            Details = details;
        }

        /// <summary>
        /// DataObjects.ErrorCode associated with an interact connection failure.
        /// </summary>
        public ErrorCode Error
        {
            get { return m_errorCode; }
            set { m_errorCode = value; }
        }

        /// <summary>
        /// Connection state.
        /// </summary>
        public virtual State State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// Additional state details.
        /// </summary>
        public StateDetails Details
        {
            get { return m_stateDetails; }
            set { m_stateDetails = value; }
        }

        /// <summary>
        /// Returns a message to display to the user if the current state leads to displaying one.
        /// </summary>
        public WispMessage SoftphoneMessage
        {
            get { return m_message; }
            internal set { m_message = value; }
        }
    }

    public class StateDetails
    {
        private object m_data;
        private StatusDetailType m_type;

        public StateDetails()
            : this(StatusDetailType.Unknown, (object)null)
        { }

        public StateDetails(StatusDetailType type, object theDetails)
        {
            Type = type;
            Data = theDetails;
        }

        public object Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public StatusDetailType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
    }

    public class UpdateStateDetails : StateDetails
    {
        private System.Version m_version;

        public UpdateStateDetails()
            : this(StatusDetailType.UpdateAvailable, (object)null, (System.Version)null)
        { }

        public UpdateStateDetails(StatusDetailType type, object theDetails, System.Version currentVersion)
            : base(type, theDetails)
        {
            CurrentVersion = currentVersion;
        }

        public System.Version CurrentVersion
        {
            get { return m_version; }
            private set { m_version = value; }
        }
    }
}
