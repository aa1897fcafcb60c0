/*
 * Picks one platform icon source when the class is first used and serves folder and drive bitmaps
 * from it, with icons embedded in the assembly as the backup. On Windows, icons are extracted from
 * system files by index. Elsewhere, a GTK lookup is compiled at run time under Mono, and if that
 * cannot be set up the embedded icons are used on their own. Each public GetIcon asks the chosen
 * theme first and asks the resource theme when the result is null. Platform themes get their
 * default through the public IconTheme.GetIcon(IconType.Folder), so that default goes through the
 * same fallback chain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

using Selraren;
using Selraren.IO.FileSystems;
using Selraren.Windows.UserInterfaces;
using Selraren.Windows.UserInterfaces.Shells;

using Directory = Selraren.IO.FileSystems.Directory;
using File = System.IO.File;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public static class IconTheme {
    /// <summary>
    /// Lookups each theme provides; a null result makes the public GetIcon overloads retry with the
    /// resource theme.
    /// </summary>
    private interface ISystemIconTheme {
      Bitmap GetIcon(IconType type);
      Bitmap GetIcon(Directory directory);
      Bitmap GetIcon(Drive drive);
    }

    private class WindowsIconTheme : ISystemIconTheme {
      private static readonly string pathToShell32dll = Environment.ExpandEnvironmentVariables(@"%systemroot%\system32\shell32.dll");
      private static readonly string pathToMydocsdll = Environment.ExpandEnvironmentVariables(@"%systemroot%\system32\mydocs.dll");
      private static readonly string pathToExplorer = Environment.ExpandEnvironmentVariables(@"%systemroot%\explorer.exe");

      public WindowsIconTheme()
      {
      }

      /// <summary>
      /// Any extraction failure gives null from GetIconFromFile, and a type without a case also
      /// returns null, so both end in the resource icon.
      /// </summary>
      Bitmap ISystemIconTheme.GetIcon(IconType type)
      {
        switch (type) {
          case IconType.Folder:
            return GetIconFromFile(pathToExplorer, 13);
          case IconType.DesktopFolder:
            return GetIconFromFile(pathToExplorer, 3);
          case IconType.MyDocumentFolder:
            return GetIconFromFile(pathToMydocsdll, 0);
          case IconType.ProgramFilesFolder:
            return GetIconFromFile(pathToShell32dll, 19);
          case IconType.FolderSelection:
            return GetIconFromFile(pathToShell32dll, 22);
          default:
            return null;
        }
      }

      /// <summary>
      /// Reads the directory's desktop.ini and tries its IconResource entry, then its IconLocation
      /// entry, then the generic folder icon, with each null result moving on to the next.
      /// </summary>
      Bitmap ISystemIconTheme.GetIcon(Directory directory)
      {
        Bitmap icon;

        try {
          var desktopIni = new DesktopIni(directory.FullName);
          var iconLocation = desktopIni.IconResource;

          icon =
            iconLocation.Extract() ??
            desktopIni.IconLocation.Extract() ??
            IconTheme.GetIcon(IconType.Folder);
        }
        catch {
          // Any exception, including one from reading desktop.ini, gives the generic folder icon
          // rather than leaving the directory without one.
          icon = IconTheme.GetIcon(IconType.Folder);
        }

        return icon;
      }

      Bitmap ISystemIconTheme.GetIcon(Drive drive)
      {
        switch (drive.Type) {
          case DriveType.Fixed:
            return GetIconFromFile(pathToShell32dll, 8);
          case DriveType.CDRom:
            return GetIconFromFile(pathToShell32dll, 11);
          case DriveType.Network:
            return GetIconFromFile(pathToShell32dll, 9);
          case DriveType.Removable:
            return GetIconFromFile(pathToShell32dll, 7);
          default:
            // Drive types without a case get the folder icon through the facade, so they also fall
            // back to resources if extraction fails.
            return IconTheme.GetIcon(IconType.Folder);
        }
      }

      private static Bitmap GetIconFromFile(string file, int index)
      {
        try {
          // Asks for exactly one normal-size icon; an empty result throws on icons[0] and is caught
          // below, so any failure gives null.
          var icons = new List<Bitmap>(Selraren.Imaging.Formats.Ico.Icon.Extract(file, index, 1, Selraren.Imaging.Formats.Ico.IconSize.Normal, true));

          return icons[0];
        }
        catch {
          // do nothing
        }

        return null;
      }
    }

    private class GnomeIconTheme : ISystemIconTheme {
      /// <summary>
      /// Stays null unless the run-time compilation below succeeds; the constructor uses null to
      /// refuse this theme.
      /// </summary>
      private static readonly MethodInfo getIconLocation;

      /// <summary>
      /// Runs once per process; outside Mono it returns at once, so the instance constructor throws
      /// and the resource theme is chosen.
      /// </summary>
      static GnomeIconTheme()
      {
        getIconLocation = null;

        if (!Runtime.IsRunningOnMono)
          return;

        try {
#pragma warning disable 618
          using (var codeProvider = new Microsoft.CSharp.CSharpCodeProvider(new Dictionary<string, string>{{"CompilerVersion", "v2.0"}})) {
#pragma warning restore 618
            var compilerParameters = new System.CodeDom.Compiler.CompilerParameters();
            // Passed to Mono's compiler so the generated source can reference the gtk-sharp
            // assembly that provides the Gtk types.
            compilerParameters.CompilerOptions = "-pkg:gtk-sharp-2.0";
            compilerParameters.GenerateInMemory = true;
            compilerParameters.IncludeDebugInformation = false;
            var compilerResults = codeProvider.CompileAssemblyFromSource(
              compilerParameters,
              @"
namespace Selraren.Applications.DirectoryAnalyzer.Interop {
  public static class IconTheme {
    public static string GetIconLocation(string iconName)
    {
      Gtk.IconInfo iconInfo = Gtk.IconTheme.Default.LookupIcon(iconName, 16, Gtk.IconLookupFlags.NoSvg);

      if (iconInfo == null)
        return null;
      else
        return iconInfo.Filename;
    }
  }
}"
            );

            // On a failed build each compiler error is written to standard error, and the method
            // is left null.
            if (compilerResults.CompiledAssembly == null) {
              foreach (var msg in compilerResults.Errors) {
                Console.Error.WriteLine(msg);
              }
              return;
            }

            // throwOnError is false, so a missing type leaves getIconLocation null instead of
            // throwing.
            var gnomeIconTheme = compilerResults.CompiledAssembly.GetType("Selraren.Applications.DirectoryAnalyzer.Interop.IconTheme", false);

            if (gnomeIconTheme != null)
              getIconLocation = gnomeIconTheme.GetMethod("GetIconLocation", BindingFlags.Static | BindingFlags.Public);
          }
        }
        catch (Exception ex) {
          Console.Error.WriteLine(ex);
        }
      }

      /// <summary>
      /// Returns null when no file name is found or the file cannot be read as a bitmap, which
      /// sends the facade to the resource theme.
      /// </summary>
      private static Bitmap LookupIcon(string iconName)
      {
        try {
          var fileName = GetIconFileName(iconName);

          if (fileName == null)
            return null;

          // The file is read through a stream that is closed at the end of this block, and a bitmap
          // needs its stream while it lives, so a copy is returned.
          using (var stream = File.OpenRead(fileName))
          using (var bitmap = new Bitmap(stream)) {
            return new Bitmap(bitmap);
          }
        }
        catch (Exception ex) {
          Console.Error.WriteLine("Couldn't load icon {0}: {1}", iconName, ex);
        }

        return null;
      }

      private static string GetIconFileName(string iconName)
      {
        try {
          if (getIconLocation == null)
            return null;

          // Static method, so there is no target instance; a result that is not a string becomes
          // null.
          return getIconLocation.Invoke(null, new object[]{iconName}) as string;
        }
        catch (Exception ex) {
          Console.Error.WriteLine(ex);
        }

        return null;
      }

      /// <summary>
      /// Throws when the GTK lookup is unavailable; IconTheme's static constructor catches this
      /// exception without logging it.
      /// </summary>
      public GnomeIconTheme()
      {
        if (getIconLocation == null)
          throw new PlatformNotSupportedException();
      }

      /// <summary>
      /// ProgramFilesFolder has no case here, so it returns null and the facade serves the resource
      /// folder icon.
      /// </summary>
      Bitmap ISystemIconTheme.GetIcon(IconType type)
      {
        switch (type) {
          case IconType.Folder:
            return LookupIcon("folder");
          case IconType.DesktopFolder:
            return LookupIcon("desktop");
          case IconType.MyDocumentFolder:
            return LookupIcon("folder_home");
          case IconType.FolderSelection:
            return LookupIcon("fileopen");
          default:
            return null;
        }
      }

      Bitmap ISystemIconTheme.GetIcon(Directory directory)
      {
        // Exact string comparison with the special folder path, so a different case or a trailing
        // separator makes the match fail.
        if (Environment.GetFolderPath(Environment.SpecialFolder.Desktop).Equals(directory.FullName))
          return IconTheme.GetIcon(IconType.DesktopFolder);

        if (Environment.GetFolderPath(Environment.SpecialFolder.Personal).Equals(directory.FullName))
          return IconTheme.GetIcon(IconType.MyDocumentFolder);

        return IconTheme.GetIcon(IconType.Folder);
      }

      /// <summary>
      /// Drives get no drive-specific icon in this theme.
      /// </summary>
      Bitmap ISystemIconTheme.GetIcon(Drive drive)
      {
        return IconTheme.GetIcon(IconType.Folder);
      }
    }

    private class AlternativeIconTheme : ISystemIconTheme {
      /// <summary>
      /// One shared blank 16x16 bitmap, returned for every missing or unreadable resource, so this
      /// theme never answers with null.
      /// </summary>
      private static readonly Bitmap Empty = new Bitmap(16, 16);

      private static Bitmap LoadIconFromResource(string iconName)
      {
        // Manifest resource name built from a fixed prefix plus the file name, e.g. "folder.png"
        // becomes "Selraren.Applications.DirectoryAnalyzer.res.icons.folder.png".
        var path = "Selraren.Applications.DirectoryAnalyzer.res.icons." + iconName;

        using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path)) {
          if (stream == null)
            return Empty;

          // A copy, since a bitmap needs its stream while it lives and this one is disposed here.
          try {
            using (var bitmap = new Bitmap(stream))
              return new Bitmap(bitmap);
          }
          catch {
            return Empty;
          }
        }
      }

      /// <summary>
      /// DesktopFolder and ProgramFilesFolder fall into the default case and get the plain folder
      /// icon.
      /// </summary>
      Bitmap ISystemIconTheme.GetIcon(IconType type)
      {
        switch (type) {
          case IconType.FolderSelection:
            return LoadIconFromResource("folder_explore.png");
          case IconType.MyDocumentFolder:
            return LoadIconFromResource("folder_user.png");
          case IconType.Folder:
          default:
            return LoadIconFromResource("folder.png");
        }
      }

      /// <summary>
      /// Routed through the facade, so under this theme it ends in folder.png.
      /// </summary>
      Bitmap ISystemIconTheme.GetIcon(Directory directory)
      {
        return IconTheme.GetIcon(IconType.Folder);
      }

      Bitmap ISystemIconTheme.GetIcon(Drive drive)
      {
        switch (drive.Type) {
          case DriveType.Fixed:
            return LoadIconFromResource("drive.png");
          case DriveType.CDRom:
            return LoadIconFromResource("drive_cd.png");
          case DriveType.Network:
            return LoadIconFromResource("drive_network.png");
          case DriveType.Removable:
            return LoadIconFromResource("drive_disk.png");
          default:
            return IconTheme.GetIcon(IconType.Folder);
        }
      }
    }

    private static readonly ISystemIconTheme iconTheme;
    /// <summary>
    /// Always the resource theme; it is also the second choice for every public lookup.
    /// </summary>
    private static readonly ISystemIconTheme alternativeIconTheme;

    /// <summary>
    /// alternativeIconTheme is set first so that it is ready when iconTheme falls back to it below.
    /// </summary>
    static IconTheme()
    {
      alternativeIconTheme = new AlternativeIconTheme();

      if (Runtime.IsRunningOnWindows) {
        iconTheme = new WindowsIconTheme();
      }
      else {
        try {
          iconTheme = new GnomeIconTheme();
        }
        catch (PlatformNotSupportedException) {
          // do nothing
        }
        catch (Exception ex) {
          Console.Error.WriteLine(ex);
        }

        // Covers both the refused GNOME theme and any other construction failure, which has
        // already been logged.
        if (iconTheme == null)
          iconTheme = alternativeIconTheme;
      }
    }

    public static Bitmap GetIcon(IconType type)
    {
      return iconTheme.GetIcon(type) ?? alternativeIconTheme.GetIcon(type);
    }

    public static Bitmap GetIcon(Directory directory)
    {
      return iconTheme.GetIcon(directory) ?? alternativeIconTheme.GetIcon(directory);
    }

    public static Bitmap GetIcon(Drive drive)
    {
      return iconTheme.GetIcon(drive) ?? alternativeIconTheme.GetIcon(drive);
    }
  }
}
