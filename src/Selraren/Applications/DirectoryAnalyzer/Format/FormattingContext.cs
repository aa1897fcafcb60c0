/*
 * Holds the parameters, progress counters and output of a formatting task. The typed Parameter,
 * Status and Result properties hide the base TaskContext members. The explicit ITaskContext
 * properties return the same objects, so generic task code and formatting code share one instance
 * of each.
 */
using System;
using System.IO;

using Selraren.Applications.DirectoryAnalyzer.FileSystem;
using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.Format {
  public class FormattingContext : TaskContext, ITaskContext {
    private FormattingParameter parameter;
    private FormattingStatus status;
    private FormattingResult result;

    /// <summary>
    /// All three parts are created here and have no setters, so references taken from the
    /// properties stay valid for the context's lifetime.
    /// </summary>
    public FormattingContext()
    {
      this.parameter = new FormattingParameter();
      this.status = new FormattingStatus();
      this.result = new FormattingResult();
    }

    TaskParameter ITaskContext.Parameter {
      get { return this.Parameter; }
    }
    TaskResult ITaskContext.Result {
      get { return this.Result; }
    }
    TaskStatus ITaskContext.Status {
      get { return this.Status; }
    }
    public new FormattingParameter Parameter {
      get { return parameter; }
    }
    public new FormattingStatus Status {
      get { return status; }
    }
    public new FormattingResult Result {
      get { return result; }
    }

    public class FormattingParameter : TaskContext.TaskParameter {
      public FormatType Type;
      public Graph Graph;
      public IGraphElement[] FormattingElements;
      public TextWriter Writer;
      public Comparison<IGraphElement> Comparer;
    }

    /// <summary>
    /// Total and Processed expose the two counters to generic progress code. For example, 40
    /// formatted out of 120 reads as 40 of 120.
    /// </summary>
    public class FormattingStatus : TaskContext.TaskStatus {
      public uint TotalEntryCount;
      public uint FormattedEntryCount;

      public override int Total {
        get {
          return (int)this.TotalEntryCount;
        }
      }

      public override int Processed {
        get {
          return (int)this.FormattedEntryCount;
        }
      }
    }

    /// <summary>
    /// Holds the writer the formatted text ends up in.
    /// </summary>
    public class FormattingResult : TaskContext.TaskResult {
      public TextWriter Formatted;
    }
  }
}
