/*
 * A pie for a directory, holding the pies of its children.
 */
using System.Collections.Generic;
using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer.Graphing.Disc {
  public class TreePie : Pie, ITreeGraphElement {
    public DirectoryTree DirectoryTree { get; private set; }
    /// <summary>
    /// Null until Disc assigns it.
    /// </summary>
    public IEnumerable<Pie> SubPies { get; internal set; }

    public TreePie(DirectoryTree tree, TreePie parent)
      : base(tree, parent)
    {
      this.DirectoryTree = tree;
    }
  }
}
