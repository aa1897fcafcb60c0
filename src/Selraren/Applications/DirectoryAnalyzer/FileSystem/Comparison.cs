/*
 * Builds comparison delegates for sorting file system entries by size, name or full path.
 * GetComparer chooses among six static methods by mode and by whether entry type matters. The
 * type-aware ones put files before directories through ByType and call the matching IgnoreType
 * method only when both entries are of the same kind. Size ties fall back to name order.
 */
using System;

namespace Selraren.Applications.DirectoryAnalyzer.FileSystem {
  public static class Comparison {
    /// <summary>
    /// A file against a directory gives -1, and the reverse gives 1. Two entries of the same kind,
    /// or any other Entry type, give 0 and leave the decision to the caller.
    /// </summary>
    private static int ByType(Entry x, Entry y)
    {
      if (x is Directory && y is File)
        return 1;
      else if (x is File && y is Directory)
        return -1;
      else
        return 0;
    }

    /// <summary>
    /// Any mode outside the three listed cases leaves retval null.
    /// </summary>
    public static Comparison<Entry> GetComparer(EntryCompareMode compareMode, bool compareEntryType)
    {
      Comparison<Entry> retval = null;

      if (compareEntryType)
        switch (compareMode) {
          case EntryCompareMode.BySize:
            retval = new Comparison<Entry>(BySize);
            break;
          case EntryCompareMode.ByName:
            retval = new Comparison<Entry>(ByName);
            break;
          case EntryCompareMode.ByFullName:
            retval = new Comparison<Entry>(ByFullName);
            break;
        }
      else
        switch (compareMode) {
          case EntryCompareMode.BySize:
            retval = new Comparison<Entry>(BySizeIgnoreType);
            break;
          case EntryCompareMode.ByName:
            retval = new Comparison<Entry>(ByNameIgnoreType);
            break;
          case EntryCompareMode.ByFullName:
            retval = new Comparison<Entry>(ByFullNameIgnoreType);
            break;
        }

      return retval;
    }

    public static int ByName(Entry x, Entry y)
    {
      int val = ByType(x, y);
      if (val == 0)
        return ByNameIgnoreType(x, y);
      else
        return val;
    }

    public static int ByNameIgnoreType(Entry x, Entry y)
    {
      // string.Compare is culture-sensitive, and a null name sorts before any string.
      return string.Compare(x.Name, y.Name);
    }

    public static int ByFullName(Entry x, Entry y)
    {
      int val = ByType(x, y);
      if (val == 0)
        return ByFullNameIgnoreType(x, y);
      else
        return val;
    }

    public static int ByFullNameIgnoreType(Entry x, Entry y)
    {
      return string.Compare(x.FullName, y.FullName);
    }

    public static int BySize(Entry x, Entry y)
    {
      var val = ByType(x, y);
      if (val == 0)
        return BySizeIgnoreType(x, y);
      else
        return val;
    }

    /// <summary>
    /// Two entries of equal size, such as two 4 KB files, are ordered by name so the order stays
    /// stable between runs.
    /// </summary>
    public static int BySizeIgnoreType(Entry x, Entry y)
    {
      var val = Size.Compare(x.Size, y.Size);
      if (val == 0)
        return string.Compare(x.Name, y.Name);
      else
        return val;
    }
  }
}
