/*
 * Scans a directory hierarchy once into an in-memory tree, keeping each folder's files and
 * subfolders, and reports progress as it goes. Create scans the root, then ScanCore walks
 * depth-first, scanning each subtree just before descending into it. A stack of fractions, shared
 * along the recursion, turns the current position into a progress value. Aggregate totals are
 * computed lazily from the scanned lists and cached per node until Refresh clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer {
  /// <summary>
  /// Wraps a Directory, forwarding the Directory members to it, and adds the scanned children plus
  /// cached totals.
  /// </summary>
  public class DirectoryTree : Directory {
    private readonly Directory directory;
    private readonly DirectoryTree parentTree;
    /// <summary>
    /// Filled only by Scan, which appends and is called once per tree.
    /// </summary>
    private readonly List<DirectoryTree> subTrees = new List<DirectoryTree>();
    private readonly List<File> files = new List<File>();
    /// <summary>
    /// Null means not yet computed; each cache is filled on first read and reset by Refresh.
    /// </summary>
    private int? totalEntryCount = null;
    private int? totalFileCount = null;
    private int? totalSubTreeCount = null;
    private long? totalFileSize = null;

    /// <summary>
    /// Scans the whole hierarchy before returning; match filters the entries each Scan keeps.
    /// </summary>
    public static DirectoryTree Create(Directory rootDirectory, Predicate<DirectoryEntry> match, Action<Directory, float> reportProgressCallback)
    {
      if (rootDirectory == null)
        throw new ArgumentNullException("rootDirectory");

      var root = new DirectoryTree(rootDirectory, null);
      var progressFractionStack = new List<Fraction>();

      // Progress 0 is reported before the root scan, so the callback hears of the root even when
      // it has no subfolders.
      reportProgressCallback(root.directory, 0);
      root.Scan(match);
      // A root without subfolders counts as one step, so its progress is 0 and not 0/0.
      progressFractionStack.Add(new Fraction(0, Math.Max(1, root.subTrees.Count)));
      ScanCore(root, match, progressFractionStack, reportProgressCallback);
      return root;
    }

    private class Fraction {
      public int Numerator;
      public readonly int Denominator;

      public Fraction(int numerator, int denominator)
      {
        Numerator = numerator;
        Denominator = denominator;
      }
    }

    /// <summary>
    /// Each stack entry records which child of a level is being scanned and how many children that
    /// level has; the callback gets the combined position.
    /// </summary>
    private static void ScanCore(DirectoryTree tree, Predicate<DirectoryEntry> match, List<Fraction> progressFractionStack, Action<Directory, float> reportProgressCallback)
    {
      var progress = 0.0f;
      // Folds the stack from innermost outward. With root at child 1 of 4 and the inner level at
      // child 1 of 2: inner is (1+0)/2 = 0.5, outer is (1+0.5)/4 = 0.375.
      for (var i = progressFractionStack.Count - 1; 0 <= i; i--)
        progress = (progressFractionStack[i].Numerator + progress)
             / progressFractionStack[i].Denominator;
      reportProgressCallback(tree.directory, progress);

      // A child is scanned here, just before use, so its subTrees count is known before a fraction
      // is pushed for it.
      foreach (var tr in tree.subTrees) {
        tr.Scan(match);
        // A leaf pushes no fraction, because a level with no children would give a zero
        // denominator.
        if (0 < tr.subTrees.Count) {
          progressFractionStack.Add(new Fraction(0, tr.subTrees.Count));
          ScanCore(tr, match, progressFractionStack, reportProgressCallback);
          progressFractionStack.RemoveAt(progressFractionStack.Count - 1);
        }
        // Counts the finished child at the current level; the pop above must come first so the
        // right entry is incremented.
        progressFractionStack[progressFractionStack.Count - 1].Numerator++;
      }
    }

    /// <summary>
    /// The three listed IO errors are written to standard error and scanning carries on; any other
    /// exception is thrown again.
    /// </summary>
    private static void ScanDirectoryExceptionHandler(Directory directory, Exception exception)
    {
      if(exception is UnauthorizedAccessException)
        Console.Error.WriteLine("UnauthorizedAccessException in {0}", directory.FullName);
      else if(exception is System.IO.DirectoryNotFoundException)
        Console.Error.WriteLine("DirectoryNotFoundException in {0}", directory.FullName);
      else if(exception is System.IO.IOException)
        Console.Error.WriteLine("IOException in {0}", directory.FullName);
      else
        throw exception;
    }

    public Directory Directory {
      get { return directory; }
    }

    public DirectoryTree ParentTree {
      get { return parentTree; }
    }

    /// <summary>
    /// Root is 0; each level adds one by walking up the parent chain.
    /// </summary>
    public int Depth {
      get {
        if (parentTree != null)
          return parentTree.Depth + 1;
        return 0;
      }
    }

    /// <summary>
    /// A tree with no subfolders counts 1; one child level makes 2, and so on. Nothing is cached,
    /// so each read walks the whole subtree.
    /// </summary>
    public int MaxDepth {
      get {
        var maxDepth = 1;
        foreach (var d in subTrees)
          if (maxDepth <= d.MaxDepth)
            maxDepth = d.MaxDepth + 1;
        return maxDepth;
      }
    }

    private DirectoryTree(Directory directory, DirectoryTree parentTree)
    {
      this.directory = directory;
      this.parentTree = parentTree;
    }

    /// <summary>
    /// An entry that is not a File is added as a Directory subtree.
    /// </summary>
    private void Scan(Predicate<DirectoryEntry> match)
    {
      foreach (var e in directory.GetEntries(new ScanDirectoryExceptionHandler(ScanDirectoryExceptionHandler), match)) {
        File f = e as File;
        if (f == null) {
          subTrees.Add(new DirectoryTree(e as Directory, this));
          continue;
        }
        files.Add(f);
      }
    }

    #region Forwardings
    public override string Name { get { return directory.Name; } }
    public override long Length { get { return directory.Length; } }
    public override bool Exists { get { return directory.Exists; } }
    public override Directory Parent { get { return directory.Parent; } }
    public override Directory Root { get { return directory.Root; } }
    public override bool IsRoot { get { return directory.IsRoot; } }
    public override Drive Drive { get { return directory.Drive; } }
    public override string FullName { get { return directory.FullName; } }
    public override object RawInfo { get { return directory.RawInfo; } }

    public override IEnumerable<Directory> GetDirectories(ScanDirectoryExceptionHandler exceptionHandler, Predicate<Directory> match)
    {
      return directory.GetDirectories(exceptionHandler, match);
    }

    /// <summary>
    /// Forwarded to the wrapped directory, so it lists the file system afresh rather than the
    /// scanned lists.
    /// </summary>
    public override IEnumerable<DirectoryEntry> GetEntries(ScanDirectoryExceptionHandler exceptionHandler, Predicate<DirectoryEntry> match)
    {
      return directory.GetEntries(exceptionHandler, match);
    }

    public override IEnumerable<File> GetFiles(ScanDirectoryExceptionHandler exceptionHandler, Predicate<File> match)
    {
      return directory.GetFiles(exceptionHandler, match);
    }
    #endregion

    /// <summary>
    /// Counts only direct children.
    /// </summary>
    public int EntryCount { get { return files.Count + subTrees.Count; } }

    /// <summary>
    /// Sums direct entries with every subtree's total, recursing on first use.
    /// </summary>
    public int TotalEntryCount {
      get {
        if (this.totalEntryCount != null)
          return (int)totalEntryCount;

        this.totalEntryCount = EntryCount;
        foreach (var tr in subTrees)
          this.totalEntryCount += tr.TotalEntryCount;
        return (int)this.totalEntryCount;
      }
    }

    public int TotalFileCount {
      get {
        if (this.totalFileCount != null)
          return (int)totalFileCount;

        totalFileCount = files.Count;
        foreach (var tr in subTrees)
          totalFileCount += tr.TotalFileCount;
        return (int)totalFileCount;
      }
    }

    /// <summary>
    /// Each child counts one plus its own descendants, so a leaf gives 0.
    /// </summary>
    public int TotalSubTreeCount {
      get {
        if (this.totalSubTreeCount != null)
          return (int)totalSubTreeCount;

        this.totalSubTreeCount = 0;
        foreach (var tr in subTrees) {
          this.totalSubTreeCount += 1;
          this.totalSubTreeCount += tr.TotalSubTreeCount;
        }
        return (int)totalSubTreeCount;
      }
    }

    /// <summary>
    /// Sums only file lengths at all levels; directory Length values are not added.
    /// </summary>
    public long GetTotalFileSize()
    {
      if (totalFileSize != null)
        return (long)totalFileSize;

      long size = 0;
      foreach (var tr in subTrees)
        size += tr.GetTotalFileSize();
      foreach (var file in files)
        size += file.Length;
      totalFileSize = size;
      return size;
    }

    /// <summary>
    /// Clears only this node's caches; subtrees keep theirs, so a recomputed total reuses their
    /// cached values.
    /// </summary>
    public override void Refresh()
    {
      totalEntryCount = null;
      totalFileCount = null;
      totalSubTreeCount = null;
      totalFileSize = null;
    }

    /// <summary>
    /// Returns a new list of the direct children, with files added before subtrees and then sorted.
    /// </summary>
    public IEnumerable<DirectoryEntry> GetSortedEnumerator(Comparison<DirectoryEntry> comparison)
    {
      if (comparison == null) {
        throw new ArgumentNullException("comparison");
      }
      var entries = new List<DirectoryEntry>(files.Count + subTrees.Count);
      foreach (var f in files)
        entries.Add(f);
      foreach (var t in subTrees)
        entries.Add(t);
      // List.Sort is unstable, so entries that compare equal may come out in any order.
      entries.Sort(comparison);
      return entries;
    }
  }
}
