/*
 * Carries the settings, progress counters and output graph for a graphing run. The constructor
 * creates the three parts once, and the typed and the explicit ITaskContext properties both return
 * those same instances. Grapher passes the whole context to the graph builder, and Graph's
 * constructor reads its type and tree from the parameter.
 */
using System;

using Selraren.IO.FileSystems;
using Selraren.Applications.DirectoryAnalyzer.Analysis;

namespace Selraren.Applications.DirectoryAnalyzer.Graphing {
  public class GraphingContext : TaskContext, ITaskContext {
    private GraphingParameter parameter;
    private GraphingStatus    status;
    private GraphingResult    result;

    public GraphingContext()
    {
      parameter = new GraphingParameter();
      status    = new GraphingStatus();
      result    = new GraphingResult();
    }

    public GraphingParameter Parameter {
      get { return parameter; }
    }

    public GraphingStatus Status {
      get { return status; }
    }

    public GraphingResult Result {
      get { return result; }
    }

    //
    // interface ITaskContext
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
    public class GraphingParameter : TaskParameter {
      public GraphType     Type;
      public int           MaxDepth;
      public DirectoryTree DirectoryTree;
      /// <summary>
      /// Entries are compared by size unless a caller replaces this comparison; Type, MaxDepth and
      /// DirectoryTree get no value here, so Type holds its enum's zero value until set.
      /// </summary>
      public Comparison<DirectoryEntry> Comparison = DirectoryEntryComparison.GetComparison(DirectoryEntryCompareMode.BySize);

      public GraphingParameter()
      {
      }
    }

    public class GraphingStatus : TaskStatus {
      /// <summary>
      /// DirectoryTreeの要素数を取得、設定
      /// </summary>
      public int TotalEntryCount   = 0;

      /// <summary>
      /// DirectoryEntryの列挙処理が終わった数
      /// </summary>
      public int GraphedEntryCount = 0;

      /// <summary>
      /// The inherited Percentage is GraphedEntryCount over TotalEntryCount, so progress stays zero
      /// until counts are set, and with both at zero the float division gives NaN.
      /// </summary>
      public override int Total {
        get { return this.TotalEntryCount; }
      }

      public override int Processed {
        get { return this.GraphedEntryCount; }
      }
    }

    public class GraphingResult : TaskResult {
      /// <summary>
      /// グラフ情報を取得、設定
      /// </summary>
      public Graph Graph = null;
    }
  }
}
