using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Utility;
using NAudio.Wave;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// Keeps the user's voicemail messages: downloads them from the server's voicemail service into the user's
	/// voicemail folder (one .wav file a message, named by message id, optionally "id-callbacknumber.wav"), with what the
	/// client remembers of each (read, handset or speakerphone) in an index file beside them. Marking and deleting
	/// a message is done on the server.
	/// Raises <see cref="VoicemailUpdate"/> when the list changed and <see cref="VoicemailCountUpdate"/> with the counts.
	/// </summary>
	public class VoicemailManager
	{
		public delegate void VoicemailCountUpdateHandler(object sender, int numMessages, int numNew, bool voicemailFull);

		public delegate bool VoicemailUpdateHandler(object sender);

		/// <summary>Messages a mailbox holds before it is full.</summary>
		private const int MailboxCapacity = 100;
		private const string IndexFileName = "voicemail.index";
		private const string AudioFilePattern = "*.wav";

		private readonly ServerLoginInfo logonInfo;
		private readonly ContactInfoSource contactInfoSource;
		private readonly string folder;
		private readonly object messagesLock = new object();
		private readonly Dictionary<long, InboundVoicemail> messages = new Dictionary<long, InboundVoicemail>();
		private int downloading;
		private int downloadAgain;
		private bool started;

		public event VoicemailCountUpdateHandler VoicemailCountUpdate;

		public event VoicemailUpdateHandler VoicemailUpdate;

		public VoicemailManager(ServerLoginInfo logonInfo, string serverAddress, ContactInfoSource contactInfoSource, string voicemailFolder)
		{
			if (string.IsNullOrEmpty(voicemailFolder))
			{
				throw new ArgumentException("No voicemail folder is set.", "voicemailFolder");
			}

			this.logonInfo = logonInfo;
			this.contactInfoSource = contactInfoSource;
			string user = logonInfo == null || string.IsNullOrEmpty(logonInfo.User) ? "default" : logonInfo.User;
			folder = Path.Combine(voicemailFolder, SafeName(serverAddress ?? string.Empty), SafeName(user));
			Directory.CreateDirectory(folder);
		}

		/// <summary>
		/// Reads the messages for the first time.
		/// </summary>
		public void Start()
		{
			started = true;
			DownloadVoicemail();
		}

		/// <summary>
		/// Downloads the messages again in the background (the server reported a change of messages); asked while
		/// a download runs, it runs once more after it.
		/// </summary>
		public void DownloadVoicemail()
		{
			if (!started)
			{
				return;
			}
			Interlocked.Exchange(ref downloadAgain, 1);
			if (Interlocked.Exchange(ref downloading, 1) == 1)
			{
				return;
			}

			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					while (Interlocked.Exchange(ref downloadAgain, 0) == 1)
					{
						ReadMessages();
					}
				}
				catch (Exception ex)
				{
					Trace.Instance.TraceError("Unable to read the voicemail folder " + folder, ex);
				}
				finally
				{
					Interlocked.Exchange(ref downloading, 0);
				}
			});
		}

		/// <summary>
		/// The messages, newest first.
		/// </summary>
		public List<InboundVoicemail> GetInboundVoiceMessages()
		{
			lock (messagesLock)
			{
				return messages.Values.OrderByDescending(vm => vm.DurationSeconds).ToList();
			}
		}

		/// <summary>
		/// Plays a message on this PC and marks it read.
		/// </summary>
		public void PlayVoicemail(InboundVoicemail voicemail)
		{
			if (voicemail == null || !voicemail.AudioFile.Exists)
			{
				return;
			}

			voicemail.IsRead = true;
			SaveIndex();
			RaiseCounts();
			MarkVoicemail(voicemail, true);
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					using (var player = new SoundPlayer(voicemail.AudioFile.FullName))
					{
						player.PlaySync();
					}
				}
				catch (Exception ex)
				{
					Trace.Instance.TraceError("Unable to play voicemail " + voicemail.Id, ex);
				}
			});
		}

		/// <summary>
		/// Remembers whether a message is played on the speakerphone or the handset.
		/// </summary>
		public void UpdateVoicemailAudio(InboundVoicemail voicemail, bool isSpeakerphone)
		{
			if (voicemail == null)
			{
				return;
			}

			voicemail.UseHandset = !isSpeakerphone;
			SaveIndex();
		}

		/// <summary>
		/// Marks a message read or new on the server; the messages are downloaded again once it is done.
		/// </summary>
		public void MarkVoicemail(InboundVoicemail voicemail, bool read)
		{
			SendChange(new VoicemailRequest(VoicemailRequest.MarkMethod) { Ids = new[] { voicemail.Id }, Read = read });
		}

		/// <summary>
		/// Deletes a message on the server; the messages are downloaded again once it is done.
		/// </summary>
		public void DeleteVoicemail(InboundVoicemail voicemail)
		{
			SendChange(new VoicemailRequest(VoicemailRequest.DeleteMethod) { Ids = new[] { voicemail.Id } });
		}

		private void SendChange(VoicemailRequest request)
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				if (request.Send(logonInfo) == InvokeResult.Success)
				{
					DownloadVoicemail();
				}
			});
		}

		/// <summary>
		/// Lists the messages on the server and brings the folder in line with them: the recording of a message
		/// not yet here is downloaded, the recording of a message the server no longer holds is removed.
		/// Null when the server could not be asked.
		/// </summary>
		private Dictionary<long, VoicemailRequest.Message> DownloadMessages()
		{
			var list = new VoicemailRequest(VoicemailRequest.ListMethod);
			if (list.Send(logonInfo) != InvokeResult.Success)
			{
				return null;
			}

			var listed = (list.Results.Voicemails ?? new List<VoicemailRequest.Message>()).ToDictionary(vm => vm.Id);
			var present = new HashSet<long>();
			foreach (FileInfo file in new DirectoryInfo(folder).GetFiles(AudioFilePattern))
			{
				long id;
				if (!long.TryParse(Path.GetFileNameWithoutExtension(file.Name).Split('-')[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
				{
					continue;
				}
				if (listed.ContainsKey(id))
				{
					present.Add(id);
				}
				else
				{
					file.Delete();
				}
			}

			foreach (VoicemailRequest.Message message in listed.Values.Where(vm => !present.Contains(vm.Id)))
			{
				var audio = new VoicemailRequest(VoicemailRequest.AudioMethod) { Id = message.Id };
				if (audio.Send(logonInfo) != InvokeResult.Success || audio.Results.Audio == null)
				{
					continue;
				}
				string name = string.IsNullOrEmpty(message.CallerNumber) ? message.Id.ToString(CultureInfo.InvariantCulture)
					: message.Id.ToString(CultureInfo.InvariantCulture) + "-" + SafeName(message.CallerNumber);
				File.WriteAllBytes(Path.Combine(folder, name + ".wav"), Convert.FromBase64String(audio.Results.Audio));
			}
			return listed;
		}

		private void ReadMessages()
		{
			Dictionary<long, VoicemailRequest.Message> listed = DownloadMessages();
			Dictionary<long, string[]> index = ReadIndex();
			var found = new Dictionary<long, InboundVoicemail>();
			foreach (FileInfo file in new DirectoryInfo(folder).GetFiles(AudioFilePattern))
			{
				InboundVoicemail vm = CreateVoicemail(file, index);
				if (vm != null && !found.ContainsKey(vm.Id))
				{
					found.Add(vm.Id, vm);
				}
			}

			bool changed;
			lock (messagesLock)
			{
				changed = found.Count != messages.Count || found.Keys.Any(id => !messages.ContainsKey(id));
				foreach (InboundVoicemail vm in found.Values)
				{
					InboundVoicemail known;
					if (messages.TryGetValue(vm.Id, out known))
					{
						vm.IsRead = known.IsRead;
						vm.UseHandset = known.UseHandset;
						vm.CallerName = vm.CallerName ?? known.CallerName;
					}
					VoicemailRequest.Message message;
					if (listed != null && listed.TryGetValue(vm.Id, out message))
					{
						changed |= known == null || known.IsRead != message.Read;
						vm.IsRead = message.Read;
						vm.CallerName = string.IsNullOrEmpty(message.CallerName) ? vm.CallerName : message.CallerName;
						vm.DurationSeconds = message.Received;
					}
				}
				messages.Clear();
				foreach (InboundVoicemail vm in found.Values)
				{
					messages.Add(vm.Id, vm);
				}
			}

			if (changed)
			{
				SaveIndex();
				LookUpCallers(found.Values.Where(vm => vm.CallerName == null).ToList());
				VoicemailUpdate?.Invoke(this);
			}
			RaiseCounts();
		}

		private static InboundVoicemail CreateVoicemail(FileInfo file, Dictionary<long, string[]> index)
		{
			string name = Path.GetFileNameWithoutExtension(file.Name);
			string[] parts = name.Split(new[] { '-' }, 2);
			long id;
			if (!long.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
			{
				return null;
			}

			var vm = new InboundVoicemail(id, file)
			{
				CallbackNumber = parts.Length > 1 ? parts[1] : string.Empty,
				DurationSeconds = (long)(file.CreationTimeUtc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds,
				LengthMs = ReadLengthMs(file)
			};

			string[] entry;
			if (index.TryGetValue(id, out entry))
			{
				vm.CallbackNumber = string.IsNullOrEmpty(entry[1]) ? vm.CallbackNumber : entry[1];
				vm.DurationSeconds = long.Parse(entry[2], CultureInfo.InvariantCulture);
				vm.IsRead = entry[3] == "1";
				vm.UseHandset = entry[4] == "1";
				vm.ClipInfo = string.IsNullOrEmpty(entry[5]) ? null : new InboundVoicemail.VoicemailClipInfo(entry[5]);
			}
			return vm;
		}

		private static long ReadLengthMs(FileInfo file)
		{
			try
			{
				using (var reader = new WaveFileReader(file.FullName))
				{
					return (long)reader.TotalTime.TotalMilliseconds;
				}
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceWarning("Voicemail " + file.Name + " is not a readable wave file: " + ex.Message);
				return 0;
			}
		}

		private void LookUpCallers(List<InboundVoicemail> unnamed)
		{
			if (contactInfoSource == null)
			{
				return;
			}

			foreach (InboundVoicemail vm in unnamed.Where(vm => !string.IsNullOrEmpty(vm.CallbackNumber)))
			{
				InboundVoicemail message = vm;
				contactInfoSource.FindMatchingInfoInContacts(message.CallbackNumber, string.Empty, info =>
				{
					if (info == null || string.IsNullOrEmpty(info.Name))
					{
						return;
					}
					message.CallerName = info.Name;
					VoicemailUpdate?.Invoke(this);
				});
			}
		}

		private void RaiseCounts()
		{
			int total, unread;
			lock (messagesLock)
			{
				total = messages.Count;
				unread = messages.Values.Count(vm => !vm.IsRead);
			}
			VoicemailCountUpdate?.Invoke(this, total, unread, total >= MailboxCapacity);
		}

		// id, callback number, received (unix seconds), read, handset, callback text: one message a line
		private Dictionary<long, string[]> ReadIndex()
		{
			var index = new Dictionary<long, string[]>();
			string path = Path.Combine(folder, IndexFileName);
			if (!File.Exists(path))
			{
				return index;
			}

			foreach (string line in File.ReadAllLines(path))
			{
				string[] entry = line.Split('\t');
				long id;
				if (entry.Length == 6 && long.TryParse(entry[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
				{
					index[id] = entry;
				}
			}
			return index;
		}

		private void SaveIndex()
		{
			List<string> lines;
			lock (messagesLock)
			{
				lines = messages.Values.Select(vm => string.Join("\t",
					vm.Id.ToString(CultureInfo.InvariantCulture),
					vm.CallbackNumber ?? string.Empty,
					vm.DurationSeconds.ToString(CultureInfo.InvariantCulture),
					vm.IsRead ? "1" : "0",
					vm.UseHandset ? "1" : "0",
					vm.ClipInfo == null ? string.Empty : vm.ClipInfo.Body.Replace('\t', ' '))).ToList();
			}

			try
			{
				File.WriteAllLines(Path.Combine(folder, IndexFileName), lines);
			}
			catch (IOException ex)
			{
				Trace.Instance.TraceError("Unable to save the voicemail index", ex);
			}
		}

		private static string SafeName(string name)
		{
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				name = name.Replace(c, '_');
			}
			return name.Length == 0 ? "_" : name;
		}
	}
}
