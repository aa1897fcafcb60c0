/*
 * Abstract base for file-system entries: it wraps a FileSystemInfo and leaves the name, path,
 * size, existence and parent to subclasses. ToString combines them, e.g. "a.txt (1.46kB,
 * 'C:\a.txt')".
 */
using System;

namespace Selraren.Applications.DirectoryAnalyzer.FileSystem
{
  public abstract class Entry
  {
    private System.IO.FileSystemInfo info;

    public abstract string FullName { get; }
    public abstract string Name { get; }
    public abstract Size Size { get; }
    public abstract bool Exists { get; }
    public abstract Directory Parent { get; }

    /// <summary>
    /// Rejecting null here lets every subclass cast Info without a null check.
    /// </summary>
    protected Entry(System.IO.FileSystemInfo info)
    {
      if(info == null)
        throw new ArgumentNullException("info");

      this.info = info;
    }

    public System.IO.FileSystemInfo Info
    {
      get
      {
        return info;
      }
    }

    public override string ToString()
    {
      return String.Format("{0} ({1}B, '{2}')", Name, Size, FullName);
    }
  }
}
