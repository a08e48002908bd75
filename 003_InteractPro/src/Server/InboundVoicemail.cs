using System;
using System.IO;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// A voicemail message left for the user: its audio file in the voicemail folder and what the
	/// voicemail list shows of it (who called, when, how long, read or new).
	/// </summary>
	public class InboundVoicemail
	{
		/// <summary>
		/// The callback text delivered with a message (a number or a short note to call back).
		/// </summary>
		public class VoicemailClipInfo
		{
			public VoicemailClipInfo(string body)
			{
				Body = body;
			}

			public string Body { get; private set; }
		}

		public InboundVoicemail(long id, FileInfo audioFile)
		{
			Id = id;
			AudioFile = audioFile;
			UseHandset = true;
		}

		public long Id { get; private set; }

		public FileInfo AudioFile { get; private set; }

		/// <summary>Number of the caller, to call back.</summary>
		public string CallbackNumber { get; set; }

		/// <summary>Name of the caller as found in the contacts, or null.</summary>
		public string CallerName { get; set; }

		/// <summary>When the message was left, in seconds since 1 January 1970 (UTC).</summary>
		public long DurationSeconds { get; set; }

		/// <summary>Length of the recording in milliseconds.</summary>
		public long LengthMs { get; set; }

		public bool IsRead { get; set; }

		/// <summary>Whether the message is played on the handset rather than the speakerphone.</summary>
		public bool UseHandset { get; set; }

		public VoicemailClipInfo ClipInfo { get; set; }

		public DateTime Received
		{
			get { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(DurationSeconds); }
		}
	}
}
