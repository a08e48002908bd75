namespace Fensatix.Interact.Phone
{
	using Fensatix.Interact.Data;
	using Fensatix.Interact.Server;

	/// <summary>
	/// A call as the contact tiles see it: whether it is up, and the extension and user at its other end.
	/// </summary>
	public interface IInteractPhoneCall
	{
		/// <summary>
		/// True if the call is up (connected, held or in conference).
		/// </summary>
		bool IsActive { get; }

		/// <summary>
		/// The system extension at the other end of the call, or null if the other end is not one of ours.
		/// </summary>
		SystemExt Line { get; }

		/// <summary>
		/// The user at the other end of the call, or null if the other end is not a user of the system.
		/// </summary>
		User RemoteUser { get; }
	}

	public partial class CallImpl : IInteractPhoneCall
	{
		/// <inheritdoc />
		SystemExt IInteractPhoneCall.Line => ((IInteractPhoneCall)this).RemoteUser;

		/// <inheritdoc />
		User IInteractPhoneCall.RemoteUser
		{
			get
			{
				string number = CIDNum;
				if (string.IsNullOrEmpty(number) || UserManager.Instance.Users == null)
				{
					return null;
				}
				return UserManager.Instance.Users.Find(user => user.Extension == number);
			}
		}
	}
}
