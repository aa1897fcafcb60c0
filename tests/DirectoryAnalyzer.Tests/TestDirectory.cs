/*
 * Makes a fresh temporary tree for one test and deletes it, with everything in it, on Dispose.
 */
using System;
using System.IO;

namespace Selraren.Applications.DirectoryAnalyzer.Tests {
  /// <summary>A directory made for one test: big.bin (300000 bytes), sub/a.png (100000) and sub/deep/b.txt (50000).</summary>
  public sealed class TestDirectory : IDisposable {
    /// <summary>
    /// A GUID name keeps repeated or parallel runs from sharing a directory.
    /// </summary>
    public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "da-" + Guid.NewGuid().ToString("N"));

    public TestDirectory()
    {
      // Creating sub/deep also creates sub, so all three files below can be written.
      System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Path, "sub", "deep"));
      System.IO.File.WriteAllBytes(System.IO.Path.Combine(Path, "big.bin"), new byte[300000]);
      System.IO.File.WriteAllBytes(System.IO.Path.Combine(Path, "sub", "a.png"), new byte[100000]);
      System.IO.File.WriteAllBytes(System.IO.Path.Combine(Path, "sub", "deep", "b.txt"), new byte[50000]);
    }

    public void Dispose()
    {
      System.IO.Directory.Delete(Path, true);
    }
  }
}
