/*
 * Lays a scanned directory tree out as nested rings of pies. Each child pie takes a share of its
 * parent's range proportional to its total file size and starts where its previous sibling ends.
 * The ring count is limited by the requested depth and the tree's depth. Lookup methods walk the
 * pies below the root pie.
 */
using System;
using System.Collections.Generic;
using Selraren.Applications.DirectoryAnalyzer;
using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer.Graphing.Disc {
  public class Disc : Graph {
    public TreePie RootPie { get; private set; }
    public int MaxDepth { get; private set; }

    public static Disc Create(GraphingContext context)
    {
      var parameter = context.Parameter;
      var availableMaxDepth = context.Parameter.DirectoryTree.MaxDepth;
      // Depth 0 means unlimited; the result is capped at the tree's depth, so a tree of depth 5
      // gives 3 for 3, 5 for 8 and 5 for 0.
      var graphingMaxDepth = parameter.MaxDepth == 0 ? availableMaxDepth : parameter.MaxDepth;
      graphingMaxDepth = availableMaxDepth < graphingMaxDepth ? availableMaxDepth : graphingMaxDepth;

      GraphingContext.GraphingStatus status = context.Status;
      status.TotalEntryCount = context.Parameter.DirectoryTree.TotalEntryCount;
      status.GraphedEntryCount = 0;

      var disc = new Disc(context);
      var rootPie = new TreePie(disc.DirectoryTree, null);
      var nest = 0;
      // The root spans 1 and starts at 0, so every range is a fraction of the whole disc.
      rootPie.Range = 1d;
      rootPie.SubPies = CreateSubPies(disc, disc.DirectoryTree, rootPie, graphingMaxDepth, parameter.Comparison, status, ref nest);
      disc.RootPie = rootPie;
      // Holds the deepest ring actually produced, which can be less than the limit when deep
      // branches are empty.
      disc.MaxDepth = nest;
      // Entries beyond the depth limit are never counted, so the status is set to complete here.
      status.GraphedEntryCount = status.TotalEntryCount;
      return disc;
    }

    /// <summary>
    /// nest comes in as this level's depth and leaves as the deepest ring produced at or below it.
    /// </summary>
    private static IEnumerable<Pie> CreateSubPies(Disc disc, DirectoryTree tree, TreePie parent, int maxDepth, Comparison<DirectoryEntry> comparison, GraphingContext.GraphingStatus status, ref int nest)
    {
      if (maxDepth <= nest)
        return Selraren.EmptyArray<Pie>.Instance;
      var nestCore = nest;

      var pies = new List<Pie>();
      var size = (double)tree.GetTotalFileSize();
      // Zero total size gives every child range 0 rather than dividing by zero. Otherwise a parent
      // range of 0.5 over 200 bytes gives a 50-byte file 0.125.
      var coefficient = size == 0 ? 0 : parent.Range / size;
      var arg = parent.Argument;

      Pie pie;
      foreach (var entry in tree.GetSortedEnumerator(comparison)) {
        pie = null;
        var file = entry as File;

        if (file == null) {
          var dir = entry as DirectoryTree;
          var treePie = new TreePie(dir, parent);
          treePie.Argument = arg;
          treePie.Range = coefficient * dir.GetTotalFileSize();

          // Each sibling gets its own copy of the depth, so siblings do not see each other's
          // depth.
          var n = nestCore + 1;
          treePie.SubPies = CreateSubPies(disc, dir, treePie, maxDepth, comparison, status, ref n);
          if (nest < n)
            nest = n;
          pie = treePie;
        } else {
          pie = new Pie(file, parent);
          pie.Argument = arg;
          pie.Range = coefficient * file.Length;
        }
        arg += pie.Range;
        pies.Add(pie);
        status.GraphedEntryCount++;
      }

      // No child went deeper but this level produced pies, so this level adds one ring.
      if (nestCore == nest && 0 < pies.Count)
        nest = nestCore + 1;

      return pies;
    }

    private Disc(GraphingContext context)
      : base(context)
    {
    }

    public override ICollection<IGraphElement> GetAllElements()
    {
      return GetAllPies(RootPie);
    }

    /// <summary>
    /// Lists every pie below the given one in pre-order, without that pie itself.
    /// </summary>
    private ICollection<IGraphElement> GetAllPies(TreePie pie)
    {
      var pies = new List<IGraphElement>();

      TreePie treePie;
      foreach(var p in pie.SubPies) {
        pies.Add(p);
        treePie = p as TreePie;
        if (treePie != null)
          pies.AddRange(GetAllPies(treePie));
      }
      return pies;
    }

    public override ICollection<IGraphElement> SearchAllElement(Predicate<IGraphElement> match)
    {
      return SearchAllPie(RootPie, match);
    }

    public override ICollection<IGraphElement> SearchElement(Predicate<IGraphElement> match)
    {
      return SearchPie(RootPie, match);
    }

    /// <summary>
    /// A pie that fails match is still searched below; a null match keeps all pies.
    /// </summary>
    private ICollection<IGraphElement> SearchAllPie(TreePie pie, Predicate<IGraphElement> match)
    {
      var pies = new List<IGraphElement>();

      TreePie treePie;
      foreach(var p in pie.SubPies) {
        if(match == null || match(p))
          pies.Add(p);
        treePie = p as TreePie;
        if (treePie != null)
          pies.AddRange(SearchAllPie(treePie, match));
      }
      return pies;
    }

    /// <summary>
    /// Checks only the root's direct children.
    /// </summary>
    private ICollection<IGraphElement> SearchPie(TreePie pie, Predicate<IGraphElement> match)
    {
      var pies = new List<IGraphElement>();

      foreach(var p in pie.SubPies) {
        if(match == null || match(p))
          pies.Add(p);
      }
      return pies;
    }
  }
}
