using System;
using System.IO;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
	/// <summary>
	/// Where call recordings are saved (configuration node "Recordings").
	/// </summary>
	public sealed class RecordingConfigurationElement : ConfigurationElement<RecordingConfigurationElement, RecordingConfigurationElement.Recordings>
	{
		private static readonly string[] RecordingFilePatterns = { "*.wav", "*.ogg", "*.mp3" };

		public class Recordings : ConfigurationElement<RecordingConfigurationElement, RecordingConfigurationElement.Recordings>.ICopyableData
		{
			public string PathToRecordings;
			public bool RecordAll;

			public Recordings() {
				this.PathToRecordings = string.Empty;
			}

			public RecordingConfigurationElement.Recordings Copy() {
				return new Recordings { PathToRecordings = this.PathToRecordings, RecordAll = this.RecordAll };
			}
		}

		public RecordingConfigurationElement() {
			SetInitialData(ElementData);
		}

		/// <summary>
		/// Folder the recordings are written to.
		/// </summary>
		public string PathToRecordings {
			get => ElementData.PathToRecordings;
			set {
				string path = value ?? string.Empty;
				if (ElementData.PathToRecordings == path) {
					return;
				}
				ElementData.PathToRecordings = path;
				MarkDirty();
			}
		}

		/// <summary>
		/// Whether every call is recorded.
		/// </summary>
		public bool RecordAll {
			get => ElementData.RecordAll;
			set {
				if (ElementData.RecordAll == value) {
					return;
				}
				ElementData.RecordAll = value;
				MarkDirty();
			}
		}

		/// <summary>
		/// Deletes the recordings in the recordings folder (data wipe requested by the server).
		/// </summary>
		public void Wipe() {
			string folder = PathToRecordings;
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) {
				return;
			}

			foreach (string pattern in RecordingFilePatterns) {
				foreach (string file in Directory.GetFiles(folder, pattern)) {
					try {
						File.Delete(file);
					} catch (Exception e) {
						Trace.Instance.TraceWarning("Could not delete recording " + file + ": " + e.Message);
					}
				}
			}
		}

		protected override RecordingConfigurationElement NewElement() {
			return new RecordingConfigurationElement();
		}
	}
}
