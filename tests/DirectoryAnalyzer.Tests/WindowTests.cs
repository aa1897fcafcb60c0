/*
 * Drives a shown MainWindow through its non-public methods and fields by reflection. It checks the
 * tabulator list, its title box and the history after scanning a TestDirectory, and checks that
 * Config writes back what it loaded. Call picks the one instance method whose name and parameter
 * types fit the arguments; Field reads a private field; Rows returns the list's item texts sorted
 * ordinally.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Selraren.Applications.DirectoryAnalyzer.Graphing;
using Selraren.Applications.DirectoryAnalyzer.UI;
using FileSystem = Selraren.IO.FileSystems.FileSystem;
using Xunit;

namespace Selraren.Applications.DirectoryAnalyzer.Tests {
  /// <summary>Drives MainWindow's own handlers; needs a display (xvfb-run).</summary>
  [Collection("Console")]
  public class WindowTests {
    /// <summary>
    /// Single throws unless exactly one method matches by name, parameter count and the arguments'
    /// runtime types; a null argument never matches.
    /// </summary>
    private static object Call(MainWindow window, string method, params object[] args)
    {
      return typeof(MainWindow).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
        .Single(m => m.Name == method && m.GetParameters().Length == args.Length && m.GetParameters().Select((p, i) => p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok))
        .Invoke(window, args);
    }

    private static T Field<T>(MainWindow window, string name)
    {
      return (T)typeof(MainWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
    }

    private static string[] Rows(MainWindow window)
    {
      // Sorting makes the checks independent of the order the window lists items in.
      return Field<ListView>(window, "listViewTabulator").Items.Cast<ListViewItem>().Select(item => item.Text).OrderBy(t => t, StringComparer.Ordinal).ToArray();
    }

    [Fact]
    public void ScanFillsTheTabulatorAndHistoryAndSearchHighlights()
    {
      using (var dir = new TestDirectory())
      using (var window = new MainWindow()) {
        window.Show();
        Call(window, "Visualize", FileSystem.GetDirectory(dir.Path));

        DateTime deadline = DateTime.Now.AddSeconds(30);
        // Events are pumped until visualized gets an entry or 30 seconds pass, so the checks below
        // see the finished scan.
        while (Field<IList>(window, "visualized").Count == 0 && DateTime.Now < deadline)
          Application.DoEvents();

        // Directories end in a slash, and entries of nested directories are listed too.
        Assert.Equal(new[] { "a.png", "b.txt", "big.bin", "deep/", "sub/" }, Rows(window));
        Assert.Equal(dir.Path, Field<TextBox>(window, "textBoxTabulatorTitle").Text);
        Assert.Contains(Field<ToolStripMenuItem>(window, "toolStripMenuItemVisualize_History").DropDownItems.Cast<ToolStripItem>(), item => item.Text.Contains(dir.Path));

        // A wildcard search narrows the rows to matching names.
        Call(window, "SearchByWildcard", "*.png");
        Assert.Equal(new[] { "a.png" }, Rows(window));

        // The regex ^b matches both names that start with b.
        Call(window, "SearchByRegex", "^b");
        Assert.Equal(new[] { "b.txt", "big.bin" }, Rows(window));

        // Clearing the search brings back all five rows.
        Call(window, "ClearSearch");
        Assert.Equal(5, Rows(window).Length);

        var title = Field<TextBox>(window, "textBoxTabulatorTitle");
        var graph = Field<Viewer>(window, "viewer").Graph;
        var sub = graph.GetAllElements().OfType<ITreeGraphElement>().Single(e => e.DirectoryTree.Name == "sub");
        // Viewing sub lists only the entries below it.
        Call(window, "ViewDirectory", sub);
        Assert.Equal(new[] { "a.png", "b.txt", "deep/" }, Rows(window));

        // Ascending returns to the root; one step back goes to sub, and one step forward returns
        // to the root.
        Call(window, "AscendDirectory");
        Assert.Equal(dir.Path, title.Text);
        Call(window, "BackHistory", 1);
        Assert.Equal(Path.Combine(dir.Path, "sub"), title.Text);
        Call(window, "ForwardHistory", 1);
        Assert.Equal(dir.Path, title.Text);

        // With the history full (5), viewing a tree after stepping back drops only the forward entry.
        Call(window, "ViewDirectory", sub);
        Call(window, "AscendDirectory");
        Call(window, "BackHistory", 1);
        Call(window, "AscendDirectory");
        DirectoryTree[] forwards, backwards;
        Field<Viewer>(window, "viewer").GetHistory(out forwards, out backwards);
        Assert.Equal(4, backwards.Length);

        // With at most 2 rows, the other three entries fold into one note row, which sorts last
        // here only because Rows sorts ordinally.
        Call(window, "SetTabulateMax", 2);
        // Files come first, largest first, and a note counts the rest.
        Assert.Equal(new[] { "a.png", "big.bin", "他に3個のファイル・フォルダがあります" }, Rows(window));
      }
    }

    [Fact]
    public void ConfigReadsBackWhatItSaves()
    {
      string dir = Path.Combine(Path.GetTempPath(), "da-config-" + Guid.NewGuid().ToString("N"));
      string ini = Path.Combine(dir, "DirectoryAnalyzer.ini");

      System.IO.Directory.CreateDirectory(dir);
      // Both keys sit in the section Config reads, and the saved file must still hold them.
      File.WriteAllLines(ini, new[] { "[VisualizerGraphOptionDefaults]", "BackgroundColor=Black", "ColoringHue=42" });

      try {
        // Config.Load is given the folder and reads DirectoryAnalyzer.ini from it.
        Config.Load(dir);
        Config.Save();

        string saved = File.ReadAllText(ini);
        Assert.Contains("BackgroundColor=Black", saved);
        Assert.Contains("ColoringHue=42", saved);
      }
      finally {
        // Emptying the ini and loading it again resets the shared Config before the folder is
        // removed.
        File.WriteAllLines(ini, new string[0]);
        Config.Load(dir);
        System.IO.Directory.Delete(dir, true);
      }
    }
  }
}
