using Microsoft.Lync.Model;

namespace Fensatix.Interact.Logic.Sync.Adapters
{
	/// <summary>
	/// Custom lync activity
	/// </summary>
	public class CustomLyncActivity
	{
		#region Public Properties

		/// <summary>
		/// Gets the activity.
		/// </summary>
		/// <value>
		/// The activity.
		/// </value>
		public string Activity { get; private set; }

		/// <summary>
		/// Gets the availability.
		/// </summary>
		/// <value>
		/// The availability.
		/// </value>
		public ContactAvailability Availability { get; private set; }

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public int Id { get; private set; }

		/// <summary>
		/// Gets the name of the activity (the activity text Lync shows).
		/// </summary>
		public string Name => Activity;

		/// <summary>
		/// Gets the description shown in the settings (the activity text).
		/// </summary>
		public string Description => Activity;

		/// <summary>
		/// Gets the index of the custom state in Lync (its identifier).
		/// </summary>
		public int LyncIndex => Id;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomLyncActivity"/> class.
		/// </summary>
		/// <param name="lyncState">State of the lync.</param>
		public CustomLyncActivity(CustomAvailabilityState lyncState)
		{
			Availability = lyncState.Availability;
			Activity = lyncState.Activity;
			Id = lyncState.Id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomLyncActivity" /> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="availability">The availability.</param>
		/// <param name="activity">The activity.</param>
		public CustomLyncActivity(int id, ContactAvailability availability, string activity)
		{
			Id = id;
			Availability = availability;
			Activity = activity;
		}

		#endregion
	}
}
