using System;
using System.Collections.Generic;

namespace Selraren.IO.FileSystems {
  /// <summary>
  /// One platform's file system; FileSystem picks the one for the running system.
  /// </summary>
  public interface IFileSystem {
    Directory GetDirectory(string directory);
    Drive GetDrive(string drive);
    IEnumerable<Drive> GetDrives(Predicate<Drive> match);
    bool DeviceEquals(DirectoryEntry x, DirectoryEntry y);
  }
}
