/*
 * Turns a GraphingContext into a graph by choosing a builder from the requested GraphType and
 * storing the built graph in the context's result.
 */
using System;

using Selraren.IO.FileSystems;
using Selraren.Applications.DirectoryAnalyzer.Graphing.Disc;

namespace Selraren.Applications.DirectoryAnalyzer.Graphing {
  public class Grapher {
    private GraphingContext context;

    public Grapher(GraphingContext context)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      this.context = context;
    }

    public void Create()
    {
      context.Status.StatusText = "グラフを作成中";
		
      // Only GraphType.Disc has a builder; any other type throws NotImplementedException and
      // leaves Result.Graph unchanged.
      switch (context.Parameter.Type) {
        case GraphType.Disc :
          context.Result.Graph = Selraren.Applications.DirectoryAnalyzer.Graphing.Disc.Disc.Create(context);
          break;

        default :
          throw new NotImplementedException(string.Format("{0}のグラフは作れません", context.Parameter.Type));
      }

      context.Status.StatusText = "グラフを作成が完了しました";
    }
  }
}
