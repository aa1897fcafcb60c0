/*
 * Bundles the input, progress and output of a directory scan into one object that Analyzer reads
 * and writes. The constructor creates all three parts once, and the properties only hand them out.
 * The typed properties and the explicit ITaskContext ones therefore return the same instances, the
 * latter typed as the base classes. Callers fill AnalysisParameter before the scan, watch
 * AnalysisStatus during it and read AnalysisResult afterwards.
 */
using System;

using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer.Analysis {
  public class AnalysisContext : TaskContext, ITaskContext {
    private AnalysisParameter parameter;
    private AnalysisStatus    status;
    private AnalysisResult    result;

    public AnalysisContext(Directory analysisDirectory)
    {
      parameter = new AnalysisParameter(analysisDirectory);
      status    = new AnalysisStatus();
      result    = new AnalysisResult();
    }

    public AnalysisParameter Parameter {
      get { return parameter; }
    }

    public AnalysisStatus Status {
      get { return status; }
    }

    public AnalysisResult Result {
      get { return result; }
    }

    //
    // implements for ITaskContext
    //
    TaskParameter ITaskContext.Parameter {
      get { return parameter; }
    }

    TaskResult ITaskContext.Result {
      get { return result; }
    }

    TaskStatus ITaskContext.Status {
      get { return status; }
    }

    //
    // classes for context
    //
    public class AnalysisParameter : TaskParameter {
      private Directory analysisDirectory;

      public Directory AnalysisDirectory {
        get { return this.analysisDirectory; }
      }
      
      /// <summary>
      /// These fields keep their defaults until a caller sets them after construction: depth 0, no
      /// predicate and an empty output path.
      /// </summary>
      public int       AnalysisDepth = 0;
      public Predicate<DirectoryEntry> ScanPredicate = null;
      public string    OutputFile = string.Empty;

      public AnalysisParameter(Directory analysisDirectory)
      {
        this.analysisDirectory = analysisDirectory;
      }
    }

    public class AnalysisStatus : TaskStatus {
      public float     AnalyzedPercentage = 0;

      /// <summary>
      /// Total reports -1 and Processed throws, so Percentage is overridden to return the value set
      /// from the scan callback instead of the base Processed/Total division.
      /// </summary>
      public override int Total {
        get { return -1; }
      }

      public override int Processed {
        get { throw new NotSupportedException(); }
      }

      public override float Percentage {
        get { return this.AnalyzedPercentage; }
      }
    }

    public class AnalysisResult : TaskResult {
      public DirectoryTree DirectoryTree = null;
    }
  }
}
