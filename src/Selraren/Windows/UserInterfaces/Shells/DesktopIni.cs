using System;
using System.IO;

using Selraren.Formats.Ini;

namespace Selraren.Windows.UserInterfaces.Shells {
  /// <summary>
  /// The icon entries of a folder's desktop.ini ([.ShellClassInfo] section). A missing file throws.
  /// </summary>
  public class DesktopIni {
    private readonly IniSection shellClassInfo;

    public DesktopIni(string directory)
    {
      shellClassInfo = IniDocument.Load(Path.Combine(directory, "desktop.ini"), StringComparer.OrdinalIgnoreCase)[".ShellClassInfo"];
    }

    /// <summary>
    /// From "IconResource=file,index".
    /// </summary>
    public IconLocation IconResource {
      get {
        string value = shellClassInfo["IconResource"] ?? string.Empty;
        int comma = value.LastIndexOf(',');

        if (comma < 0)
          return new IconLocation(value, 0);

        return new IconLocation(value.Substring(0, comma), int.Parse(value.Substring(comma + 1)));
      }
    }

    /// <summary>
    /// From "IconFile=file" and "IconIndex=index".
    /// </summary>
    public IconLocation IconLocation {
      get { return new IconLocation(shellClassInfo["IconFile"], shellClassInfo.Get<int>("IconIndex", 0, int.Parse)); }
    }
  }
}
