/*
 * A drive as IFileSystem returns it; DirectoryEntry.Drive finds one from the path of an entry's
 * root directory.
 */
namespace Selraren.IO.FileSystems {
  public abstract class Drive {
    public abstract string Name { get; }
    public abstract System.IO.DriveType Type { get; }
    public abstract bool IsReady { get; }
    public abstract Directory RootDirectory { get; }
    public abstract string Format { get; }
    public abstract object RawInfo { get; }
  }
}
