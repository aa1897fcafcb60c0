/*
 * Interfaces for graph elements: each exposes its directory entry, a numeric range and a parent,
 * and tree elements add their directory tree.
 */
using System;

using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer.Graphing {
  public interface IGraphElement {
    DirectoryEntry Entry {get;}

    double Range {get;}

    ITreeGraphElement Parent {get;}
  }

  public interface ITreeGraphElement: IGraphElement {
    DirectoryTree DirectoryTree {get;}
  }
}
