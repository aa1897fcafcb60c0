using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Selraren.Imaging.Formats.Ico {
  public enum IconSize {
    Normal,
    Small,
  }

  /// <summary>
  /// Icons stored in a Windows .ico, .exe or .dll file, read through the shell. Windows only.
  /// </summary>
  public static class Icon {
    /// <summary>
    /// Extracts up to count icons from index on, as bitmaps; with destroyHandles the shell's icon
    /// handles are released once copied.
    /// </summary>
    public static IEnumerable<Bitmap> Extract(string file, int index, int count, IconSize size, bool destroyHandles)
    {
      var handles = new IntPtr[count];
      var bitmaps = new List<Bitmap>(count);
      int extracted = size == IconSize.Small
        ? (int)ExtractIconEx(file, index, null, handles, (uint)count)
        : (int)ExtractIconEx(file, index, handles, null, (uint)count);

      for (int i = 0; i < Math.Min(extracted, count); i++) {
        if (handles[i] == IntPtr.Zero)
          continue;

        using (var icon = System.Drawing.Icon.FromHandle(handles[i]))
          bitmaps.Add(icon.ToBitmap());

        if (destroyHandles)
          DestroyIcon(handles[i]);
      }

      return bitmaps;
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern uint ExtractIconEx(string file, int index, IntPtr[] large, IntPtr[] small, uint count);

    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr handle);
  }
}
