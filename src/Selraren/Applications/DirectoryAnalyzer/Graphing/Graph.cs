/*
 * Abstract base for a graph built from a graphing context. The constructor copies the graph type
 * and directory tree out of the context's parameter, so reassigning those parameter fields later
 * does not change an existing graph. Subclasses supply element enumeration and predicate searches.
 */
using System;
using System.Collections.Generic;

using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer.Graphing {
  public abstract class Graph {
    public GraphType     Type          {get; private set;}
    public DirectoryTree DirectoryTree {get; private set;}

    protected Graph(GraphingContext context)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      this.Type = context.Parameter.Type;
      this.DirectoryTree = context.Parameter.DirectoryTree;
    }

    public abstract ICollection<IGraphElement> GetAllElements();
    public abstract ICollection<IGraphElement> SearchElement(Predicate<IGraphElement> match);
    public abstract ICollection<IGraphElement> SearchAllElement(Predicate<IGraphElement> match);
  }
}
