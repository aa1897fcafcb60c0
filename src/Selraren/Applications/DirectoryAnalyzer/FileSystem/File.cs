/*
 * Represents one file. Every property reads through the FileInfo given to the base class, and the
 * size is fetched once and kept for later reads.
 */
using System;
using System.IO;

namespace Selraren.Applications.DirectoryAnalyzer.FileSystem
{
  public class File : Entry
  {
    private Nullable<Size> cachedSize;

    #region コンストラクタ
    public File(FileInfo file)
      : base(file)
    {
    }

    public File(string filePath)
      : this(new FileInfo(filePath))
    {
    }
    #endregion

    #region プロパティ(抽象メンバのオーバーライド)
    public override string FullName
    {
      get
      {
        return (Info as FileInfo).FullName;
      }
    }

    public override string Name
    {
      get
      {
        return (Info as FileInfo).Name;
      }
    }

    public override Size Size
    {
      get
      {
        // The size is cached only once the file is seen to exist. A missing file yields Size.Zero
        // without caching, so a later read checks existence again.
        if(!cachedSize.HasValue) {
          if(Exists) {
            cachedSize = new Size((Info as FileInfo).Length);
          }
          else {
            cachedSize = null;
            return Size.Zero;
          }
        }

        return cachedSize.Value;
      }
    }

    public override bool Exists
    {
      get
      {
        return (Info as FileInfo).Exists;
      }
    }

    public override Directory Parent
    {
      get
      {
        // Builds a new Directory on each call, so that directory's cached size and child list
        // start empty.
        return new Directory((Info as FileInfo).Directory);
      }
    }
    #endregion
  }
}
