namespace Fensatix.Interact.Validation
{
	using Fensatix.Interact.Data;
	using Fensatix.Interact.UI.Framework;

	/// <summary>
	/// Class to represent current progress status.
	/// </summary>
	public class ProgressIndicator
	{
		#region Members
		CurrentPhase _phase;
		WispMessage _softphoneMessage;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public ProgressIndicator(CurrentPhase phase)
		{
			Phase = phase;
			PhaseMessage = null;
			State = CurrentState.IN_PROGRESS;
			Results=new Results();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Current phase of initialization
		/// </summary>
		public CurrentPhase Phase { get { return _phase; } set { _phase = value; PhaseMessage = null; } }
		/// <summary>
		/// Current message to be displayed 
    /// as a progress message <see cref="FrameworkInitializer.setPhaseMessage"/>
		/// </summary>
		public string PhaseMessage { get; set; }
		/// <summary>
		/// Current state of the initializing process
		/// </summary>
		public CurrentState State { get; set; }
		/// <summary>
		/// Result Information
		/// </summary>
		public Results Results { get; set; }
		/// <summary>
		/// Error code associated with initialization error
		/// </summary>
		public ErrorCode Code { get { return Results.ErrorCode; } set { Results.ErrorCode = value; } }
    public WispMessage SoftphoneMessage
    {
      get
      {
        return _softphoneMessage;
      }//don't expect anyone else to use it right now.  Keep the ability to control the setting of it, though.
      internal set
      {
        _softphoneMessage = value;
      }
    }

    #endregion

		#region Private Methods
		#endregion

		#region Public Methods
		#endregion
	}
}
