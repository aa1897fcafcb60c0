/*
 * Holds the inputs, counters and output of a formatting run, all created together in the
 * constructor and shared with Formatter, which reads the parameter and updates the status. The
 * explicit ITaskContext properties return the same three objects typed as their base classes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.Formatting {
  public class FormattingContext : TaskContext, ITaskContext {
    private FormattingParameter parameter;
    private FormattingStatus    status;
    private FormattingResult    result;

    public FormattingContext()
    {
      parameter = new FormattingParameter();
      status    = new FormattingStatus();
      result    = new FormattingResult();
    }

    public FormattingParameter Parameter {
      get { return parameter; }
    }

    public FormattingStatus Status {
      get { return status; }
    }

    public FormattingResult Result {
      get { return result; }
    }

    // interface ITaskContext
    TaskParameter ITaskContext.Parameter {
      get { return parameter; }
    }

    TaskResult ITaskContext.Result {
      get { return result; }
    }

    TaskStatus ITaskContext.Status {
      get { return status; }
    }

    /// <summary>
    /// Every field starts unset except Comparison, whose null default leaves elements in their
    /// given order; Graph supplies the XML statistics and Writer receives the output.
    /// </summary>
    public class FormattingParameter : TaskParameter {
      public FormatType                      Type;
      public Graph                           Graph;
      public ICollection<IGraphElement>      FormattingElements;
      public TextWriter                      Writer;
      public Comparison<IGraphElement>       Comparison = null; // ソートしない
    }

    public class FormattingStatus : TaskStatus {
      public int TotalEntryCount     = 0;
      public int FormattedEntryCount = 0;

      /// <summary>
      /// Progress comes from the entry counters, so the inherited Percentage is FormattedEntryCount
      /// divided by TotalEntryCount; for example, 3 of 12 gives 0.25.
      /// </summary>
      public override int Total {
        get { return this.TotalEntryCount; }
      }

      public override int Processed {
        get { return this.FormattedEntryCount; }
      }
    }

    public class FormattingResult : TaskResult {
      public TextWriter Formatted;
    }
  }
}
