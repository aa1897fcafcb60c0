/*
 * Describes one segment of the disc layout: the entry it shows, its parent, its start (Argument)
 * and its span (Range), both in units where the root spans 1. Only Disc sets the layout values.
 */
using System;
using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer.Graphing.Disc {
  public class Pie : IGraphElement {
    public DirectoryEntry Entry { get; private set; }

    public TreePie Parent { get; private set; }
    ITreeGraphElement IGraphElement.Parent { get { return this.Parent; } }

    public int Depth {
      get { return this.Parent == null ? 0 : this.Parent.Depth + 1; }
    }

    public Pie(DirectoryEntry entry, TreePie parent)
    {
      this.Entry = entry;
      this.Parent = parent;
    }

    /// <summary>
    /// Walks up while counting down from this pie's depth; at depth 3, GetParent(1) returns the
    /// grandparent, and a depth above 3 or below 0 gives null.
    /// </summary>
    public Pie GetParent(int depth)
    {
      var d = this.Depth;

      for(var pie = this; pie != null; pie = pie.Parent) {
        if(d-- == depth) {
          return pie;
        }
      }
      return null;
    }

    public double Range { get; internal set; }
    public double Argument { get; internal set; }
  }
}
