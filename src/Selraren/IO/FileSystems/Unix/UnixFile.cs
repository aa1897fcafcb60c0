/*
 * Adapts a Mono.Unix file record to the library's File type. Each query is passed to that record,
 * and the file's containing directory is wrapped as a UnixDirectory when Parent or Root is asked
 * for.
 */
using System;
using System.IO;

namespace Selraren.IO.FileSystems.Unix {
  public class UnixFile : File, IUnixFileSystemEntry {
    private Mono.Unix.UnixFileInfo info;

    public override string Name {
      get { return info.Name; }
    }

    public override long Length {
      get { return info.Length; }
    }

    public override bool Exists {
      get { return info.Exists; }
    }

    public override Selraren.IO.FileSystems.Directory Parent {
      // Builds a new UnixDirectory from the file's containing directory on each read.
      get { return new UnixDirectory(info.Directory); }
    }

    public override Selraren.IO.FileSystems.Directory Root {
      // Reaches the root through the containing directory's Root record.
      get { return new UnixDirectory(info.Directory.Root); }
    }

    public override string FullName {
      get { return info.FullName; }
    }

    public override object RawInfo {
      get { return info; }
    }

    Mono.Unix.UnixFileSystemInfo IUnixFileSystemEntry.Info {
      get { return info; }
    }

    internal UnixFile(Mono.Unix.UnixFileInfo fileInfo)
    {
      if (fileInfo == null)
        throw new ArgumentNullException("fileInfo");

      info = fileInfo;
    }

    public override void Refresh()
    {
      info.Refresh();
    }
  }
}
