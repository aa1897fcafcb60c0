/*
 * Holds a read-only scan progress snapshot, fixed at construction, with the directory, its depth,
 * a completion fraction and a status line naming its full path, which a ReportProgressCallback can
 * receive as IProgress.
 */
using System;
using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer {
  public delegate void ReportProgressCallback (IProgress progress);

  public interface IProgress {
    double Percentage {get;}
    string StatusText {get;}
  }

  public class DirectoryTreeScanProgress : IProgress {
    public Directory Directory {get; private set;}
    public int Depth {get; private set;}
    public double Percentage {get; private set;}
    public string StatusText {get; private set;}

    public DirectoryTreeScanProgress (Directory directory, int depth, int index, int count)
    {
      Directory = directory;
      Depth = depth;
      // This is a fraction, not a percent: index 2 with count 8 gives 0.25. Casting both to double
      // keeps the fraction from truncating to zero, so a count of zero yields Infinity or NaN.
      Percentage = (double)index / (double)count;
      StatusText = string.Format ("scanning {0}", directory.FullName);
    }
  }
}
