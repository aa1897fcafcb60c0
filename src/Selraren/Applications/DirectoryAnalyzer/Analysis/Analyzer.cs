/*
 * Runs a directory scan described by an AnalysisContext, stores the resulting DirectoryTree in its
 * result, and reports progress through the context's status text and percentage.
 */
using System;

using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer.Analysis {
  public class Analyzer {
    private AnalysisContext context;

    public Analyzer(AnalysisContext context)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      this.context = context;
    }

    public void Analyze()
    {
      context.Status.StatusText = "ディレクトリを解析中";
	
      context.Result.DirectoryTree =
        DirectoryTree.Create(
          context.Parameter.AnalysisDirectory,
          context.Parameter.ScanPredicate,
          delegate(Directory directory, float percentage) {
            context.Status.StatusText = "scanning " + directory.FullName;
            context.Status.AnalyzedPercentage = percentage;
          });

      context.Status.StatusText = "ディレクトリの解析が完了しました";
    }
  }
}
