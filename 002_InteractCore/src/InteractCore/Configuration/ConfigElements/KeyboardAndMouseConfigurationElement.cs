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
					Enabled = false;
				}

				public KeyboardShortcutSet Copy() {
					return new KeyboardShortcutSet {
						Enabled = this.Enabled,
						ModifierKeys = this.ModifierKeys,
						Key = this.Key
					};
				}

				public bool EqualValues(KeyboardShortcutSet set) {
					if (set.Enabled == this.Enabled && set.ModifierKeys == this.ModifierKeys && set.Key == this.Key) {
						return true;
					}
					return false;
				}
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
			public Keys BlindTransferFilterKey = Keys.ControlKey;
			public Keys AttendedTransferFilterKey = Keys.ShiftKey;
			public Keys VoicemailTransferFilterKey = Keys.Menu;
			public Keys ParkToFilterKey = Keys.ControlKey;

			public KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration Copy() {
				return new KeyboardShortcutsConfiguration {
					AnswerKeys = AnswerKeys.Copy(),
					EndKeys = EndKeys.Copy(),
					HoldKeys = HoldKeys.Copy(),
					UseLegacyDragAndDropCurrentCallsMode = this.UseLegacyDragAndDropCurrentCallsMode,
					BlindTransferFilterKey = this.BlindTransferFilterKey,
					AttendedTransferFilterKey = this.AttendedTransferFilterKey,
					VoicemailTransferFilterKey = this.VoicemailTransferFilterKey,
					ParkToFilterKey = this.ParkToFilterKey
				};
			}
		}

		public static readonly KeyboardShortcutsConfiguration.KeyboardShortcutSet NullShortcutSet = new KeyboardShortcutsConfiguration.KeyboardShortcutSet {
			Enabled = false != false,
			ModifierKeys = ModifierKeys.Alt,
			Key = Keys.ControlKey
		};

		public KeyboardAndMouseConfigurationElement() {
			SetInitialData(ElementData);
			AfterDropPendingChanges += (sender, e) => {
				this.StopMonitoring?.Invoke(this, EventArgs.Empty);
				this.StartMonitoring?.Invoke(this, EventArgs.Empty);
			};
		}

		public KeyboardShortcutsConfiguration.KeyboardShortcutSet AnswerKeys {
			get => ElementData.AnswerKeys;
			set {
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
			newElement.StartMonitoring += (sender, e) => { RaiseStartMonitoring(); };
			newElement.StopMonitoring += (sender, e) => { RaiseStopMonitoring(); };
			return newElement;
		}

		public void RaiseStartMonitoring() { this.StartMonitoring?.Invoke(this, EventArgs.Empty); }
		public void RaiseStopMonitoring() { this.StopMonitoring?.Invoke(this, EventArgs.Empty); }

		public bool KeyboardShortcutsOverlap(KeyboardShortcutsConfiguration.KeyboardShortcutSet keySet) {
			return new[] { AnswerKeys, EndKeys, HoldKeys }.Any(ks => ks.EqualKeys(keySet));
		}

		public bool DragAndDropFilterKeysOverlap(Keys key) {
			return new[] { BlindTransferFilterKey, AttendedTransferFilterKey, VoicemailTransferFilterKey, ParkToFilterKey }.Any(k => k == key);
		}
	}
}
