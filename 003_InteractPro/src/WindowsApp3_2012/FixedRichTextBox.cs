/*
 * Adds a right-click context menu of Cut, Copy, Paste, Delete and Select All to a rich text box.
 * The menu is rebuilt on each right mouse press, and each item's enabled state comes from the
 * selection, the ReadOnly flag and the clipboard at that moment. Copy, Delete and Paste edit the
 * text directly rather than through the base commands. If copying fails, the message names the
 * window that has the clipboard open, found through two user32 calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	public class FixedRichTextBox : RichTextBox
	{
		[DllImport("user32.dll")]
		private static extern IntPtr GetOpenClipboardWindow();

		[DllImport("user32.dll")]
		private static extern int GetWindowText(int hWnd, StringBuilder text, int count);

		public FixedRichTextBox()
		{
		}

		/// <summary>
		/// Setting true then false makes the property go through a real change, so false is applied
		/// to the newly created native control rather than left as an unchanged default.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (!base.AutoWordSelection)
			{
				this.AutoWordSelection = true;
				this.AutoWordSelection = false;
			}
		}

		/// <summary>
		/// Right presses never reach base.OnMouseDown, so MouseDown handlers do not see them. The
		/// new menu is assigned to ContextMenu, which then shows it for this click.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Right)
			{
				base.OnMouseDown(e);
				return;
			}
			ContextMenu contextMenu = new ContextMenu();
			this.addCutMenuItem(contextMenu);
			this.addCopyMenuItem(contextMenu);
			this.addPasteMenuItem(contextMenu);
			this.addDeleteMenuItem(contextMenu);
			contextMenu.MenuItems.Add(new MenuItem("-"));
			this.addSelectAllMenuItem(contextMenu);
			this.ContextMenu = contextMenu;
		}

		private void addCopyMenuItem(Menu menu)
		{
			MenuItem menuItem = new MenuItem("Cop&y");
			menuItem.Click += new EventHandler(this.copyMenuItemClicked);
			menuItem.Enabled = this.isCopyMenuItemEnabled();
			menu.MenuItems.Add(menuItem);
		}

		/// <summary>
		/// Every newline becomes CRLF, so a selection "a\nb" is put on the clipboard as "a\r\nb". A
		/// clipboard failure, such as another window holding it open, is shown in a message box and
		/// does not propagate.
		/// </summary>
		private void copyMenuItemClicked(object sender, EventArgs e)
		{
			if (this.SelectionLength == 0)
			{
				return;
			}
			try
			{
				System.Windows.Forms.Clipboard.Clear();
				System.Windows.Forms.Clipboard.SetText(this.SelectedText.Replace("\n", "\r\n"));
			}
			catch (Exception exception)
			{
				MessageBox.Show(string.Concat(new object[] { exception.Message, Environment.NewLine, Environment.NewLine, "Most recently open clipboard process: ", Environment.NewLine, this.mostRecentClipboardProcess() }));
			}
		}

		private void addCutMenuItem(Menu menu)
		{
			MenuItem menuItem = new MenuItem("Cu&t");
			menuItem.Click += new EventHandler(this.cutMenuItemClicked);
			menuItem.Enabled = this.isCutMenuItemEnabled();
			menu.MenuItems.Add(menuItem);
		}

		private void cutMenuItemClicked(object sender, EventArgs e)
		{
			this.Cut();
		}

		private void addDeleteMenuItem(Menu menu)
		{
			MenuItem menuItem = new MenuItem("Delete");
			menuItem.Click += new EventHandler(this.deleteMenuItemClicked);
			menuItem.Enabled = this.isDeleteMenuItemEnabled();
			menu.MenuItems.Add(menuItem);
		}

		/// <summary>
		/// Rebuilds Text without the selected range. For example, Text "hello" with SelectionStart
		/// 1 and SelectionLength 3 becomes "h" + "o" = "ho".
		/// </summary>
		private void deleteMenuItemClicked(object sender, EventArgs e)
		{
			if (this.SelectionLength == 0)
			{
				return;
			}
			this.Text = string.Concat(this.Text.Substring(0, this.SelectionStart), this.Text.Substring(this.SelectionStart + this.SelectionLength));
		}

		private bool isCopyMenuItemEnabled()
		{
			return this.SelectionLength > 0;
		}

		private bool isCutMenuItemEnabled()
		{
			if (this.SelectionLength > 0)
			{
				// true ^ ReadOnly equals !ReadOnly, so Cut is offered only for an editable box
				// with a selection.
				return true ^ this.ReadOnly;
			}
			return false;
		}

		private bool isDeleteMenuItemEnabled()
		{
			if (this.SelectionLength > 0)
			{
				return true ^ this.ReadOnly;
			}
			return false;
		}

		private bool isPasteMenuItemEnabled()
		{
			if (System.Windows.Forms.Clipboard.ContainsText())
			{
				return true ^ this.ReadOnly;
			}
			return false;
		}

		private bool isSelectAllMenuItemEnabled()
		{
			return this.TextLength > 0;
		}

		/// <summary>
		/// Returns the title of the window that currently has the clipboard open, read into a
		/// 256-character buffer.
		/// </summary>
		private string mostRecentClipboardProcess()
		{
			IntPtr openClipboardWindow = FixedRichTextBox.GetOpenClipboardWindow();
			StringBuilder stringBuilder = new StringBuilder(256);
			FixedRichTextBox.GetWindowText(openClipboardWindow.ToInt32(), stringBuilder, 256);
			return stringBuilder.ToString();
		}

		private void addPasteMenuItem(Menu menu)
		{
			MenuItem menuItem = new MenuItem("Paste");
			menuItem.Click += new EventHandler(this.pasteMenuItemClicked);
			menuItem.Enabled = this.isPasteMenuItemEnabled();
			menu.MenuItems.Add(menuItem);
		}

		/// <summary>
		/// With a selection, the clipboard text replaces the selected range. Otherwise it is
		/// inserted at the caret.
		/// </summary>
		private void pasteMenuItemClicked(object sender, EventArgs e)
		{
			if (!System.Windows.Forms.Clipboard.ContainsText())
			{
				return;
			}
			if (this.SelectionLength > 0)
			{
				this.Text = string.Concat(this.Text.Substring(0, this.SelectionStart), System.Windows.Forms.Clipboard.GetText(System.Windows.Forms.TextDataFormat.Text), this.Text.Substring(this.SelectionStart + this.SelectionLength));
				return;
			}
			this.Text = this.Text.Insert(this.SelectionStart, System.Windows.Forms.Clipboard.GetText(System.Windows.Forms.TextDataFormat.Text));
		}

		private void addSelectAllMenuItem(Menu menu)
		{
			MenuItem menuItem = new MenuItem("Select All");
			menuItem.Click += new EventHandler(this.selectAllMenuItemClicked);
			menuItem.Enabled = this.isSelectAllMenuItemEnabled();
			menu.MenuItems.Add(menuItem);
		}

		private void selectAllMenuItemClicked(object sender, EventArgs e)
		{
			// Selects from index 0 across all TextLength characters.
			this.Select(0, this.TextLength);
		}
	}
}
