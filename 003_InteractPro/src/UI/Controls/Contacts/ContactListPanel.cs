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
	internal class ContactListPanel : FixedViewportScrollPanel, IMessageFilter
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
			IEnumerable<ContactControlProxy> sortedList = list;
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
				case DisplayOrder.SortedAlpha:
					sortedList = list.OrderBy(n => n.DisplayName.ToUpperInvariant(), UnicodeSorter);
					break;
				case DisplayOrder.GroupsSortedAlphaPersonsSortedAlpha:
					sortedList = list.OrderBy(n => (n.Contact?.Group).ToString()).ThenBy(n => n.DisplayName.ToUpperInvariant(), UnicodeSorter);
					break;
				case DisplayOrder.GroupsSortedAlphaPersonsPersonal:
					sortedList = list.OrderBy(n => (n.Contact?.Group).ToString());
					break;
				case DisplayOrder.CompanySortedAlphaCompanySortedAlpha:
				case DisplayOrder.CompanySortedAlphaPersonsSortedAlpha:
					sortedList = list.OrderBy(n => string.IsNullOrEmpty(n.Contact?.Organization)).ThenBy(n => (n.Contact?.Organization ?? string.Empty).ToUpperInvariant(), UnicodeSorter)
						.ThenBy(n => n.DisplayName.ToUpperInvariant(), UnicodeSorter);
					break;
			}
			return sortedList;
		}

		protected override void initializeAttributes()
		{
		}

		/// <summary>
		/// The tile under a drag, marked as the drop target.
		/// </summary>
		private ContactControl dropIndicatorControl;

		private int itemHeight;

		/// <summary>
		/// The height of a row of the list (section headings are as tall as a contact row).
		/// </summary>
		internal int ItemHeight
		{
			get { return itemHeight; }
			set
			{
				itemHeight = value;
				content.SectionHeadingHeight = value;
			}
		}

		/// <summary>
		/// The tile at the screen point, or null.
		/// </summary>
		internal ScrollPanelItem GetProxyAt(System.Drawing.Point screenPoint)
		{
			return GetItemAt(screenPoint);
		}

		/// <summary>
		/// Marks the tile at the screen point as the drop target.
		/// </summary>
		internal void ShowDropIndicator(System.Drawing.Point screenPoint)
		{
			ContactControl control = GetControlAt(screenPoint) as ContactControl;
			if (ReferenceEquals(control, dropIndicatorControl))
			{
				return;
			}
			ClearDropIndicator();
			dropIndicatorControl = control;
			dropIndicatorControl?.ShowDropIndicator(true);
		}

		/// <summary>
		/// Removes the drop target mark.
		/// </summary>
		internal void ClearDropIndicator()
		{
			if (dropIndicatorControl != null && !dropIndicatorControl.IsDisposed)
			{
				dropIndicatorControl.ShowDropIndicator(false);
			}
			dropIndicatorControl = null;
		}

		/// <summary>
		/// The width of a column of contacts.
		/// </summary>
		private int ColumnWidth
		{
			set { content.MinimumColumnWidth = value; }
		}

		private void ClearItems()
		{
			Clear();
		}

		private void AddItem(ContactControlProxy contact)
		{
			Add(contact);
		}

		/// <summary>
		/// Lays the contacts out again and scrolls to the position.
		/// </summary>
		private void RePopulate(ScrollbarPositionToken position)
		{
			DoLayout();
			restoreScrollbarPositionFromToken(position);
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

		private const int WM_MOUSEWHEEL = 0x020A;

		/// <summary>
		/// The mouse is over the list: from now on the wheel turns over it scroll it, wherever the focus is.
		/// </summary>
		internal void TakeMouseWheel(object sender, EventArgs e)
		{
			Application.RemoveMessageFilter(this);
			Application.AddMessageFilter(this);
		}

		public bool PreFilterMessage(ref System.Windows.Forms.Message m)
		{
			if (m.Msg != WM_MOUSEWHEEL || IsDisposed || !Visible || !vertDisplayScroll || !ClientRectangle.Contains(PointToClient(MousePosition)))
			{
				return false;
			}
			DoMouseWheel(this, new MouseEventArgs(MouseButtons.None, 0, 0, 0, (short)((long)m.WParam >> 16)));
			return true;
		}
	}
}

namespace Singletons
{
	/// <summary>
	/// Values shared by the panels that show a DotNetBar tooltip.
	/// </summary>
	internal static class StaticUtility
	{
		/// <summary>
		/// The key the tooltip component is given (the same table entry the logon form's tooltip uses).
		/// </summary>
		public static string ProductKey => App.Strings.ReadString(13373);
	}

	/// <summary>
	/// Makes the sorter of contact names.
	/// </summary>
	internal static class ContactUnicodeSorterFactory
	{
		extension(ContactUnicodeSorter)
		{
			public static ContactUnicodeSorter Create() => new ContactUnicodeSorter();
		}
	}
}
