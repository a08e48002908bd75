#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.CPlusPlus;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;

#endregion

namespace Singletons
{
	internal class ContactListPanel : FixedViewportScrollPanel
	{
		public ContactListPanel()
		{
			FlowDirection = FlowDirection.TopDown;
			LayoutStrategy = LayoutStrategy.ByColumn;

			ColumnWidth = Constants.ContactControlWidth;
			List = new List<ContactControlProxy>();
			InitializeToolTip();

			DisplayOrder = DisplayOrder.Encountered;
		}

		private static readonly ContactUnicodeSorter UnicodeSorter = ContactUnicodeSorter.Create();

		private DevComponents.DotNetBar.SuperTooltip ToolTip { get; set; }

		private DisplayOrder DisplayOrder { get; set; }

		private List<ContactControlProxy> List { get; set; }

		internal void SetContacts(List<ContactControlProxy> presenceList)
		{
			List = presenceList;
			DoLayout();
		}

		internal void SetDisplayOrder(DisplayOrder displayOrder)
		{
			if (displayOrder != DisplayOrder)
			{
				DisplayOrder = displayOrder;
				DoLayout();
			}
		}

		internal void ReloadContacts()
		{
			DoLayout();
		}

		private void InitializeToolTip()
		{
			ToolTip = new DevComponents.DotNetBar.SuperTooltip
			{
				DefaultFont = FontHelper.Instance.GetFont(System.Drawing.FontStyle.Regular, FontHelper.StandardFontSize),
				TooltipDuration = 5000,
				HoverDelayMultiplier = 1,
				LicenseKey = StaticUtility.ProductKey,
				MaximumWidth = 200,
				MinimumTooltipSize = new System.Drawing.Size(200, 10)
			};

			ToolTip.BeforeTooltipDisplay += toolTip1_BeforeTooltipDisplay;
		}

		private void toolTip1_BeforeTooltipDisplay(object sender, DevComponents.DotNetBar.SuperTooltipEventArgs e)
		{
			if (sender is DevComponents.DotNetBar.SuperTooltip)
			{
				var sourceControl = e.Source as ContactControl;
				if (sourceControl == null)
				{
					return;
				}
				sourceControl.ForwardTooltip(e);
			}
		}

		private void DoLayout()
		{
			var contacts = SortOrderFunc(List).ToList();
			BeginInvoke((Action)(
				() =>
				{
					SuspendLayout();
					ClearItems();
					foreach (var contact in contacts)
					{
						contact.SetDisplayOrder(DisplayOrder);
						contact.SetToolTip(ToolTip);
						AddItem(contact);
					}
					ResumeLayout(true);
				}));
		}

		private IEnumerable<ContactControlProxy> SortOrderFunc(IEnumerable<ContactControlProxy> list)
		{
			IEnumerable<ContactControlProxy> sortedList = null;
			switch (DisplayOrder)
			{
				case DisplayOrder.FirstLast:
					sortedList = list.OrderBy(CppNameJoiner.GetSortStringForFirstFirst, UnicodeSorter);
					break;
				case DisplayOrder.LastFirst:
					sortedList = list.OrderBy(CppNameJoiner.GetSortStringForLastFirst, UnicodeSorter);
					break;
				case DisplayOrder.Alphabetical:
					sortedList = list.OrderBy(n => n.DisplayName.ToUpperInvariant(), UnicodeSorter).ThenBy(CppNameJoiner.GetSortStringForLastFirst, UnicodeSorter);
					break;
				case DisplayOrder.AlphabeticalByPhone:
					sortedList = list.OrderBy(n => n.PrimaryPhoneNumber == null).ThenBy(n => (n.PrimaryPhoneNumber == null ? null : n.PrimaryPhoneNumber.PhoneNumber) ?? "")
						.ThenBy(CppNameJoiner.GetSortStringForLastFirst, UnicodeSorter);
					break;
			}
			return sortedList;
		}

		protected override void initializeAttributes()
		{
		}

		public void ResetScrollPosition()
		{
			RePopulate(ScrollbarPositionToken.Default);
		}

		public override void SetColorTheme()
		{
			base.SetColorTheme();
			DoLayout();
		}
	}
}
