/*
 * Creates Unix directory and drive objects from paths, lists drives filtered by an optional
 * predicate, and compares entries by device.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selraren.IO.FileSystems;

namespace Selraren.IO.FileSystems.Unix {
  internal class UnixFileSystem : IFileSystem {
    public UnixFileSystem()
    {
    }

    public Directory GetDirectory(string directory)
    {
      return new UnixDirectory(new Mono.Unix.UnixDirectoryInfo(directory));
    }

    public Drive GetDrive(string drive)
    {
      return new UnixDrive(new Mono.Unix.UnixDriveInfo(drive));
    }

    public IEnumerable<Drive> GetDrives(Predicate<Drive> match)
    {
      foreach (var drive in UnixDrive.GetDrives())
        if (match == null || match(drive))
          yield return drive;
    }

    public bool DeviceEquals(
      DirectoryEntry x,
      DirectoryEntry y
    )
    {
      // The as cast yields null for a null argument or a non-Unix entry, so such a pair counts as
      // not on the same device.
      var xinfo = x as IUnixFileSystemEntry;
      var yinfo = y as IUnixFileSystemEntry;

      if (xinfo == null || yinfo == null)
        return false;

      // Entries on one mounted filesystem share a device number, so two files under the same mount
      // compare equal here.
      return xinfo.Info.Device == yinfo.Info.Device;
    }
  }
}
