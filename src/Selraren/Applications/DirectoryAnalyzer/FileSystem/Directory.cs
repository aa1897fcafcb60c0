/*
 * Represents a directory and gives two ways to measure it. Enumeration lists the immediate
 * children once, as File and Directory objects, and caches them. Size sums the children's Size,
 * which recurses because each child directory enumerates its own children, and caches the total.
 * ParseEntries replaces the cached children using an exclusion delegate. Separately, the static
 * GetEntryCount walks the tree with the Win32 FindFirstFile/FindNextFile calls and fills an
 * EntryCount with file and directory counts and summed file sizes, without building entry objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Selraren.Applications.DirectoryAnalyzer.FileSystem
{
  public class Directory : Entry, IEnumerable
  {
    #region 列挙子用定数
    /// <summary>
    /// Buffer lengths in characters for the long file name and the 8.3 short name; they must match
    /// the native structure layout.
    /// </summary>
    private const int MAX_PATH = 260;
    private const int MAX_ALTERNATE = 14;
    #endregion

    #region 列挙子用構造体
    /// <summary>
    /// Managed copy of the native find-data record. Field order and Unicode marshalling must match
    /// the native layout for the calls below to fill it correctly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct WIN32_FIND_DATA
    {
      public FileAttributes dwFileAttributes;
      public FILETIME ftCreationTime;
      public FILETIME ftLastAccessTime;
      public FILETIME ftLastWriteTime;
      public int nFileSizeHigh;
      public int nFileSizeLow;
      public int dwReserved0;
      public int dwReserved1;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
      public string cFileName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ALTERNATE)]
      public string cAlternate;
    }
    private struct FILETIME
    {
      public uint dwLowDateTime;
      public uint dwHighDateTime;
    }
    #endregion

    #region 列挙子用DllImport
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindFirstFile(
      string lpFileName,
      out WIN32_FIND_DATA lpFindFileData);
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern bool FindNextFile(
      IntPtr hFindFile,
      out WIN32_FIND_DATA lpFindFileData);
    [DllImport("kernel32.dll")]
    private static extern bool FindClose(IntPtr hFindFile);
    #endregion

    #region 列挙子用メソッド
    /// <summary>
    /// FindFirstFile returns this handle value (-1) when nothing matches or the path cannot be
    /// opened.
    /// </summary>
    private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
    /// <summary>
    /// Counts the entries directly under dir and descends into subdirectories when recursive is
    /// set. Each recursion level opens its own search handle and closes it in the finally block.
    /// </summary>
    private static void GetEntryCountWithFind(string dir, bool recursive, ref EntryCount entryCount)
    {
      IntPtr hFind = INVALID_HANDLE_VALUE;
      try
      {
        WIN32_FIND_DATA data;
        // The \* pattern matches every entry, including the . and .. entries that are skipped
        // below.
        hFind = FindFirstFile(dir + @"\*", out data);
        if(INVALID_HANDLE_VALUE == hFind)
          return;
        do
        {
          if(FileAttributes.Directory
            == (data.dwFileAttributes & FileAttributes.Directory))
          {
            // 再帰的なディレクトリ列挙を行いたくない場合は無視
            if(data.cFileName == "." || data.cFileName == "..")
              continue;
            // The continue above jumps to the loop condition, so FindNextFile still advances past
            // . and .. entries. Without that skip, recursing into "." would never end.
            entryCount.DirectoryCount++;
            if(recursive)
              GetEntryCountWithFind(dir + Path.DirectorySeparatorChar + data.cFileName,
                recursive, ref entryCount);
          }
          else
          {
            // ファイル
            entryCount.FileCount++;
            // Combines the two 32-bit halves. Casting through uint first stops a negative int from
            // sign-extending. Example: high 1 and low 0 give 4294967296 bytes.
            entryCount.TotalSize +=
              (ulong)(uint)data.nFileSizeLow + ((ulong)(uint)data.nFileSizeHigh << 32);
          }
        }
        while(FindNextFile(hFind, out data));
      }
      finally
      {
        // Only a handle that was actually opened is closed, including when a nested call throws.
        if(INVALID_HANDLE_VALUE != hFind)
          FindClose(hFind);
      }
    }
    #endregion

    #region 列挙子用クラス
    /// <summary>
    /// Running totals filled by GetEntryCount. The file and directory counts are unsigned 32-bit
    /// values.
    /// </summary>
    public class EntryCount
    {
      public uint FileCount;
      public uint DirectoryCount;
      public uint TotalEntryCount
      {
        get
        {
          return FileCount + DirectoryCount;
        }
      }
      public Size TotalSize = 0;

      public EntryCount()
      { }
    }
    #endregion

    /// <summary>
    /// Children cached by the first enumeration or by ParseEntries; null until one of them runs.
    /// </summary>
    private Entry[] subEntries;
    private Nullable<Size> cachedSize;

    #region コンストラクタ
    public Directory(DirectoryInfo directory)
      : base(directory)
    {
    }

    public Directory(string directoryPath)
      : this(new DirectoryInfo(directoryPath))
    {
    }
    #endregion

    #region プロパティ(抽象メンバのオーバーライド)
    public override string FullName
    {
      get
      {
        return (Info as DirectoryInfo).FullName;
      }
    }

    public override string Name
    {
      get
      {
        return (Info as DirectoryInfo).Name;
      }
    }

    public override Size Size
    {
      get
      {
        // Computed once per instance, so later changes on disk are not seen until a new Directory
        // is built.
        if(!cachedSize.HasValue) {
          cachedSize = Size.Zero;

          foreach(Entry subEntry in this) {
            cachedSize = cachedSize + subEntry.Size;
          }
        }

        return cachedSize.Value;
      }
    }
    #endregion

    #region IEnumerable の実装
    public IEnumerator GetEnumerator()
    {
      if(subEntries == null) {
        // The default delegate excludes nothing, so every child directory is kept.
        subEntries = ParseEntriesInternal(null,
          delegate(Regex regex, Directory directory)
          {
            return false;
          }
        );
      }
      return subEntries.GetEnumerator();
    }
    #endregion

    #region サブエントリ列挙メソッド
    /// <summary>サブエントリを列挙する</summary>
    /// <param name="regex">除外する正規表現</param>
    /// <param name="exclude">除外するディレクトリを判定するデリゲート</param>
    /// <remarks>サブディレクトリの配下は全て列挙し、再帰的な列挙は行わない</remarks>
    /// <remarks>除外が試行されるディレクトリは、それ以前に除外されたディレクトリの配下であるとは限らない</remarks>
    public void ParseEntries(Regex regex, RegexPredicate<Directory> exclude)
    {
      // Overwrites any cached children. A Size that is already cached is not recomputed.
      subEntries = ParseEntriesInternal(regex, exclude);
    }

    /// <summary>
    /// Builds the child list. A listing error is written to standard error and leaves the list
    /// empty, so the directory then counts as empty with size zero. exclude is called once per
    /// child directory and never for files, so it must be non-null whenever subdirectories exist.
    /// </summary>
    private Entry[] ParseEntriesInternal(Regex regex, RegexPredicate<Directory> exclude)
    {
      List<Entry> entries = new List<Entry>();

      FileSystemInfo[] infos = new FileSystemInfo[0];
      try
      {
        infos = (Info as DirectoryInfo).GetFileSystemInfos();
      }
      catch(UnauthorizedAccessException)
      {
        Console.Error.WriteLine("UnauthorizedAccessException in {0}", (Info as DirectoryInfo).FullName);
      }
      catch(System.IO.DirectoryNotFoundException)
      {
        Console.Error.WriteLine("DirectoryNotFoundException in {0}", (Info as DirectoryInfo).FullName);
      }
      catch(System.IO.IOException)
      {
        Console.Error.WriteLine("IOException in {0}", (Info as DirectoryInfo).FullName);
      }

      foreach(FileSystemInfo info in infos) {
        if(info is FileInfo) {
          entries.Add(new File(info as FileInfo));
        }
        else if(info is DirectoryInfo) {
          Directory newEntry = new Directory(info as DirectoryInfo);
          // 除外されない場合は、サブエントリに登録する
          if(!exclude(regex, newEntry))
            entries.Add(newEntry);
        }
      }

      return entries.ToArray();
    }
    #endregion

    #region プロパティ(抽象メンバのオーバーライド)
    public override bool Exists
    {
      get
      {
        return (Info as DirectoryInfo).Exists;
      }
    }

    public override Directory Parent
    {
      get
      {
        DirectoryInfo parentInfo = (Info as DirectoryInfo).Parent;

        // A root directory has no parent, so null is returned.
        if(parentInfo == null)
          return null;

        return new Directory(parentInfo);
      }
    }
    #endregion

    #region 静的メソッド
    /// <summary>
    /// 指定されたディレクトリ配下の、ファイル / ディレクトリ数と合計サイズを調べる
    /// </summary>
    public static void GetEntryCount(Directory rootDir, bool recursive, ref EntryCount entryCount)
    {
      // The counters are reset first because GetEntryCountWithFind only adds to them.
      entryCount.FileCount = 0;
      entryCount.DirectoryCount = 0;
      entryCount.TotalSize = Size.Zero;
      string fullName = rootDir.FullName;
      // ルートパスがディレクトリ区切り文字で終わっていたら、その区切り文字は消す
      if(fullName.EndsWith(Path.DirectorySeparatorChar.ToString()))
        fullName = fullName.Substring(0, fullName.Length - 1);
      // Non-UNC paths get the \\?\ prefix, which lifts the MAX_PATH limit. Example: "C:\" is
      // trimmed to "C:", becomes "\\?\C:", and is searched as "\\?\C:\*".
      if(!fullName.StartsWith(@"\\"))
        fullName = @"\\?\" + fullName;
      GetEntryCountWithFind(fullName, recursive, ref entryCount);
    }
    #endregion
  }
}
