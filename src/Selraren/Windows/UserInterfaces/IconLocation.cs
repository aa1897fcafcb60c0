using System;
using System.Drawing;

namespace Selraren.Windows.UserInterfaces {
  /// <summary>
  /// An icon's place: a file and the icon's index in it, as the shell writes it ("file,index").
  /// </summary>
  public class IconLocation {
    public string File { get; private set; }
    public int Index { get; private set; }

    public IconLocation(string file, int index)
    {
      File = file;
      Index = index;
    }

    /// <summary>
    /// Null when there is no file or no icon at the index.
    /// </summary>
    public Bitmap Extract()
    {
      if (string.IsNullOrEmpty(File))
        return null;

      foreach (var bitmap in Selraren.Imaging.Formats.Ico.Icon.Extract(Environment.ExpandEnvironmentVariables(File), Index, 1, Selraren.Imaging.Formats.Ico.IconSize.Normal, true))
        return bitmap;

      return null;
    }
  }
}
