/*
 * Read-only view of a task's parameter, result and status, typed by classes nested in TaskContext.
 */
namespace Selraren.Applications.DirectoryAnalyzer {
  public interface ITaskContext {
    TaskContext.TaskParameter Parameter {get;}
    TaskContext.TaskResult Result {get;}
    TaskContext.TaskStatus Status {get;}
  }
}
