using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Selraren.IO {
  /// <summary>
  /// Hands files and folders to the desktop: the shell on Windows, xdg-open elsewhere.
  /// </summary>
  public static class FileManager {
    /// <summary>
    /// Opens the file with its default program.
    /// </summary>
    public static void Open(string path)
    {
      if (Runtime.IsRunningOnWindows)
        Start(path, null);
      else
        Start("xdg-open", Quote(path));
    }

    /// <summary>
    /// Shows the folder in the file manager; with selectInParent, shows its parent folder with the
    /// entry selected where the file manager can select.
    /// </summary>
    public static void Browse(string path, bool selectInParent)
    {
      if (Runtime.IsRunningOnWindows)
        Start("explorer.exe", (selectInParent ? "/select," : string.Empty) + Quote(path));
      else
        Start("xdg-open", Quote(selectInParent ? Path.GetDirectoryName(path.TrimEnd('/')) : path));
    }

    /// <summary>
    /// Opens the shell's properties dialog on Windows; elsewhere, where no such dialog is
    /// common, the file manager at the entry.
    /// </summary>
    public static void ShowProperty(string path)
    {
      if (!Runtime.IsRunningOnWindows) {
        Browse(path, true);
        return;
      }

      var info = new ShellExecuteInfo();

      info.cbSize = Marshal.SizeOf(info);
      info.fMask = SEE_MASK_INVOKEIDLIST;
      info.lpVerb = "properties";
      info.lpFile = path;
      info.nShow = 1;

      if (!ShellExecuteEx(ref info))
        Console.Error.WriteLine("Couldn't show the properties of {0}", path);
    }

    private static string Quote(string path)
    {
      return "\"" + path + "\"";
    }

    private static void Start(string fileName, string arguments)
    {
      try {
        using (Process.Start(new ProcessStartInfo(fileName, arguments ?? string.Empty) { UseShellExecute = Runtime.IsRunningOnWindows })) {
        }
      }
      catch (Exception ex) {
        Console.Error.WriteLine("Couldn't start {0} {1}: {2}", fileName, arguments, ex.Message);
      }
    }

    private const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct ShellExecuteInfo {
      public int cbSize;
      public uint fMask;
      public IntPtr hwnd;
      public string lpVerb;
      public string lpFile;
      public string lpParameters;
      public string lpDirectory;
      public int nShow;
      public IntPtr hInstApp;
      public IntPtr lpIDList;
      public string lpClass;
      public IntPtr hkeyClass;
      public uint dwHotKey;
      public IntPtr hIcon;
      public IntPtr hProcess;
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern bool ShellExecuteEx(ref ShellExecuteInfo info);
  }
}
