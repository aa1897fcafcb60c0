/*
 * Entry point of the directory analyzer. With no arguments it opens the main window; with
 * arguments it analyses a directory from the command line and writes a graph image, an XML file or
 * a CSV file. ParseArguments turns the arguments into a RunMode and, for the two batch modes, a
 * Visualizer whose analysis, graphing, rendering and formatting parameters are already filled in.
 * Main runs that visualizer on a worker thread, polls its Status to print progress, and saves or
 * closes the output once the thread ends.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Selraren;
using Selraren.Applications.DirectoryAnalyzer.Analysis;
using Selraren.Applications.DirectoryAnalyzer.Rendering;
using Selraren.Applications.DirectoryAnalyzer.Formatting;
using Selraren.Applications.DirectoryAnalyzer.Graphing;
using Selraren.Applications.DirectoryAnalyzer.UI;
using Selraren.IO.FileSystems;

#endregion

namespace Selraren.Applications.DirectoryAnalyzer {
  public class DirectoryAnalyzer {
    public static string ApplicationName {
      get {
        return (Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0] as AssemblyProductAttribute).Product;
      }
    }

    public static string ApplicationVersion {
      get {
        return (Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0] as AssemblyFileVersionAttribute).Version;
      }
    }

    public static string VersionedApplicationName {
      get {
        return String.Concat(ApplicationName, " version ", ApplicationVersion);
      }
    }

    public static string ApplicationCopyright {
      get {
        return (Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0] as AssemblyCopyrightAttribute).Copyright;
      }
    }
    
    public static string ApplicationDistributionUrl {
      get {
        return (Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDistributionPageAttribute), false)[0] as AssemblyDistributionPageAttribute).Url;
      }
    }
    
    [STAThread]
    public static void Main(string[] args)
    {
      RunMode runmode = RunMode.Default;
      Visualizer visualizer = null;

      // With no arguments runmode stays Default and the window opens.
      runmode = ParseArguments(args, out visualizer);

      switch (runmode) {
        case RunMode.Default:
          // On Windows the windowed application logs by sending console output to a file named
          // after the assembly, in the current working directory; the writer flushes on every
          // write and is wrapped as synchronized so threads can share it.
          if (Runtime.IsRunningOnWindows) {
            TextWriter logWriter = null;

            try {
              logWriter = new StreamWriter(Assembly.GetExecutingAssembly().GetName().Name + ".log");

              (logWriter as StreamWriter).AutoFlush = true;

              logWriter = StreamWriter.Synchronized(logWriter);

              Console.SetOut(logWriter);
            }
            catch {
            }

            // Any failure to open the log is swallowed and console output is left as it was;
            // errors then go to the same writer as output, log file or not.
            Console.SetError(Console.Out);
          }

          try {
            // Settings load from the executable's directory before the window opens, and the
            // finally block saves them even if the window throws.
            Config.Load(Path.GetDirectoryName(Application.ExecutablePath));

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainWindow());
          }
          finally {
            Config.Save();
          }
          break;
        case RunMode.Visualize:
        case RunMode.Format:
          // Both batch modes reach here only after ParseArguments has built the visualizer, so it
          // is not null.
          Console.WriteLine("Analysing directory: {0}", visualizer.AnalysisContext.Parameter.AnalysisDirectory.FullName);

          // The analysis runs off the main thread so this thread can report progress; the delegate
          // reads runmode, which does not change after the thread starts.
          Thread analysisThread = new Thread(delegate() {
            if (runmode == RunMode.Visualize)
              visualizer.Visualize();
            else
              visualizer.Format();
          });

          analysisThread.Start();

          // Join with a 125 ms timeout turns the wait into a polling loop that prints progress
          // about eight times a second until the worker finishes; a null Status is skipped.
          while (!analysisThread.Join(125)) {
            var status = visualizer.Status;

            if (status == null)
              continue;

            // A Total of -1 means the item count is unknown, so only the percentage is shown;
            // otherwise processed and total counts are printed.
            if (status.Total == -1)
              ConsoleUtils.WriteProgress(status.Percentage);
            else
              ConsoleUtils.WriteProgress(status.Processed, status.Total);
          }

          string outputFile = visualizer.AnalysisContext.Parameter.OutputFile;

          // Output is finished here on the main thread after the worker has ended: the rendering
          // result is saved to the output file, or the formatting result is closed.
          if (runmode == RunMode.Visualize)
            visualizer.RenderingContext.Result.Save(outputFile);
          else
            visualizer.FormattingContext.Result.Formatted.Close();

          Console.WriteLine("The graph was output to: {0}", outputFile);
          Console.WriteLine("Completed.");
          break;
        // The nonzero exit code lets a calling script detect that the run did not complete.
        case RunMode.Abort:
          Console.Error.WriteLine("中断しました。");
          Environment.ExitCode = 1;
          break;
        case RunMode.Usage:
          ShowUsage();
          break;
      }
    }

    /// <summary>
    /// Outcome of argument parsing; Visualize and Format also need the Visualizer that
    /// ParseArguments hands back through its out parameter.
    /// </summary>
    private enum RunMode {
      Default,
      Visualize,
      Format,
      Usage,
      Abort,
    }

    /// <summary>
    /// Returns Default for no arguments, Usage when any argument is a help switch, and Abort when
    /// the directory is missing or the user declines to create the output directory. Otherwise it
    /// returns Visualize, or Format with /xml or /csv. A malformed number, color name or regex
    /// makes the parse call throw, and nothing here catches it.
    /// </summary>
    private static RunMode ParseArguments(string[] args, out Visualizer visualizer)
    {
      visualizer = null;

      if (args.Length < 1)
        return RunMode.Default;

      // Help switches are checked before anything else, wherever they appear, so they win over
      // every other argument.
      foreach (string arg in args) {
        if ("/?" == arg || "/help" == arg) {
          return RunMode.Usage;
        }

        if (!Runtime.IsRunningOnWindows && "--help" == arg) {
          return RunMode.Usage;
        }
      }

      // The first argument is always the directory to analyse and must already exist.
      if (!System.IO.Directory.Exists(args[0])) {
        Console.Error.WriteLine("ディレクトリ{0}は存在しません。", args[0]);
        return RunMode.Abort;
      }

      // positionalArgs starts as all args minus the directory. Recognised options are removed from
      // it below, so whatever remains is positional.
      List<string> positionalArgs = new List<string>(args);

      positionalArgs.RemoveAt(0);

      RunMode runmode = RunMode.Visualize;

      int? outputWidth = null;
      int? outputHeight = null;
      int? analysisDepth = null;
      float? innerDiameterPercent = null;
      ColoringMode? coloringMode = null;
      int? coloringHue = null;
      Regex excludeRegex = null;
      FormatType? formatType = null;
      bool? silent = null;
      bool? individuate = null;
      DirectoryEntryCompareMode? compareMode = null;
      DirectoryEntryCompareOrder? compareOrder = null;
      Color? backgroundColor = null;
      Color? textColor = null;
      int? fontSize = null;
      bool? drawSmallEntries = null;
      bool? drawNames = null;

      // This loop runs over all arguments, the directory included; anything not starting with a
      // slash is skipped here and stays positional.
      foreach (string arg in args) {
        if (!arg.StartsWith("/"))
          continue;

        // Keys are matched in lower case, but the value is cut from the original argument, so a
        // regex or file name keeps its case.
        string key = arg.Substring(1).ToLowerInvariant();
        string val = String.Empty;

        if (key.Contains(":")) {
          // key has lost the leading slash, so the colon sits one place later in arg and the value
          // starts one after it: for "/w:800" key is "w:800", IndexOf returns 1 and the value is
          // arg.Substring(3), which is "800".
          val = arg.Substring(key.IndexOf(":") + 2);
          key = key.Substring(0, key.IndexOf(":"));
        }

        switch (key) {
          case "width":
          case "w":
            outputWidth = int.Parse(val);
            break;
          case "height":
          case "h":
            outputHeight = int.Parse(val);
            break;
          case "depth":
          case "d":
            analysisDepth = int.Parse(val);
            break;
          case "dia":
            // Only ratios from 0.1 to 0.9 are kept; a value such as 0.95 is discarded and the
            // renderer's default applies.
            innerDiameterPercent = float.Parse(val);

            if (0.1f <= innerDiameterPercent && innerDiameterPercent <= 0.9f)
              break;

            innerDiameterPercent = null;

            break;
          case "colmode":
            coloringMode = EnumUtils.ParseIgnoreCase<ColoringMode>(val);
            break;
          case "colhue":
            coloringHue = int.Parse(val);
            break;
          case "exclude":
            excludeRegex = new Regex(val);
            break;
          // Setting a format switches the run to Format mode further down; if both /xml and /csv
          // are given, the later one wins.
          case "xml":
            formatType = FormatType.Xml;
            break;
          case "csv":
            formatType = FormatType.Csv;
            break;
          case "silent":
          case "quiet":
          case "s":
            silent = true;
            break;
          case "individuate":
          case "i":
            individuate = true;
            break;
          case "name":
          case "n":
            compareMode = DirectoryEntryCompareMode.ByName;
            break;
          case "fullpath":
          case "f":
            compareMode = DirectoryEntryCompareMode.ByFullName;
            break;
          case "reverse":
            compareOrder = DirectoryEntryCompareOrder.Descending;
            break;
          case "bg":
            // Color names are parsed case-insensitively as KnownColor members, so /bg:black works.
            backgroundColor = Color.FromKnownColor((KnownColor)Enum.Parse(typeof(KnownColor), val, true));
            break;
          case "text":
            textColor = Color.FromKnownColor((KnownColor)Enum.Parse(typeof(KnownColor), val, true));
            break;
          case "textsize":
            fontSize = int.Parse(val);
            break;
          case "detail":
            drawSmallEntries = true;
            break;
          case "nolabel":
            drawNames = false;
            break;
          default:
            // Unrecognised options are left in positionalArgs, so if one is last it is taken as the
            // output file name.
            continue;
        }

        positionalArgs.Remove(arg);
      }

      string outputFile = null;

      // With no positional argument the output name depends on the format: graph.xml, graph.csv or
      // graph.png. With several positional arguments only the last is used.
      if (positionalArgs.Count == 0) {
        if (formatType.HasValue) {
          switch (formatType.Value) {
            case FormatType.Xml:
              outputFile = "graph.xml";
              break;
            case FormatType.Csv:
              outputFile = "graph.csv";
              break;
            default:
              break;
          }
        }
        else {
          outputFile = "graph.png";
        }
      }
      else {
        outputFile = positionalArgs[positionalArgs.Count - 1];
      }

      // Relative names resolve against the current working directory.
      outputFile = Path.GetFullPath(outputFile);

      string outputDir = Path.GetDirectoryName(outputFile);

      // A missing output directory is created only if the user answers yes; the question defaults
      // to no, and declining aborts the run.
      if (!System.IO.Directory.Exists(outputDir)) {
        if (ConsoleUtils.AskYesNo(false, "出力先のディレクトリ'{0}'が存在しません。　作成しますか", outputDir) == true) {
          System.IO.Directory.CreateDirectory(outputDir);
        }
        else {
          return RunMode.Abort;
        }
      }

      visualizer = new Visualizer(FileSystem.GetDirectory(args[0]));

      var ap = visualizer.AnalysisContext.Parameter;

      ap.OutputFile = outputFile;

      if (analysisDepth.HasValue)
        ap.AnalysisDepth = analysisDepth.Value;

      if (excludeRegex == null) {
        ap.ScanPredicate = null;
      }
      else {
        // Files always pass this predicate; a directory passes unless its full path matches the
        // pattern.
        ap.ScanPredicate = delegate(DirectoryEntry entry) {
          return !(entry is Selraren.IO.FileSystems.Directory) || !excludeRegex.IsMatch(entry.FullName);
        };
      }

      var gp = visualizer.GraphingContext.Parameter;

      // The same depth limit is applied to both the scan and the graph.
      if (analysisDepth.HasValue)
        gp.MaxDepth = analysisDepth.Value;

      // Missing choices fall back to size order, ascending. Individuate is off by default, so files
      // and directories are sorted together.
      gp.Comparison = DirectoryEntryComparison.GetComparison(compareMode ?? DirectoryEntryCompareMode.BySize, compareOrder ?? DirectoryEntryCompareOrder.Ascending, individuate ?? false);

      var rp = visualizer.RenderingContext.Parameter;

      if (outputWidth.HasValue)
        rp.OutputWidth = outputWidth.Value;
      if (outputHeight.HasValue)
        rp.OutputHeight = outputHeight.Value;
      if (innerDiameterPercent.HasValue)
        rp.InnerDiameterPercent = innerDiameterPercent.Value;
      if (coloringMode.HasValue)
        rp.ColoringMode = coloringMode.Value;
      if (coloringHue.HasValue)
        rp.ColoringHue = coloringHue.Value;
      // Unlike the other rendering settings, DrawSmallEntries is always assigned, false unless
      // /detail was given; the rest keep the RenderingParameter defaults when omitted.
      rp.DrawSmallEntries = drawSmallEntries ?? false;
      if (drawNames.HasValue)
        rp.DrawNames = drawNames.Value;
      if (backgroundColor.HasValue)
        rp.BackgroundColor = backgroundColor.Value;
      if (textColor.HasValue)
        rp.TextColor = textColor.Value;
      if (fontSize.HasValue)
        rp.FontSize = fontSize.Value;

      var fp = visualizer.FormattingContext.Parameter;

      // The output file is opened now, before any analysis runs, which creates or overwrites it,
      // and Main closes the output after formatting. XML is written as UTF-8 and CSV in
      // Encoding.Default.
      if (formatType.HasValue) {
        fp.Type = formatType.Value;

        runmode = RunMode.Format;

        switch (formatType.Value) {
          case FormatType.Xml:
            fp.Writer = new StreamWriter(outputFile, false, Encoding.UTF8);
            break;
          case FormatType.Csv:
            fp.Writer = new StreamWriter(outputFile, false, Encoding.Default);
            break;
        }
      }

      // Silent mode discards standard output only; errors still reach the standard error stream.
      if (silent ?? false) {
        Console.SetOut(TextWriter.Null);
      }

      return runmode;
    }

    private static void ShowUsage()
    {
      // A fresh RenderingParameter supplies the default values quoted in the help text, so the
      // text follows any change to those defaults.
      RenderingContext.RenderingParameter rpDefault = new RenderingContext.RenderingParameter();

      // The example path and command line follow the platform, with mono placed in front of the
      // executable under Mono.
      string pathSample = Runtime.IsRunningOnWindows ? @"C:\Users\hoge\Documents\" : "/home/hoge/";
      string cmdExe = Runtime.IsRunningOnMono ? "mono DirectoryAnalyzer.exe" : "DirectoryAnalyzer.exe";

      string[] usage = new string[] {
        VersionedApplicationName,
        ApplicationCopyright,
        ApplicationDistributionUrl,
        String.Empty,
        "使い方:", 
        "  DirectoryAnalyzer.exe ディレクトリ名 [オプション] [出力ファイル名]",
        String.Empty,
        "グラフのオプション:", 
        "  次のオプションを組み合わせて使用できます。", 
        "  /width:[幅]       出力する解析結果の画像の幅",
        string.Format("  /w:[幅]           デフォルト: {0}ピクセル", rpDefault.OutputWidth), 
        String.Empty, 
        "  /height:[高さ]    出力する解析結果の画像の高さ", 
        string.Format("  /h:[高さ]         デフォルト: {0}ピクセル", rpDefault.OutputHeight), 
        String.Empty, 
        "  /depth:[深さ]     出力する解析結果の最大の深さ", 
        "  /d:[深さ]         デフォルト: 指定なし(すべての階層を解析)", 
        String.Empty, 
        "  /dia:[内径]       出力するグラフの内径(0.1〜0.9)", 
        string.Format("                    デフォルト: {0:F2}", rpDefault.InnerDiameterPercent), 
        String.Empty, 
        "  /colmode:[モード] 出力するグラフの色付けモード", 
        string.Format("                    {0}: ディレクトリ別に色分けする", ColoringMode.Directory.ToString().ToLower()), 
        string.Format("                    {0}: サイズの大きさに従って色分けする", ColoringMode.Volume.ToString().ToLower()), 
        string.Format("                    デフォルト: {0}", rpDefault.ColoringMode.ToString().ToLower()), 
        String.Empty, 
        "  /colhue:[色相]    出力するグラフの色相(0〜359)", 
        string.Format("                    /colmode:{0}の場合のみ有効", ColoringMode.Volume.ToString().ToLower()), 
        string.Format("                    デフォルト: {0}", rpDefault.ColoringHue), 
        String.Empty, 
        "  /bg:[KnownColor]  指定したKnownColorを背景色とする",
        "                    有効な値はSystem.Drawing.KnownColorで定義",
        "                    されている値",
        String.Empty,
        "  /text:[KnownColor]指定したKnownColorを文字色とする",
        "                    有効な値はSystem.Drawing.KnownColorで定義",
        "                    されている値",
        String.Empty,
        "  /textsize:[サイズ]文字のサイズ(ポイント単位)",
        string.Format("                    デフォルト: {0}", rpDefault.FontSize),
        String.Empty,
        "  /detail           微少なエントリも描画する",
        String.Empty,
        "  /nolabel          グラフ内にエントリ名を描画しない",
        String.Empty,
        "出力形式に関するオプション:",
        "  /csv              CSV形式で結果を出力する",
        String.Empty,
        "  /xml              XML形式で結果を出力する",
        String.Empty,
        "  /individuate      ファイルとディレクトリを区別する",
        "  /i",
        String.Empty,
        "  /name             サイズ順ではなく名前順にソートする",
        "  /n",
        String.Empty,
        "  /fullpath         サイズ順ではなくフルパス名順にソートする",
        "  /f",
        String.Empty,
        "  /reverse          ソート順を逆にする",
        String.Empty,
        "動作に関するオプション:", 
        "  /exclude:[Regex]  正規表現にマッチするディレクトリを除外して",
        "                    解析する",
        String.Empty,
        "  /silent           エラーを除く一切のメッセージを表示しない", 
        "  /quiet", 
        "  /s", 
        String.Empty, 
        "  /help, /?         使い方を表示する", 
        String.Empty, 
        "使用例:", 
        string.Format("  {0} {1} analyzed.bmp", cmdExe, pathSample), 
        string.Format("    {0}の解析結果をanalyzed.bmpに保存する", pathSample), 
        String.Empty, 
        string.Format("  {0} {1} /bg:black /text:white /dia:0.2 analyzed.png", cmdExe, pathSample), 
        "    背景を黒、文字色を白、ディスクの中心を小さめにして、", 
        "    PNG形式で保存する", 
        String.Empty, 
        string.Format("  {0} {1} /csv /i files.csv", cmdExe, pathSample), 
        "    サイズが大きいファイルの一覧をCSV形式で出力する", 
        "    ファイルとディレクトリは別々に分けた状態で出力する",
        String.Empty,
		};

      // Usage goes to standard error, like the abort messages.
      foreach (string line in usage) {
        Console.Error.WriteLine(line);
      }
    }
  }
}
