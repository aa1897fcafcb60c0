/*
 * Enumerates icon kinds: a plain folder, special folders and folder selection.
 */
namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public enum IconType {
    Folder,
    DesktopFolder,
    MyDocumentFolder,
    ProgramFilesFolder,
    FolderSelection,
  }
}
