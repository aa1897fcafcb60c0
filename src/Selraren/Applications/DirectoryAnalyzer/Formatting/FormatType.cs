/*
 * Enumerates the two format choices, XML and CSV.
 */
using Selraren.Applications.DirectoryAnalyzer.Analysis;
using Selraren.Applications.DirectoryAnalyzer.Rendering;

namespace Selraren.Applications.DirectoryAnalyzer.Formatting {
  public enum FormatType {
    Xml,
    Csv,
  }
}
