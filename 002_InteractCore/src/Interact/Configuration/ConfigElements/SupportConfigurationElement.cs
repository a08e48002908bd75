/*
 * Keeps the support contact details and the collection switch in a copyable data object behind an
 * element. Each setter marks the element dirty and raises SupportOptionsChanged, but only when the
 * value actually changes. The event also fires when pending changes are dropped and the collection
 * setting in them differs from the current one.
 */
using System;

namespace Fensatix.Interact.Data
{
	public sealed class SupportConfigurationElement : ConfigurationElement<SupportConfigurationElement, SupportConfigurationElement.SupportConfiguration>
	{

		public class SupportConfiguration : ConfigurationElement<SupportConfigurationElement, SupportConfigurationElement.SupportConfiguration>.ICopyableData
		{
			public bool CollectionEnabled;
			public string ContactName;
			public string ContactEmail;
			public string ResellerEmail;

			/// <summary>
			/// The strings start empty rather than null, so readers and the setters' equality
			/// checks see a real value from the first use.
			/// </summary>
			public SupportConfiguration() {
				this.CollectionEnabled = false;
				this.ContactName = string.Empty;
				this.ContactEmail = string.Empty;
				this.ResellerEmail = string.Empty;
			}

			public SupportConfigurationElement.SupportConfiguration Copy() {
				return new SupportConfiguration {
					CollectionEnabled = this.CollectionEnabled,
					ContactName = this.ContactName,
					ContactEmail = this.ContactEmail,
					ResellerEmail = this.ResellerEmail,
				};
			}
		}

		public event EventHandler SupportOptionsChanged;

		public SupportConfigurationElement() {
			SetInitialData(ElementData);
			// Only CollectionEnabled is compared here. If the data handed over when pending
			// changes are dropped has a different flag, listeners are told; differing contact
			// fields raise nothing.
			this.BeforeDropPendingChanges += (sender, configData) => {
				if (configData.CollectionEnabled == this.CollectionEnabled) {
					return;
				}
				this.SupportOptionsChanged?.Invoke(this, EventArgs.Empty);
			};
		}

		public bool CollectionEnabled {
			get => ElementData.CollectionEnabled;
			set {
				if (ElementData.CollectionEnabled == value) {
					return;
				}

				ElementData.CollectionEnabled = value;
				// In each of the four setters the dirty mark comes before the event, so both
				// happen for every real change.
				MarkDirty();
				SupportOptionsChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		public string ContactName {
			get => ElementData.ContactName;
			set {
				// String == compares by value, so assigning an equal string does nothing. A null
				// value differs from the empty default and counts as a change.
				if (ElementData.ContactName == value) {
					return;
				}

				ElementData.ContactName = value;
				MarkDirty();
				SupportOptionsChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		public string ContactEmail {
			get => ElementData.ContactEmail;
			set {
				if (ElementData.ContactEmail == value) {
					return;
				}

				ElementData.ContactEmail = value;
				MarkDirty();
				SupportOptionsChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		public string ResellerEmail {
			get => ElementData.ResellerEmail;
			set {
				if (ElementData.ResellerEmail == value) {
					return;
				}

				ElementData.ResellerEmail = value;
				MarkDirty();
				SupportOptionsChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override SupportConfigurationElement NewElement() {
			return new SupportConfigurationElement();
		}
	}
}
