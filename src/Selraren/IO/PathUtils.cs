using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Selraren.IO {
  public static class PathUtils {
    /// <summary>
    /// Paths differ in case only on Windows.
    /// </summary>
    private static StringComparison PathComparison {
      get { return Runtime.IsRunningOnWindows ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal; }
    }

    private static string[] Split(string path)
    {
      return Path.GetFullPath(path).Split(new[] {Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar}, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The way from basePath to path: "/a/b/" and "/a/b/c/d.txt" give "c/d.txt", "/a/x/" and
    /// "/a/b/" give "../b/". A trailing separator on path is kept.
    /// </summary>
    public static string GetRelativePath(string basePath, string path)
    {
      string[] from = Split(basePath);
      string[] to = Split(path);
      int common = 0;

      while (common < from.Length && common < to.Length && string.Equals(from[common], to[common], PathComparison))
        common++;

      var parts = new List<string>();

      for (int i = common; i < from.Length; i++)
        parts.Add("..");
      for (int i = common; i < to.Length; i++)
        parts.Add(to[i]);

      string relative = string.Join(Path.DirectorySeparatorChar.ToString(), parts.ToArray());

      if (relative.Length != 0 && path.EndsWith(Path.DirectorySeparatorChar.ToString()))
        relative += Path.DirectorySeparatorChar;

      return relative;
    }

    /// <summary>
    /// Compares full paths, so "/a/b/" equals "/a/b" and "/a/c/../b".
    /// </summary>
    public static bool ArePathEqual(string x, string y)
    {
      return string.Equals(string.Join("/", Split(x)), string.Join("/", Split(y)), PathComparison);
    }

    public static string ReplaceInvalidFileNameChars(string fileName, string replacement)
    {
      var result = new StringBuilder(fileName.Length);

      foreach (char c in fileName) {
        if (Array.IndexOf(Path.GetInvalidFileNameChars(), c) < 0)
          result.Append(c);
        else
          result.Append(replacement);
      }

      return result.ToString();
    }
  }
}
