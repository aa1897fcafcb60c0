/*
 * Wraps a Mono.Unix directory record as the library's Directory type and passes name, size,
 * existence and path queries straight to that record. Each of the three listings reads the raw
 * entries through one shared helper. Regular files become UnixFile and directories become
 * UnixDirectory, and every other kind of entry is dropped before the optional filter runs. If
 * listing fails and the caller gave an exception handler, the handler is told and the listing
 * comes back empty. Parent, Root and child objects are new wrappers on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selraren;
using Selraren.IO.FileSystems;

namespace Selraren.IO.FileSystems.Unix {
  public class UnixDirectory : Directory, IUnixFileSystemEntry {
    /// <summary>
    /// Set only by the constructor and never null; every member reads through it.
    /// </summary>
    private Mono.Unix.UnixDirectoryInfo info;

    public override string Name {
      get { return info.Name; }
    }

    public override long Length {
      get { return info.Length; }
    }

    public override bool Exists {
      get { return info.Exists; }
    }

    /// <summary>
    /// Mono.Unix gives the root itself as its parent, so a directory that is its own parent is the
    /// root, and Parent then returns null.
    /// </summary>
    public override bool IsRoot {
      get { return info.Parent == null || info.Parent.FullName == info.FullName; }
    }

    public override Selraren.IO.FileSystems.Directory Parent {
      get { return IsRoot ? null : new UnixDirectory(info.Parent); }
    }

    public override Selraren.IO.FileSystems.Directory Root {
      get { return new UnixDirectory(info.Root); }
    }

    public override string FullName {
      get { return info.FullName; }
    }

    public override object RawInfo {
      get { return info; }
    }

    /// <summary>
    /// Explicit, so it is reachable only through the interface; UnixFileSystem.DeviceEquals reads
    /// device numbers through it.
    /// </summary>
    Mono.Unix.UnixFileSystemInfo IUnixFileSystemEntry.Info {
      get { return info; }
    }

    internal UnixDirectory(Mono.Unix.UnixDirectoryInfo directoryInfo)
    {
      if (directoryInfo == null)
        throw new ArgumentNullException("directoryInfo");

      info = directoryInfo;
    }

    public override void Refresh()
    {
      info.Refresh();
    }

    private IEnumerable<Mono.Unix.UnixFileSystemInfo> GetFileSystemEntries(
      ScanDirectoryExceptionHandler exceptionHandler
    )
    {
      try {
        return info.GetFileSystemEntries();
      }
      catch (Exception ex) {
        // With no handler the error propagates; with one, the handler gets this directory and the
        // error, and the empty array below ends the listing.
        if (exceptionHandler == null)
          throw ex;

        exceptionHandler(this, ex);
      }

      return EmptyArray< Mono.Unix.UnixFileSystemInfo>.Instance;
    }

    public override IEnumerable<DirectoryEntry> GetEntries(
      ScanDirectoryExceptionHandler exceptionHandler,
      Predicate<DirectoryEntry> match
    )
    {
      // This is an iterator, so the directory is read, and any failure reported, only when
      // enumeration starts, not when GetEntries is called.
      foreach (var innerInfo in GetFileSystemEntries(exceptionHandler)) {
        DirectoryEntry fse = null;

        // Entries for which neither IsRegularFile nor IsDirectory holds are skipped and never
        // reach match.
        if (innerInfo.IsRegularFile)
          fse = new UnixFile(innerInfo as Mono.Unix.UnixFileInfo);
        else if (innerInfo.IsDirectory)
          fse = new UnixDirectory(innerInfo as Mono.Unix.UnixDirectoryInfo);
        else
          continue;

        if (match == null || match(fse))
          yield return fse;
      }
    }

    public override IEnumerable<Selraren.IO.FileSystems.File> GetFiles(
      ScanDirectoryExceptionHandler exceptionHandler,
      Predicate<Selraren.IO.FileSystems.File> match
    )
    {
      foreach (var innerInfo in GetFileSystemEntries(exceptionHandler)) {
        if (!innerInfo.IsRegularFile)
          continue;

        var uf = new UnixFile(innerInfo as Mono.Unix.UnixFileInfo);

        if (match == null || match(uf))
          yield return uf;
      }
    }

    public override IEnumerable<Selraren.IO.FileSystems.Directory> GetDirectories(
      ScanDirectoryExceptionHandler exceptionHandler,
      Predicate<Selraren.IO.FileSystems.Directory> match
    )
    {
      foreach (var innerInfo in GetFileSystemEntries(exceptionHandler)) {
        if (!innerInfo.IsDirectory)
          continue;

        var ud = new UnixDirectory(innerInfo as Mono.Unix.UnixDirectoryInfo);

        if (match == null || match(ud))
          yield return ud;
      }
    }
  }
}
