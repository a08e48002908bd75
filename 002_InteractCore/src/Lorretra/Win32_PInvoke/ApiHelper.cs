/*
 * Finds the screen rectangle of a WinForms NotifyIcon by passing its window handle and icon id to
 * Shell_NotifyIconGetRect. NotifyIcon does not expose either value publicly, so the static
 * constructor looks up its non-public fields once by reflection. GetIconBounds reads the fields
 * from the given icon, fills the native identifier struct and converts the returned RECT to a
 * Rectangle. If a field lookup failed, the getters throw InvalidOperationException instead of
 * calling the shell.
 */
namespace App {
internal sealed class NotifyIconHelper
{
  [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "Shell_NotifyIconGetRect", SetLastError = true)]
  private extern static System.Int32 ShellNotifyIconGetRect([System.Runtime.InteropServices.In] ref NotifyIconHelper.NotifyIconIdentifier identifier, out NotifyIconHelper.IconRect iconLocation);

  private static System.Reflection.FieldInfo windowField;
  private static System.Reflection.FieldInfo idField;

  static NotifyIconHelper()
  {
    // Fields that are not found leave these FieldInfo values null, which GetWindowHandle and
    // GetIconId check on every call.
    global::App.NotifyIconHelper.windowField = typeof(global::System.Windows.Forms.NotifyIcon).GetField(global::App.Strings.ReadString(105), (global::System.Reflection.BindingFlags) global::App.ConstantTable.ReadInt(28));
    global::App.NotifyIconHelper.idField = typeof(global::System.Windows.Forms.NotifyIcon).GetField(global::App.Strings.ReadString(118), (global::System.Reflection.BindingFlags) global::App.ConstantTable.ReadInt(32));
  }

  public static global::System.Drawing.Rectangle GetIconBounds(global::System.Windows.Forms.NotifyIcon notifyIcon)
  {
    global::App.NotifyIconHelper.NotifyIconIdentifier identifier;
    global::App.NotifyIconHelper.IconRect iconLocation;
    int  result;
    identifier = new global::App.NotifyIconHelper.NotifyIconIdentifier();
    // The shell reads cbSize to know the structure's layout, so it must equal the marshaled size
    // of the struct.
    identifier.SizeInBytes = global::System.Runtime.InteropServices.Marshal.SizeOf(identifier);
    identifier.WindowHandle = global::App.NotifyIconHelper.GetWindowHandle(notifyIcon);
    identifier.IconId = global::App.NotifyIconHelper.GetIconId(notifyIcon);

    result = global::App.NotifyIconHelper.ShellNotifyIconGetRect(ref identifier, out iconLocation);
    // RECT holds edges, so width and height are differences: Left 100, Top 50, Right 116, Bottom
    // 66 gives Rectangle(100, 50, 16, 16).
    return new global::System.Drawing.Rectangle(iconLocation.Left, iconLocation.Top, iconLocation.Right - iconLocation.Left, iconLocation.Bottom - iconLocation.Top);
  }

  private static global::System.IntPtr GetWindowHandle(global::System.Windows.Forms.NotifyIcon notifyIcon)
  {
    if (global::App.NotifyIconHelper.windowField == null) {
      throw new global::System.InvalidOperationException(global::App.Strings.ReadString(60));
    }
    // The 'as' cast yields null if the field holds something other than a NativeWindow, and that
    // case raises the same exception as a missing field.
    global::System.Windows.Forms.NativeWindow nativeWindow = global::App.NotifyIconHelper.windowField.GetValue(notifyIcon) as global::System.Windows.Forms.NativeWindow;
    if (nativeWindow == null) {
      throw new global::System.InvalidOperationException(global::App.Strings.ReadString(60));
    }
    return nativeWindow.Handle;
  }

  private static int GetIconId(global::System.Windows.Forms.NotifyIcon notifyIcon)
  {
    if (global::App.NotifyIconHelper.idField == null) {
      throw new global::System.InvalidOperationException(global::App.Strings.ReadString(60));
    }
    // The unboxing cast throws InvalidCastException if the field value is not a boxed int.
    return ((int) global::App.NotifyIconHelper.idField.GetValue(notifyIcon));
  }

  /// <summary>
  /// Field order and types mirror NOTIFYICONIDENTIFIER (cbSize, hWnd, uID, guidItem), which struct
  /// sequential layout preserves when marshaled.
  /// </summary>
  private struct NotifyIconIdentifier
  {
    public global::System.Int32 SizeInBytes;
    public global::System.IntPtr WindowHandle;
    public global::System.Int32 IconId;
    public global::System.Guid ItemGuid;
  }

  /// <summary>
  /// Mirrors the Win32 RECT of four 32-bit edges.
  /// </summary>
  private struct IconRect
  {
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
  }
}
}
