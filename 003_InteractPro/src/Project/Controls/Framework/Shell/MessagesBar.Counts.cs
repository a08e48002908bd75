using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI
{
	public partial class MessagesBar
	{
		/// <summary>
		/// Counts the voicemails (all and unread) and shows the count in the bar's caption.
		/// </summary>
		private void UpdateMessageCounts()
		{
			VoicemailManager manager = voicemailManager;
			List<InboundVoicemail> messages = manager == null ? new List<InboundVoicemail>() : manager.GetInboundVoiceMessages();
			NumMessagesTotal = messages.Count;
			NumMessagesUnread = messages.Count(message => !message.IsRead);
			this.InvokeIfRequired(UpdateCaption);
		}
	}
}
