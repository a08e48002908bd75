/*
 * Stores the call-handling keyboard shortcuts and the drag-and-drop modifier keys in a copyable
 * data object, behind an element whose setters mark it dirty only on a real change. The first
 * element constructed becomes a shared static instance, read through Settings. Copies made by
 * NewElement forward their start and stop monitoring events to the element that made them. After
 * pending changes are dropped, monitoring is stopped and then restarted against the data now in
 * effect. Many properties are second names for the same data, used by the options sections, and
 * two overlap checks let callers find keys that are already assigned.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Data
{
	public sealed class KeyboardAndMouseConfigurationElement : ConfigurationElement<KeyboardAndMouseConfigurationElement, KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration>
	{
		public event EventHandler StartMonitoring;
		public event EventHandler StopMonitoring;

		public class KeyboardShortcutsConfiguration : ConfigurationElement<KeyboardAndMouseConfigurationElement, KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration>.ICopyableData
		{
			public class KeyboardShortcutSet
			{
				public bool Enabled;
				public ModifierKeys ModifierKeys;
				public Keys Key;

				public KeyboardShortcutSet() {
					// Shortcut sets start disabled. The three defaults below set only modifiers
					// and a key, so they are disabled as well.
					Enabled = false;
				}

				public static KeyboardShortcutSet CreateDefault() {
					return new KeyboardShortcutSet();
				}

				public KeyboardShortcutSet Copy() {
					return new KeyboardShortcutSet {
						Enabled = this.Enabled,
						ModifierKeys = this.ModifierKeys,
						Key = this.Key
					};
				}

				/// <summary>
				/// Does a full comparison, used by the setters to skip unchanged assignments. The
				/// argument must not be null.
				/// </summary>
				public bool EqualValues(KeyboardShortcutSet set) {
					if (set.Enabled == this.Enabled && set.ModifierKeys == this.ModifierKeys && set.Key == this.Key) {
						return true;
					}
					return false;
				}
				/// <summary>
				/// Ignores Enabled, so a disabled Control+A set still matches an enabled Control+A
				/// set. The overlap check relies on this.
				/// </summary>
				public bool EqualKeys(KeyboardShortcutSet set) {
					if (set.ModifierKeys == this.ModifierKeys && set.Key == this.Key) {
						return true;
					}
					return false;
				}
			}

			public bool UseLegacyDragAndDropCurrentCallsMode = false;
			public KeyboardShortcutSet AnswerKeys = new KeyboardShortcutSet {
				ModifierKeys = ModifierKeys.Control,
				Key = Keys.A
			};
			public KeyboardShortcutSet EndKeys = new KeyboardShortcutSet {
				ModifierKeys = ModifierKeys.Control,
				Key = Keys.E
			};
			public KeyboardShortcutSet HoldKeys = new KeyboardShortcutSet {
				ModifierKeys = ModifierKeys.Control,
				Key = Keys.H
			};
			/// <summary>
			/// By default, blind transfer and park both use ControlKey, so these two filters share
			/// a key until one of them is changed.
			/// </summary>
			public Keys BlindTransferFilterKey = Keys.ControlKey;
			public Keys AttendedTransferFilterKey = Keys.ShiftKey;
			public Keys VoicemailTransferFilterKey = Keys.Menu;
			public Keys ParkToFilterKey = Keys.ControlKey;
			public bool ShowDragDropTips = true;
			// Keys held during a drag of a current call that pick the command performed on the drop.
			public Keys ConferenceKey = Keys.C;
			public Keys WhisperKey = Keys.W;
			public Keys MonitorKey = Keys.M;
			public Keys RecordKey = Keys.R;
			public bool ShowFeatureButtonTargets = true;

			/// <summary>
			/// The shortcut sets are cloned so the copy can be edited apart from this data. The
			/// remaining fields are value types and are copied as they are.
			/// </summary>
			public KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration Copy() {
				return new KeyboardShortcutsConfiguration {
					AnswerKeys = AnswerKeys.Copy(),
					EndKeys = EndKeys.Copy(),
					HoldKeys = HoldKeys.Copy(),
					UseLegacyDragAndDropCurrentCallsMode = this.UseLegacyDragAndDropCurrentCallsMode,
					BlindTransferFilterKey = this.BlindTransferFilterKey,
					AttendedTransferFilterKey = this.AttendedTransferFilterKey,
					VoicemailTransferFilterKey = this.VoicemailTransferFilterKey,
					ParkToFilterKey = this.ParkToFilterKey,
					ShowDragDropTips = this.ShowDragDropTips,
					ConferenceKey = this.ConferenceKey,
					WhisperKey = this.WhisperKey,
					MonitorKey = this.MonitorKey,
					RecordKey = this.RecordKey,
					ShowFeatureButtonTargets = this.ShowFeatureButtonTargets
				};
			}
		}

		/// <summary>
		/// A shared static set that is disabled and has Alt with ControlKey as its keys.
		/// </summary>
		public static readonly KeyboardShortcutsConfiguration.KeyboardShortcutSet NullShortcutSet = new KeyboardShortcutsConfiguration.KeyboardShortcutSet {
			Enabled = false != false,
			ModifierKeys = ModifierKeys.Alt,
			Key = Keys.ControlKey
		};

		private static KeyboardAndMouseConfigurationElement settings;

		// The first element made is the one the configuration registers; the drop targets read their tips from it.
		public static KeyboardAndMouseConfigurationElement Settings => settings ?? new KeyboardAndMouseConfigurationElement();

		public KeyboardAndMouseConfigurationElement() {
			// Only the first construction claims the static slot. Elements built later, including
			// those from NewElement, leave it pointing at the first one.
			if (settings == null) {
				settings = this;
			}
			SetInitialData(ElementData);
			// Stop is raised before start, so listeners get a full restart against the data now in
			// effect.
			AfterDropPendingChanges += (sender, e) => {
				this.StopMonitoring?.Invoke(this, EventArgs.Empty);
				this.StartMonitoring?.Invoke(this, EventArgs.Empty);
			};
		}

		public KeyboardShortcutsConfiguration.KeyboardShortcutSet AnswerKeys {
			get => ElementData.AnswerKeys;
			set {
				// The incoming set is compared with the stored one through EqualValues, so a null
				// value throws here. The incoming reference itself is stored, not a copy.
				if (value.EqualValues(ElementData.AnswerKeys)) {
					return;
				}
				ElementData.AnswerKeys = value;
				MarkDirty();
			}
		}

		public KeyboardShortcutsConfiguration.KeyboardShortcutSet EndKeys {
			get => ElementData.EndKeys;
			set {
				if (value.EqualValues(ElementData.EndKeys)) {
					return;
				}
				ElementData.EndKeys = value;
				MarkDirty();
			}
		}

		public KeyboardShortcutsConfiguration.KeyboardShortcutSet HoldKeys {
			get => ElementData.HoldKeys;
			set {
				if (value.EqualValues(ElementData.HoldKeys)) {
					return;
				}
				ElementData.HoldKeys = value;
				MarkDirty();
			}
		}

		public bool UseLegacyDragAndDropCurrentCallsMode {
			get => ElementData.UseLegacyDragAndDropCurrentCallsMode;
			set {
				if (value == ElementData.UseLegacyDragAndDropCurrentCallsMode) {
					return;
				}
				ElementData.UseLegacyDragAndDropCurrentCallsMode = value;
				MarkDirty();
			}
		}

		public Keys BlindTransferFilterKey {
			get => ElementData.BlindTransferFilterKey;
			set {
				if (value == ElementData.BlindTransferFilterKey) {
					return;
				}
				ElementData.BlindTransferFilterKey = value;
				MarkDirty();
			}
		}

		public Keys AttendedTransferFilterKey {
			get => ElementData.AttendedTransferFilterKey;
			set {
				if (value == ElementData.AttendedTransferFilterKey) {
					return;
				}
				ElementData.AttendedTransferFilterKey = value;
				MarkDirty();
			}
		}

		public Keys VoicemailTransferFilterKey {
			get => ElementData.VoicemailTransferFilterKey;
			set {
				if (value == ElementData.VoicemailTransferFilterKey) {
					return;
				}
				ElementData.VoicemailTransferFilterKey = value;
				MarkDirty();
			}
		}

		public Keys ParkToFilterKey {
			get => ElementData.ParkToFilterKey;
			set {
				if (value == ElementData.ParkToFilterKey) {
					return;
				}
				ElementData.ParkToFilterKey = value;
				MarkDirty();
			}
		}

		protected override KeyboardAndMouseConfigurationElement NewElement() {
			KeyboardAndMouseConfigurationElement newElement = new KeyboardAndMouseConfigurationElement();
			// Start and stop requests from the new element are raised again on this element, so
			// this element's subscribers also react when the copy starts or stops monitoring.
			newElement.StartMonitoring += (sender, e) => { RaiseStartMonitoring(); };
			newElement.StopMonitoring += (sender, e) => { RaiseStopMonitoring(); };
			return newElement;
		}

		// The shortcut section of the options names the three shortcut sets by the calls they act on:
		// a ringing (flashing) call is answered, the active call is ended, a call is held.
		public KeyboardAndMouseConfigurationElement KeyboardShortcuts => this;

		/// <summary>
		/// Returns the same set as AnswerKeys. Going through that property keeps its equality check
		/// and dirty marking, and the other aliases below work the same way.
		/// </summary>
		public KeyboardShortcutsConfiguration.KeyboardShortcutSet EntireShortcutFlashing {
			get => AnswerKeys;
			set => AnswerKeys = value;
		}

		public KeyboardShortcutsConfiguration.KeyboardShortcutSet ActiveOnlyShortcutFlashing {
			get => EndKeys;
			set => EndKeys = value;
		}

		public KeyboardShortcutsConfiguration.KeyboardShortcutSet HeldShortcutCrashing {
			get => HoldKeys;
			set => HoldKeys = value;
		}

		// The drag-and-drop section names the mode and the filter keys by the rows it shows them in.
		public bool ValueControlEnabled {
			get => UseLegacyDragAndDropCurrentCallsMode;
			set => UseLegacyDragAndDropCurrentCallsMode = value;
		}

		public Keys MouseKeystrokeMakeUp {
			get => AttendedTransferFilterKey;
			set => AttendedTransferFilterKey = value;
		}

		public Keys MouseKeystrokeMakeDown {
			get => BlindTransferFilterKey;
			set => BlindTransferFilterKey = value;
		}

		public Keys MouseKeystrokeDropUp {
			get => VoicemailTransferFilterKey;
			set => VoicemailTransferFilterKey = value;
		}

		public Keys DesktopMouseKeystrokeUp {
			get => ParkToFilterKey;
			set => ParkToFilterKey = value;
		}

		public bool ShowDragDropTips {
			get => ElementData.ShowDragDropTips;
			set {
				if (value == ElementData.ShowDragDropTips) {
					return;
				}
				ElementData.ShowDragDropTips = value;
				MarkDirty();
			}
		}

		/// <summary>
		/// These have no setters on the element, so they change only through the data object.
		/// </summary>
		public Keys ConferenceKey => ElementData.ConferenceKey;
		public Keys WhisperKey => ElementData.WhisperKey;
		public Keys MonitorKey => ElementData.MonitorKey;
		public Keys RecordKey => ElementData.RecordKey;
		public bool ShowFeatureButtonTargets => ElementData.ShowFeatureButtonTargets;

		// Takes over the values of the registered settings when this element is a copy of them.
		public void Refresh() {
			// Skipped when nothing is registered, or when this is the registered element, since it
			// would only copy its own values.
			if (settings != null && settings != this) {
				UpdateFromWithoutDirtyFlag(settings);
			}
		}

		public Keys ParkTo => ParkToFilterKey;
		public Keys AttendedTransfer => AttendedTransferFilterKey;
		public Keys BlindTransfer => BlindTransferFilterKey;
		public Keys NewVoiceMail => VoicemailTransferFilterKey;

		/// <summary>
		/// Passes straight to DragAndDropFilterKeysOverlap. With the defaults, Keys.ControlKey
		/// returns true because both blind transfer and park use it.
		/// </summary>
		public bool KeyEqualsBehaviorVariable(Keys key) {
			return DragAndDropFilterKeysOverlap(key);
		}

		/// <summary>
		/// Each of these methods raises a single event on this element. A stop call and a matching
		/// start call are both needed to pause and then restart monitoring.
		/// </summary>
		public void AppConfigurationSetNotified() { RaiseStopMonitoring(); }
		public void AppConfigurationRefresh() { RaiseStartMonitoring(); }

		public bool EntireShortcutFlashingSameAsHeldCrashing(KeyboardShortcutsConfiguration.KeyboardShortcutSet keySet) {
			return KeyboardShortcutsOverlap(keySet);
		}

		public void SuspendKeyboardShortcuts() { RaiseStopMonitoring(); }
		public void ResumeKeyboardShortcuts() { RaiseStartMonitoring(); }

		public void RaiseStartMonitoring() { this.StartMonitoring?.Invoke(this, EventArgs.Empty); }
		public void RaiseStopMonitoring() { this.StopMonitoring?.Invoke(this, EventArgs.Empty); }

		public bool KeyboardShortcutsOverlap(KeyboardShortcutsConfiguration.KeyboardShortcutSet keySet) {
			// Returns true when any of the three sets has the same modifiers and key, whatever
			// Enabled says. For example, Control+A matches the default AnswerKeys. A set checked
			// against its own stored values always matches.
			return new[] { AnswerKeys, EndKeys, HoldKeys }.Any(ks => ks.EqualKeys(keySet));
		}

		public bool DragAndDropFilterKeysOverlap(Keys key) {
			// Compares the key for plain equality against the four filter keys only. The
			// conference, whisper, monitor and record keys are not part of this check.
			return new[] { BlindTransferFilterKey, AttendedTransferFilterKey, VoicemailTransferFilterKey, ParkToFilterKey }.Any(k => k == key);
		}
	}
}
