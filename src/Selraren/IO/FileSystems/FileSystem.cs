using System.Collections.Generic;

using Selraren.IO.FileSystems.Unix;
using Selraren.IO.FileSystems.Windows;

namespace Selraren.IO.FileSystems {
  /// <summary>
  /// Entry point to the running system's file system: WindowsFileSystem on Windows, UnixFileSystem
  /// elsewhere.
  /// </summary>
  public static class FileSystem {
    private static readonly IFileSystem current = Runtime.IsRunningOnWindows ? (IFileSystem)new WindowsFileSystem() : new UnixFileSystem();

    public static Directory GetDirectory(string path)
    {
      return current.GetDirectory(path);
    }

    public static Drive GetDrive(string path)
    {
      return current.GetDrive(path);
    }

    public static IEnumerable<Drive> GetDrives()
    {
      return current.GetDrives(null);
    }
  }
}
