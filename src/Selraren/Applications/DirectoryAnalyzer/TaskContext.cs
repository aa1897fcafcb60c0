/*
 * Supplies the abstract bases each task context nests: a parameter, a status and a result, where a
 * status reports progress as Total and Processed counts plus free status text.
 */
namespace Selraren.Applications.DirectoryAnalyzer {
  public abstract class TaskContext {
    protected TaskContext()
    {
    }
    
    public abstract class TaskParameter {
      protected TaskParameter()
      {
      }
    }

    public abstract class TaskStatus {
      public abstract int Total { get; }
      public abstract int Processed { get; }
      /// <summary>
      /// The result is a fraction, not a percent: Processed 3 of Total 4 gives 0.75; float division
      /// means Total 0 yields NaN or infinity instead of an exception.
      /// </summary>
      public virtual float Percentage {
        get {
          return (
            ((float)Processed)
            /
            ((float)Total)
          );
        }
      }

      public string StatusText = string.Empty;
      
      protected TaskStatus()
      {
      }
    }

    public abstract class TaskResult {
      protected TaskResult()
      {
      }
    }
  }
}
