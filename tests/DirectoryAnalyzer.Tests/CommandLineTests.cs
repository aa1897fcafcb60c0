/*
 * Runs DirectoryAnalyzer.Main against a TestDirectory and checks the files and messages it writes.
 * Run swaps stdout, stderr and stdin for in-memory ones and resets the exit code. It puts the real
 * streams back even when Main throws, so tests in the Console collection do not see each other's
 * output. The expected sizes and percentages follow from the fixed file sizes that TestDirectory
 * writes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Selraren.Applications.DirectoryAnalyzer.Tests {
  /// <summary>Runs Main as a user does on the command line; the console is swapped, so these run one at a time.</summary>
  [Collection("Console")]
  public class CommandLineTests {
    private static string Run(string input, params string[] args)
    {
      var output = new StringWriter();
      var oldOut = Console.Out;
      var oldErr = Console.Error;
      var oldIn = Console.In;

      Console.SetOut(output);
      // Errors go to the same writer, so messages such as the missing-directory notice land in the
      // returned text.
      Console.SetError(output);
      // The input string answers any prompt Main reads, such as the question whether to create an
      // output folder.
      Console.SetIn(new StringReader(input));
      // Clearing the exit code keeps one run's failure code from reaching the next run's
      // assertion.
      Environment.ExitCode = 0;

      try {
        DirectoryAnalyzer.Main(args);
      }
      finally {
        Console.SetOut(oldOut);
        Console.SetError(oldErr);
        Console.SetIn(oldIn);
      }

      return output.ToString();
    }

    [Fact]
    public void WritesTheGraphAsPngWithTheGivenSize()
    {
      using (var dir = new TestDirectory()) {
        string png = Path.Combine(dir.Path, "graph.png");

        Run("", dir.Path, "/w:200", "/h:100", "/bg:Black", "/silent", png);

        using (var bitmap = new Bitmap(png)) {
          Assert.Equal(new Size(200, 100), bitmap.Size);
          // The background is made transparent; the disc through the middle column is drawn.
          Assert.Equal(0, bitmap.GetPixel(2, 2).A);
          Assert.Contains(Enumerable.Range(0, 100), y => bitmap.GetPixel(100, y).A == 255);
        }
      }
    }

    [Fact]
    public void WritesTheEntriesAsCsv()
    {
      using (var dir = new TestDirectory()) {
        string csv = Path.Combine(dir.Path, "list.csv");

        Run("", dir.Path, "/csv", "/i", csv);

        string[] lines = File.ReadAllLines(csv);
        Assert.Equal("種類,名前,容量[%],容量[Bytes],フルパス", lines[0]);
        // 300000 of the 450000 bytes is 66.67 percent, and the name and full path are quoted.
        Assert.Contains(string.Format("f,\"big.bin\",66.67 %,300000,\"{0}\"", Path.Combine(dir.Path, "big.bin")), lines);
        // b.txt lies two levels down yet is listed; 50000 of 450000 gives 11.11 percent.
        Assert.Contains(lines, line => line.StartsWith("f,\"b.txt\",11.11 %,50000,"));
      }
    }

    [Fact]
    public void ExcludeAndDepthSwitchesLeaveDirectoriesOut()
    {
      using (var dir = new TestDirectory()) {
        string csv = Path.Combine(dir.Path, "list.csv");

        // The pattern deep$ matches the deep directory, so no line may name it or b.txt beneath
        // it.
        Run("", dir.Path, "/csv", "/i", "/exclude:deep$", csv);
        Assert.DoesNotContain(File.ReadAllLines(csv), line => line.Contains("deep"));

        // With depth 1 only the root's direct children are listed, yet sub still reports all
        // 150000 bytes below it, 33.33 percent.
        Run("", dir.Path, "/csv", "/i", "/d:1", csv);
        Assert.DoesNotContain(File.ReadAllLines(csv), line => line.Contains("a.png"));
        Assert.Contains(File.ReadAllLines(csv), line => line.StartsWith("d,\"sub\",33.33 %,150000,"));
      }
    }

    [Fact]
    public void WritesTheEntriesAsXml()
    {
      using (var dir = new TestDirectory()) {
        string xml = Path.Combine(dir.Path, "list.xml");

        Run("", dir.Path, "/xml", "/i", xml);

        var document = new System.Xml.XmlDocument();
        document.Load(xml);
        var file = (System.Xml.XmlElement)document.SelectSingleNode("/directoryAnalyzerResult/result/file[@name='a.png']");
        Assert.Equal("100000", file.GetAttribute("size"));
        Assert.Equal(Path.Combine(dir.Path, "sub"), file.GetAttribute("directory"));
        // The statistics total is the sum of all three files: 300000 + 100000 + 50000.
        Assert.Equal("450000", document.SelectSingleNode("/directoryAnalyzerResult/statistics/size").InnerText);
      }
    }

    [Fact]
    public void HelpSwitchesPrintTheUsage()
    {
      // Each help form must print the usage even though the given directory does not exist.
      foreach (string help in new[] { "/help", "/?", "--help" })
        Assert.Contains("/csv", Run("", "/no/such/dir", help));
    }

    [Fact]
    public void MissingDirectoryAborts()
    {
      string output = Run("", "/no/such/dir");

      // Exit code 1 marks the abort.
      Assert.Contains("ディレクトリ/no/such/dirは存在しません。", output);
      Assert.Equal(1, Environment.ExitCode);
    }

    [Fact]
    public void MissingOutputDirectoryIsMadeOnlyWhenTheUserSaysYes()
    {
      using (var dir = new TestDirectory()) {
        string declined = Path.Combine(dir.Path, "no", "out.csv");
        string accepted = Path.Combine(dir.Path, "yes", "out.csv");

        // An empty answer declines, so no folder is made and Main exits with 1.
        Run("\n", dir.Path, "/csv", declined);
        Assert.Equal(1, Environment.ExitCode);
        Assert.False(System.IO.Directory.Exists(Path.GetDirectoryName(declined)));

        // Answering y creates the missing folder, and the CSV file is written into it.
        Run("y\n", dir.Path, "/csv", accepted);
        Assert.True(File.Exists(accepted));
      }
    }
  }
}
