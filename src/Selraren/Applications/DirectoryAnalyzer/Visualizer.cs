/*
 * Runs a directory through four stages: analysis, graphing, rendering and formatting. Each stage
 * is a delegate paired by index with a preparer that returns that stage's context. When asked, the
 * preparer copies the previous stage's result into the context's parameter. The contexts are
 * created once and kept, so the methods that run one stage reuse results left by earlier calls.
 * While a stage runs, Status exposes that stage's status object, and TaskTotal, TaskCompleted and
 * IsCompleted report how far the current run has got.
 */
using System;
using System.Diagnostics;
using System.Threading;

using Selraren;
using Selraren.IO.FileSystems;
using Selraren.Applications.DirectoryAnalyzer.Analysis;
using Selraren.Applications.DirectoryAnalyzer.Graphing;
using Selraren.Applications.DirectoryAnalyzer.Rendering;
using Selraren.Applications.DirectoryAnalyzer.Formatting;

namespace Selraren.Applications.DirectoryAnalyzer {
  public class Visualizer {
    /// <summary>
    /// Returns the context for a stage; resetParameter decides whether the previous stage's output
    /// is copied into it first.
    /// </summary>
    private delegate ITaskContext PrepareTaskContext(bool resetParameter);
    private delegate void TaskStart(ITaskContext context);

    /// <summary>
    /// Indices 0 to 3 are analysis, graphing, rendering and formatting, and must line up with
    /// taskContextPreparer.
    /// </summary>
    private TaskStart[] tasks;
    private PrepareTaskContext[] taskContextPreparer;
    private bool isCompleted;
    private int taskTotal;
    private int taskCompleted;
    /// <summary>
    /// Points at the running stage's status object during its main call and is null between stages.
    /// </summary>
    private TaskContext.TaskStatus status;
    private readonly AnalysisContext analysisContext;
    private readonly GraphingContext graphingContext;
    private readonly RenderingContext renderingContext;
    private readonly FormattingContext formattingContext;

    public bool IsCompleted {
      get { return isCompleted; }
    }

    public TaskContext.TaskStatus Status {
      get { return status; }
    }

    public AnalysisContext AnalysisContext {
      get { return analysisContext; }
    }

    public GraphingContext GraphingContext {
      get { return graphingContext; }
    }

    public RenderingContext RenderingContext {
      get { return renderingContext; }
    }

    public FormattingContext FormattingContext {
      get { return formattingContext; }
    }

    public int TaskTotal {
      get { return taskTotal; }
    }

    public int TaskCompleted {
      get { return taskCompleted; }
    }

    /// <summary>
    /// The analysis context gets the directory here; the others receive their inputs later from the
    /// preparers.
    /// </summary>
    public Visualizer(Directory directory)
    {
      isCompleted = false;

      analysisContext = new AnalysisContext(directory);
      graphingContext = new GraphingContext();
      renderingContext = new RenderingContext();
      formattingContext = new FormattingContext();

      InitializeTasks();
    }

    private void InitializeTasks()
    {
      tasks = new TaskStart[] {
        delegate(ITaskContext context) {
          var analysisContext = context as AnalysisContext;
          Console.Write("Analyzing directory... ");

          var analyzer = new Analyzer(analysisContext);
          // Exposed before Analyze runs so progress can be read while it works.
          status = analysisContext.Status;
          analyzer.Analyze();
          status = null;

          var entries = analysisContext.Result.DirectoryTree.TotalEntryCount;
          // The entry count is passed as both done and total, so the progress line shows
          // completion.
          ConsoleUtils.WriteProgress(entries, entries);
          Console.WriteLine();
          Console.WriteLine("Entries in this directory: {0}", entries);
          Console.WriteLine("Deepest directory depth: {0}", analysisContext.Result.DirectoryTree.MaxDepth);
        },
        delegate(ITaskContext context) {
          var graphingContext = context as GraphingContext;
          Console.Write("Calculating directory sizes(It might take a while)... ");
          context.Status.StatusText = "全体のサイズを計算中(少し時間がかかります)";
          status = graphingContext.Status;

          // Computed and printed before the graph is built; the format shows an SI-prefixed size
          // and the exact byte count.
          var directorySize = graphingContext.Parameter.DirectoryTree.GetTotalFileSize();

          Console.WriteLine();
          Console.WriteLine(string.Format(Selraren.Formats.SIPrefixFormat.InvariantInfo, "Directory size: {0:F} ({0:N0} bytes)", directorySize));
          Console.Write("Generating graph... ");

          var grapher = new Grapher(graphingContext);
          grapher.Create();
          status = null;
          ConsoleUtils.WriteProgress(graphingContext.Status.Processed, graphingContext.Status.Total);
          Console.WriteLine();
        },
        delegate(ITaskContext context) {
          var renderingContext = context as RenderingContext;
          Console.Write("Rendering graph... ");

          var renderer = new Renderer(renderingContext);
          status = renderingContext.Status;
          renderer.Render();
          status = null;
          ConsoleUtils.WriteProgress(renderingContext.Status.Processed, renderingContext.Status.Total);
          Console.WriteLine();
        },
        delegate(ITaskContext context) {
          var formattingContext = context as FormattingContext;
          Console.Write("Formatting graph... ");

          var formatter = new Formatter(formattingContext);
          status = formattingContext.Status;
          formatter.Format();
          status = null;
          ConsoleUtils.WriteProgress(formattingContext.Status.Processed, formattingContext.Status.Total);
          Console.WriteLine();
        },
      };

      taskContextPreparer = new PrepareTaskContext[] {
        delegate(bool resetParameter) {
          // Needs no wiring, since its input was given in the constructor.
          return analysisContext;
        },
        delegate(bool resetParameter) {
          // With false, the stage keeps whatever tree its parameter already holds.
          if (resetParameter)
            graphingContext.Parameter.DirectoryTree = analysisContext.Result.DirectoryTree;
          return graphingContext;
        },
        delegate(bool resetParameter) {
          if (resetParameter)
            renderingContext.Parameter.Graph = graphingContext.Result.Graph;
          return renderingContext;
        },
        delegate(bool resetParameter) {
          if (resetParameter) {
            // Formatting takes the graph straight from graphing, which is why Format() can skip
            // rendering.
            formattingContext.Parameter.Graph = graphingContext.Result.Graph;
            formattingContext.Parameter.FormattingElements = graphingContext.Result.Graph.GetAllElements();
          }
          return formattingContext;
        },
      };
    }

    public void Visualize()
    {
      this.ExecuteTask(new int[] {0, 1, 2}, true);
    }

    /// <summary>
    /// Analysis, graphing and formatting, with each parameter refreshed.
    /// </summary>
    public void Format()
    {
      this.ExecuteTask(new int[] {0, 1, 3}, true);
    }

    /// <summary>
    /// With true, analysis must already have run on this instance, since its result tree is read.
    /// </summary>
    public void Graph(bool resetParameter)
    {
      this.ExecuteTask(new int[] {1}, resetParameter);
    }

    public void Render(bool resetParameter)
    {
      this.ExecuteTask(new int[] {2}, resetParameter);
    }

    public void Format(bool resetParameter)
    {
      this.ExecuteTask(new int[] {3}, resetParameter);
    }

    private void ExecuteTask(int[] executeTaskIndices, bool resetParameter)
    {
      // Counters reset per call; for Visualize, taskTotal is 3 and taskCompleted goes from 0 to 3.
      isCompleted = false;
      taskTotal = executeTaskIndices.Length;
      taskCompleted = 0;

      for (int i = 0; i < executeTaskIndices.Length; i++) {
        var stopwatch = Stopwatch.StartNew();

        try {
          var taskIndex = executeTaskIndices[i];
          var context = taskContextPreparer[taskIndex](resetParameter);

          tasks[taskIndex](context);

          // Counted only after the stage returns, so after a failure it shows how many stages
          // finished.
          taskCompleted++;
        }
        catch (ThreadAbortException) {
          Console.Error.WriteLine("Abort requested");
          throw;
        }
        catch (Exception ex) {
          Console.Error.WriteLine(ex);
          // Logged and rethrown, which leaves the loop early with isCompleted still false and no
          // elapsed time printed.
          throw;
        }

        stopwatch.Stop();
        Console.WriteLine("  Elapsed: {0}", stopwatch.Elapsed);
        Console.WriteLine();
        stopwatch.Reset();
      }

      // Reached only when every requested stage has finished without an exception.
      isCompleted = true;
    }
  }
}
