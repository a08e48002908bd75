using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Fensatix.Interact.Utility
{
	/// <summary>
	/// Data of a global hot key press.
	/// </summary>
	public class KeyPressedEventArgs : EventArgs
	{
		public KeyPressedEventArgs(ModifierKeys modifier, Keys key)
		{
			Modifier = modifier;
			Key = key;
		}

		public ModifierKeys Modifier { get; }

		public Keys Key { get; }
	}

	/// <summary>
	/// A system-wide hot key: registers key combinations with Windows (RegisterHotKey) on a
	/// message-only window and raises <see cref="KeyPressed"/> when one is pressed in any application.
	/// </summary>
	public sealed class KeyboardHook : IDisposable
	{
		private const int WM_HOTKEY = 0x0312;

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		private readonly HotKeyWindow window = new HotKeyWindow();
		private int currentId;

		public KeyboardHook()
		{
			window.KeyPressed += (sender, e) => KeyPressed?.Invoke(this, e);
		}

		/// <summary>Raised when a registered hot key is pressed.</summary>
		public event EventHandler<KeyPressedEventArgs> KeyPressed;

		public static KeyboardHook CreateKeyboardHook()
		{
			return new KeyboardHook();
		}

		/// <summary>
		/// Registers the key combination; throws when Windows refuses it (e.g. another application owns it).
		/// </summary>
		public void RegisterHotKey(ModifierKeys modifier, Keys key)
		{
			currentId++;
			bool registered;
			try
			{
				registered = RegisterHotKey(window.Handle, currentId, (uint)modifier, (uint)key);
			}
			catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
			{
				// off Windows (Mono) there is no user32 to register system-wide hot keys with; the client goes on without them
				return;
			}
			if (!registered)
			{
				throw new InvalidOperationException("Could not register the hot key " + modifier + "+" + key + " (error " + Marshal.GetLastWin32Error() + ").");
			}
		}

		public void Dispose()
		{
			try
			{
				for (int i = currentId; i > 0; i--)
				{
					UnregisterHotKey(window.Handle, i);
				}
			}
			catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
			{
				// off Windows (Mono) no hot key was registered
			}

			window.Dispose();
		}

		/// <summary>
		/// The window that receives the WM_HOTKEY messages.
		/// </summary>
		private sealed class HotKeyWindow : Control
		{
			public HotKeyWindow()
			{
				CreateHandle();
			}

			public event EventHandler<KeyPressedEventArgs> KeyPressed;

			protected override void WndProc(ref Message m)
			{
				base.WndProc(ref m);

				if (m.Msg == WM_HOTKEY)
				{
					var key = (Keys)(((int)m.LParam >> 16) & 0xFFFF);
					var modifier = (ModifierKeys)((int)m.LParam & 0xFFFF);
					KeyPressed?.Invoke(this, new KeyPressedEventArgs(modifier, key));
				}
			}

		}
	}
}
