/*
 * Exposes the underlying Mono.Unix record of Unix file and directory wrappers.
 */
namespace Selraren.IO.FileSystems.Unix {
  internal interface IUnixFileSystemEntry {
    Mono.Unix.UnixFileSystemInfo Info { get; }
  }
}
