/*
 * Enumerates graph layouts, of which Disc is the only member.
 */
namespace Selraren.Applications.DirectoryAnalyzer.Graphing {
  public enum GraphType {
    Disc,
  }
}
