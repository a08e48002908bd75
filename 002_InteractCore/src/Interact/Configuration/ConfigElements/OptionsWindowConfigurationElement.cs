/*
 * Holds the options window's size and which of its sections are expanded, as a copyable data
 * object wrapped by an element that marks itself dirty on change. Sections are stored as a list of
 * id and flag pairs, but callers see them as a dictionary that is rebuilt on every get and set.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Fensatix.Interact.Data
{
	public class OptionsWindowConfigurationElement : ConfigurationElement<OptionsWindowConfigurationElement, OptionsWindowConfigurationElement.OptionsWindowConfiguration>
	{
		public class OptionsWindowConfiguration : ConfigurationElement<OptionsWindowConfigurationElement, OptionsWindowConfigurationElement.OptionsWindowConfiguration>.ICopyableData
		{
			public Size WindowSize = new Size(885, 525);
			public List<SectionExpandedState> ExpandedSections = new List<SectionExpandedState>();

			public OptionsWindowConfiguration() { }

			/// <summary>
			/// Makes a deep copy. Size is a struct, so it copies by value, and each section state
			/// is cloned, so the copy's list shares no entries with this one.
			/// </summary>
			public OptionsWindowConfiguration Copy() {
				OptionsWindowConfiguration newC = new OptionsWindowConfiguration {
					WindowSize = WindowSize,
					ExpandedSections = new List<SectionExpandedState>()
				};
				foreach (var ss in ExpandedSections) {
					newC.ExpandedSections.Add(ss.CopyState());
				}
				return newC;
			}
		}

		public class SectionExpandedState
		{
			public string SectionId;
			public bool IsExpanded;

			public SectionExpandedState() { }

			public SectionExpandedState Copy() {
				return this.CopyState();
			}

			public SectionExpandedState CopyState() {
				return new SectionExpandedState {
					SectionId = this.SectionId,
					IsExpanded = this.IsExpanded
				};
			}
		}

		public OptionsWindowConfigurationElement() {
			SetInitialData(ElementData);
		}

		public Size WindowSize {
			get => ElementData.WindowSize;
			set {
				if (ElementData.WindowSize == value) {
					return;
				}
				ElementData.WindowSize = value;
				MarkDirty();
			}
		}

		public Dictionary<string, bool> ExpandedSections {
			// Builds a new dictionary on every read, so editing it changes nothing until it is
			// assigned back. A duplicate or null SectionId in the list makes ToDictionary throw.
			get => ElementData.ExpandedSections.ToDictionary(ss => ss.SectionId, ss => ss.IsExpanded);
			set {
				// Replaces the whole list and marks the element dirty with no equality check, even
				// when the same entries are assigned again.
				ElementData.ExpandedSections = value.Select(kvp => new SectionExpandedState {
					SectionId = kvp.Key,
					IsExpanded = kvp.Value
				}).ToList();
				MarkDirty();
			}
		}

		protected override OptionsWindowConfigurationElement NewElement() {
			return new OptionsWindowConfigurationElement();
		}
	}
}
