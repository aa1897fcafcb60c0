/*
 * Builds Comparison<DirectoryEntry> delegates that sort entries by total size, by name or by full
 * name, in either direction. GetComparison picks one of six shared comparer instances, each
 * holding a sign of 1 or -1 that multiplies its result. It binds the delegate either to Compare,
 * which groups files before directories, or to CompareIgnoreType, which mixes the two. An unknown
 * mode or order yields null rather than a delegate.
 */
#region Using Directives

using System;

using Selraren.IO.FileSystems;

#endregion

namespace Selraren.Applications.DirectoryAnalyzer.Analysis {
  public static class DirectoryEntryComparison {
    /// <summary>
    /// Shorthand for an ascending comparison that groups entries by type.
    /// </summary>
    public static Comparison<DirectoryEntry> GetComparison(DirectoryEntryCompareMode compareMode)
    {
      return GetComparison(compareMode, DirectoryEntryCompareOrder.Ascending, true);
    }

    /// <summary>
    /// Returns null instead of throwing when compareMode or compareOrder is outside the listed
    /// values, so callers must check the result before sorting with it.
    /// </summary>
    public static Comparison<DirectoryEntry> GetComparison(DirectoryEntryCompareMode compareMode, DirectoryEntryCompareOrder compareOrder, bool compareEntryType)
    {
      IComparerImpl comparer;

      if (compareOrder == DirectoryEntryCompareOrder.Ascending) { 
        switch (compareMode) {
          case DirectoryEntryCompareMode.BySize:
            comparer = DirectoryEntryComparison.SizeComparer.Ascending;
            break;
          case DirectoryEntryCompareMode.ByName:
            comparer = DirectoryEntryComparison.NameComparer.Ascending;
            break;
          case DirectoryEntryCompareMode.ByFullName:
            comparer = DirectoryEntryComparison.FullNameComparer.Ascending;
            break;
          default:
            return null;
        }
      }
      else if (compareOrder == DirectoryEntryCompareOrder.Descending) {
        switch (compareMode) {
          case DirectoryEntryCompareMode.BySize:
            comparer = DirectoryEntryComparison.SizeComparer.Descending;
            break;
          case DirectoryEntryCompareMode.ByName:
            comparer = DirectoryEntryComparison.NameComparer.Descending;
            break;
          case DirectoryEntryCompareMode.ByFullName:
            comparer = DirectoryEntryComparison.FullNameComparer.Descending;
            break;
          default:
            return null;
        }
      }
      else {
        return null;
      }

      // Both delegates bind to a shared instance whose only field is readonly, so repeated calls
      // give equivalent comparisons.
      if (compareEntryType)
        return new Comparison<DirectoryEntry>(comparer.Compare);
      else
        return new Comparison<DirectoryEntry>(comparer.CompareIgnoreType);
    }

    private interface IComparerImpl {
      int Compare(DirectoryEntry x, DirectoryEntry y);
      int CompareIgnoreType(DirectoryEntry x, DirectoryEntry y);
    }

    /// <summary>
    /// CompareByType returns 1 when x is a Directory and y a File, -1 in the reverse case and 0
    /// otherwise. With sign 1 files therefore sort ahead of directories, and the Descending
    /// instances flip that grouping.
    /// </summary>
    private class ComparerBase {
      protected int CompareByType(DirectoryEntry x, DirectoryEntry y)
      {
        if (x is Directory && y is File) {
          return 1;
        }
        else if (x is File && y is Directory) {
          return -1;
        }

        return 0;
      }
    }

    private class SizeComparer: ComparerBase, IComparerImpl {
      /// <summary>
      /// Sign applied to every result: 1 for Ascending, -1 for Descending.
      /// </summary>
      private readonly int order;

      public static readonly SizeComparer Ascending = new SizeComparer(1);
      public static readonly SizeComparer Descending = new SizeComparer(-1);

      private SizeComparer(int order)
      {
        this.order = order;
      }

      public int Compare(DirectoryEntry x, DirectoryEntry y)
      {
        int type = this.CompareByType(x, y);

        if (type != 0)
          return this.order * type;

        return this.CompareIgnoreType(x, y);
      }

      public int CompareIgnoreType(DirectoryEntry x, DirectoryEntry y)
      {
        long lx, ly;

        // Any entry that is not a File is measured as a DirectoryTree, by its total file size.
        File xf = x as File;
        File yf = y as File;

        if (xf == null) {
          lx = (x as DirectoryTree).GetTotalFileSize();
        } 
        else {
          lx = xf.Length;
        }

        if (yf == null) {
          ly = (y as DirectoryTree).GetTotalFileSize();
        } 
        else {
          ly = yf.Length;
        }

        // Equal sizes are broken by name, alphabetical under Ascending.
        if (lx == ly)
          return this.order * String.Compare(x.Name, y.Name);

        // Larger entries sort first under Ascending: with sizes 10 and 5 and sign 1 this returns
        // -1, which puts x ahead of y, while Descending puts the smaller entry first.
        if (lx >= ly)
          return -this.order;

        return this.order;
      }
    }

    private class NameComparer: ComparerBase, IComparerImpl {
      public static readonly NameComparer Ascending = new NameComparer(1);
      public static readonly NameComparer Descending = new NameComparer(-1);

      private readonly int order;

      private NameComparer(int order)
      {
        this.order = order;
      }

      /// <summary>
      /// Type grouping wins over the name; only entries of the same type are ordered by Name.
      /// </summary>
      public int Compare(DirectoryEntry x, DirectoryEntry y)
      {
        int type = this.CompareByType(x, y);

        if (type == 0)
          return this.order * String.Compare(x.Name, y.Name);

        return this.order * type;
      }

      public int CompareIgnoreType(DirectoryEntry x, DirectoryEntry y)
      {
        return this.order * String.Compare(x.Name, y.Name);
      }
    }

    private class FullNameComparer: ComparerBase, IComparerImpl {
      public static readonly FullNameComparer Ascending = new FullNameComparer(1);
      public static readonly FullNameComparer Descending = new FullNameComparer(-1);

      private readonly int order;

      private FullNameComparer(int order)
      {
        this.order = order;
      }

      /// <summary>
      /// Same shape as NameComparer but compares FullName, so entries from different directories
      /// sort by their whole path.
      /// </summary>
      public int Compare(DirectoryEntry x, DirectoryEntry y)
      {
        int type = this.CompareByType(x, y);

        if (type == 0)
          return this.order * String.Compare(x.FullName, y.FullName);

        return this.order * type;
      }

      public int CompareIgnoreType(DirectoryEntry x, DirectoryEntry y)
      {
        return this.order * String.Compare(x.FullName, y.FullName);
      }
    }
  }
}
