/*
 * Adapts a Mono.Unix drive record to the library's Drive type, passing each query to that record.
 * It also lists every drive Mono.Unix reports, wrapping each one lazily as it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selraren.IO.FileSystems;

namespace Selraren.IO.FileSystems.Unix {
  public class UnixDrive : Drive {
    /// <summary>
    /// Never null after construction.
    /// </summary>
    private Mono.Unix.UnixDriveInfo info;

    public static IEnumerable<UnixDrive> GetDrives()
    {
      foreach (var info in Mono.Unix.UnixDriveInfo.GetDrives())
        yield return new UnixDrive(info);
    }

    public override string Name {
      // Reports the volume label as the drive's name.
      get { return info.VolumeLabel; }
    }

    public override System.IO.DriveType Type {
      // Maps the six listed Mono.Unix drive types one-to-one onto System.IO.DriveType; any other
      // value becomes Unknown.
      get {
        switch (info.DriveType) {
          case Mono.Unix.UnixDriveType.Fixed:
            return System.IO.DriveType.Fixed;
          case Mono.Unix.UnixDriveType.CDRom:
            return System.IO.DriveType.CDRom;
          case Mono.Unix.UnixDriveType.Network:
            return System.IO.DriveType.Network;
          case Mono.Unix.UnixDriveType.Removable:
            return System.IO.DriveType.Removable;
          case Mono.Unix.UnixDriveType.Ram:
            return System.IO.DriveType.Ram;
          case Mono.Unix.UnixDriveType.NoRootDirectory:
            return System.IO.DriveType.NoRootDirectory;
          default:
            return System.IO.DriveType.Unknown;
        }
      }
    }

    public override bool IsReady {
      get { return info.IsReady; }
    }

    public override Directory RootDirectory {
      // Builds a new UnixDirectory wrapper on every read.
      get { return new UnixDirectory(info.RootDirectory); }
    }

    public override string Format {
      get { return info.DriveFormat; }
    }

    public override object RawInfo {
      get { return info; }
    }

    internal UnixDrive(Mono.Unix.UnixDriveInfo driveInfo)
    {
      if (driveInfo == null)
        throw new ArgumentNullException("driveInfo");

      info = driveInfo;
    }
  }
}
