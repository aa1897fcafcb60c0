/*
 * Defines the sort keys for comparing directory entries and an ascending or descending order.
 */
namespace Selraren.Applications.DirectoryAnalyzer.Analysis
{
  public enum DirectoryEntryCompareMode
  {
    BySize,
    ByName,
    ByFullName,
  }

  public enum DirectoryEntryCompareOrder
  {
    Ascending = 1,
    Descending = -1,
  }
}
