using System;

namespace Fensatix.Interact.Utility
{
	/// <summary>
	/// Modifier keys of a keyboard shortcut (values as the Windows hot key API numbers them).
	/// </summary>
	[Flags]
	public enum ModifierKeys
	{
		None = 0,
		Alt = 1,
		Control = 2,
		Shift = 4,
		Win = 8
	}
}
