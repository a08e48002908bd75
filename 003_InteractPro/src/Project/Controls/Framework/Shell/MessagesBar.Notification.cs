using Fensatix.Interact.Phone;

namespace Fensatix.Interact.UI
{
	public partial class MessagesBar
	{
		/// <summary>
		/// Number of new voicemails and faxes the phone last reported for the user's mailbox.
		/// </summary>
		private int NotificationIndicator { get; set; }

		/// <summary>
		/// Reads the phone's message-waiting reports.
		/// </summary>
		private static class Messages
		{
			/// <summary>
			/// The new voicemails and faxes a message update reports (none when it names no mailbox).
			/// </summary>
			public static int GetMyVoicemailsAndFaxes(MessageUpdateEvent e)
			{
				if (e == null || string.IsNullOrEmpty(e.SAID))
					return 0;
				return e.NewMsgs;
			}
		}
	}
}
