/*
 * Adapts the System.IO types DriveInfo, DirectoryInfo and FileInfo to the program's file-system
 * model of IFileSystem, Drive, Directory and File. WindowsFileSystem is the entry point: it wraps
 * a path or drive name and lists drives, optionally filtered. Each wrapper holds one System.IO
 * object, forwards its properties to it, and builds a fresh wrapper for a parent, root or child on
 * every access. Directory listings are lazy iterators that pass a listing failure to a handler (or
 * rethrow it) and filter entries with an optional predicate.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Selraren.IO.FileSystems.Windows {
  class WindowsFileSystem : IFileSystem {
    public WindowsFileSystem()
    {
    }

    public Directory GetDirectory(string directory)
    {
      return new WindowsDirectory(new DirectoryInfo(directory));
    }

    public Drive GetDrive(string drive)
    {
      return new WindowsDrive(new DriveInfo(drive));
    }

    public IEnumerable<Drive> GetDrives(Predicate<Drive> match)
    {
      foreach (var drive in WindowsDrive.GetDrives()) {
        // A null match means no filtering, so every drive from WindowsDrive.GetDrives is yielded.
        if (match == null || match(drive))
          yield return drive;
      }
    }

    /// <summary>
    /// Entries count as on the same device only when both drives are WindowsDrive and their names
    /// match ignoring case, so "C:\" and "c:\" are equal; any other drive type gives false.
    /// </summary>
    public bool DeviceEquals(DirectoryEntry x, DirectoryEntry y)
    {
      var xWin = x.Drive as WindowsDrive;
      var yWin = y.Drive as WindowsDrive;

      if (xWin == null || yWin == null)
        return false;

      return String.Equals(xWin.DriveName, yWin.DriveName, StringComparison.OrdinalIgnoreCase);
    }
  }

  public class WindowsDrive : Drive {
    private DriveInfo info;

    public static IEnumerable<WindowsDrive> GetDrives()
    {
      foreach (var info in DriveInfo.GetDrives())
        yield return new WindowsDrive(info);
    }

    public override string Name {
      // Guarded by IsReady so no volume data is read from a drive that is not ready, such as an
      // empty removable drive; Format below follows the same rule.
      get { return info.IsReady ? info.VolumeLabel : String.Empty; }
    }

    public override DriveType Type {
      get { return info.DriveType; }
    }

    public override bool IsReady {
      get { return info.IsReady; }
    }

    public override Directory RootDirectory {
      // Builds a new wrapper on each read, so two reads give distinct objects.
      get { return new WindowsDirectory(info.RootDirectory); }
    }

    public override string Format {
      get { return info.IsReady ? info.DriveFormat : String.Empty; }
    }

    public override object RawInfo {
      get { return info; }
    }

    public string DriveName {
      get { return info.Name; }
    }

    /// <summary>
    /// Rejects null so every property can use info without a check.
    /// </summary>
    internal WindowsDrive(DriveInfo driveInfo)
    {
      if (driveInfo == null)
        throw new ArgumentNullException("driveInfo");

      this.info = driveInfo;
    }
  }

  public class WindowsDirectory : Directory {
    private DirectoryInfo info;

    public override string Name {
      get { return info.Name; }
    }

    public override long Length {
      // Directories always report length 0.
      get { return 0; }
    }

    public override bool Exists {
      get { return info.Exists; }
    }

    public override bool IsRoot {
      // A directory is the root when it has no parent, e.g. "C:\".
      get { return info.Parent == null; }
    }

    public override Directory Parent {
      get { return info.Parent != null ? new WindowsDirectory(info.Parent) : null; }
    }

    public override Directory Root {
      get { return new WindowsDirectory(info.Root); }
    }

    public override string FullName {
      get { return info.FullName; }
    }

    public override object RawInfo {
      get { return info; }
    }

    internal WindowsDirectory(DirectoryInfo directoryInfo)
    {
      if (directoryInfo == null)
        throw new ArgumentNullException("directoryInfo");

      this.info = directoryInfo;
    }

    public override void Refresh()
    {
      info.Refresh();
    }

    public override IEnumerable<DirectoryEntry> GetEntries(ScanDirectoryExceptionHandler exceptionHandler, Predicate<DirectoryEntry> match)
    {
      // Because this is an iterator, the listing call runs on the first MoveNext, not when
      // GetEntries is called, and any failure surfaces then.
      IEnumerable<FileSystemInfo> fsis = null;

      try {
        fsis = this.info.GetFileSystemInfos();
      }
      catch (Exception ex) {
        if (exceptionHandler == null)
          throw ex;

        // The handler gets this directory and the exception; after it returns the sequence ends
        // empty.
        exceptionHandler(this, ex);
        yield break;
      }

      foreach (var fsi in fsis) {
        DirectoryEntry retVal = null;

        // Entries that are neither FileInfo nor DirectoryInfo are skipped.
        var file = fsi as FileInfo;
        if (file == null) {
          var dir = fsi as DirectoryInfo;
          if (dir == null)
            continue;

          retVal = new WindowsDirectory(dir);
        }
        else
          retVal = new WindowsFile(file);

        // The predicate sees the wrapper, not the raw FileSystemInfo.
        if (match != null && !match(retVal))
          continue;

        yield return retVal;
      }
    }

    /// <summary>
    /// Same lazy, handler-then-filter pattern as GetEntries, limited to files.
    /// </summary>
    public override IEnumerable<File> GetFiles(ScanDirectoryExceptionHandler exceptionHandler, Predicate<File> match)
    {
      IEnumerable<FileInfo> fileSystemInfos = null;

      try {
        fileSystemInfos = this.info.GetFiles();
      }
      catch (Exception ex) {
        if (exceptionHandler == null)
          throw ex;

        exceptionHandler(this, ex);
        yield break;
      }

      foreach (var fileInfo in fileSystemInfos) {
        var file = new WindowsFile(fileInfo);

        if (match != null && !match(file))
          continue;

        yield return file;
      }
    }

    /// <summary>
    /// Same pattern again, limited to subdirectories.
    /// </summary>
    public override IEnumerable<Directory> GetDirectories(ScanDirectoryExceptionHandler exceptionHandler, Predicate<Directory> match)
    {
      IEnumerable<DirectoryInfo> dirInfos = null;

      try {
        dirInfos = this.info.GetDirectories();
      }
      catch (Exception ex) {
        if (exceptionHandler == null)
          throw ex;

        exceptionHandler(this, ex);
        yield break;
      }

      foreach (var dirInfo in dirInfos) {
        var dir = new WindowsDirectory(dirInfo);
        
        if (match != null && !match(dir))
          continue;

        yield return dir;
      }
    }
  }

  public class WindowsFile : File {
    private FileInfo info;

    public override string Name {
      get { return info.Name; }
    }

    public override long Length {
      get { return info.Length; }
    }

    public override bool Exists {
      get { return info.Exists; }
    }

    public override Directory Parent {
      // Parent and Root always go through the containing directory of the file.
      get { return new WindowsDirectory(info.Directory); }
    }

    public override Directory Root {
      get { return new WindowsDirectory(info.Directory.Root); }
    }

    public override string FullName {
      get { return info.FullName; }
    }

    public override object RawInfo {
      get { return info; }
    }

    internal WindowsFile(FileInfo fileInfo)
    {
      if (fileInfo == null)
        throw new ArgumentNullException("fileInfo");

      this.info = fileInfo;
    }

    /// <summary>
    /// Re-reads the underlying FileInfo so Exists and Length reflect changes made since the last
    /// read.
    /// </summary>
    public override void Refresh()
    {
      info.Refresh();
    }
  }
}
