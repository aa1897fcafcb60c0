using System;
using System.Collections.Generic;

namespace Selraren.IO.FileSystems {
  /// <summary>
  /// Called for a directory whose listing failed; the scan then goes on without its entries.
  /// </summary>
  public delegate void ScanDirectoryExceptionHandler(Directory directory, Exception exception);

  /// <summary>
  /// A file or directory of some file system, as UnixFileSystem or WindowsFileSystem wraps it.
  /// </summary>
  public abstract class DirectoryEntry {
    public abstract string Name { get; }
    public abstract string FullName { get; }
    public abstract long Length { get; }
    public abstract bool Exists { get; }
    public abstract Directory Parent { get; }
    public abstract Directory Root { get; }
    public abstract object RawInfo { get; }

    /// <summary>
    /// The drive whose root directory is this entry's root.
    /// </summary>
    public virtual Drive Drive {
      get { return FileSystem.GetDrive(Root.FullName); }
    }

    public abstract void Refresh();
  }

  public abstract class Directory : DirectoryEntry {
    public abstract bool IsRoot { get; }

    public abstract IEnumerable<DirectoryEntry> GetEntries(ScanDirectoryExceptionHandler exceptionHandler, Predicate<DirectoryEntry> match);
    public abstract IEnumerable<File> GetFiles(ScanDirectoryExceptionHandler exceptionHandler, Predicate<File> match);
    public abstract IEnumerable<Directory> GetDirectories(ScanDirectoryExceptionHandler exceptionHandler, Predicate<Directory> match);
  }

  public abstract class File : DirectoryEntry {
  }
}
