/*
 * Two coloring choices, Directory and Volume, carried by the rendering parameters and config.
 */
namespace Selraren.Applications.DirectoryAnalyzer.Rendering {
  public enum ColoringMode {
    Directory,
    Volume,
  }
}
