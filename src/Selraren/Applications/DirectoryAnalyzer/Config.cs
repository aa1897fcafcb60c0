/*
 * Keeps two sets of graph option defaults, one for the interactive visualizer and one for saved
 * graph output, and moves them between an INI file, the options dialog and rendering or graphing
 * parameters. Load reads the INI file from a given directory into both shared instances and
 * remembers its path, and Save writes both back to that same path, so Load must run before Save.
 * Each set derives from a common base that handles the shared rendering options, and every
 * subclass override calls the base first. Dialog values come in through Store and go out through
 * Apply.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Selraren.Applications.DirectoryAnalyzer;
using Selraren.Formats.Ini;

namespace Selraren.Applications.DirectoryAnalyzer {
  public static class Config {
    internal const string DefaultConfigFileName = "DirectoryAnalyzer.ini";

    /// <summary>
    /// Base for an option set. Every member reads or writes the section named by SectionName, so
    /// two subclasses can share one INI document without their keys colliding.
    /// </summary>
    internal abstract class GraphOptionDefaultsBase {
      protected abstract string SectionName {get;}

      private Rendering.ColoringMode coloringMode = Rendering.RenderingContext.RenderingParameterDefaults.ColoringMode;
      private int coloringHue = Rendering.RenderingContext.RenderingParameterDefaults.ColoringHue;
      /// <summary>
      /// High quality drawing defaults to on, and Apply turns this one flag into three GDI+ quality
      /// settings.
      /// </summary>
      private bool drawHighQuality = true;
      private bool drawSmallEntries = Rendering.RenderingContext.RenderingParameterDefaults.DrawSmallEntries;
      private Color backgroundColor = Rendering.RenderingContext.RenderingParameterDefaults.BackgroundColor;
      private Color textColor = Rendering.RenderingContext.RenderingParameterDefaults.TextColor;

      private Analysis.DirectoryEntryCompareMode entryCompareMode = Analysis.DirectoryEntryCompareMode.BySize;
      private bool compareEntryType = true;

      internal virtual void LoadFrom(IniDocument document)
      {
        // Every call passes the field's present value as the fallback argument, along with a
        // parser for the text, so the key name, field and parser must stay in step with SaveTo.
        var section = document[SectionName];
        coloringMode = section.Get<Rendering.ColoringMode>("ColoringMode", coloringMode, EnumUtils.Parse<Rendering.ColoringMode>);
        coloringHue = section.Get<int>("ColoringHue", coloringHue, Convert.ToInt32);
        drawHighQuality = section.Get<bool>("DrawHighQuality", drawHighQuality, Convert.ToBoolean);
        drawSmallEntries = section.Get<bool>("DrawSmallEntries", drawSmallEntries, Convert.ToBoolean);
        backgroundColor = section.Get<Color>("BackgroundColor", backgroundColor, (val) => Color.FromName(val));
        textColor = section.Get<Color>("TextColor", textColor, (val) => Color.FromName(val));
        entryCompareMode = section.Get<Analysis.DirectoryEntryCompareMode>("EntryCompareMode", entryCompareMode, EnumUtils.Parse<Analysis.DirectoryEntryCompareMode>);
        compareEntryType = section.Get<bool>("CompareEntryType", compareEntryType, Convert.ToBoolean);
      }

      internal virtual void SaveTo(IniDocument document)
      {
        var section = document[SectionName];
        // Values are written as plain ToString text in the form the parsers in LoadFrom read back.
        // For example, true is written as "True", which Convert.ToBoolean accepts, and colors go
        // out as Color.Name to match Color.FromName.
        section["ColoringMode"] = coloringMode.ToString();
        section["ColoringHue"] = coloringHue.ToString();
        section["DrawHighQuality"] = drawHighQuality.ToString();
        section["DrawSmallEntries"] = drawSmallEntries.ToString();
        section["BackgroundColor"] = backgroundColor.Name;
        section["TextColor"] = textColor.Name;
        section["EntryCompareMode"] = entryCompareMode.ToString();
        section["CompareEntryType"] = compareEntryType.ToString();
      }

      internal virtual void Apply(UI.GraphOptionDialog dialog)
      {
        dialog.ColoringMode = coloringMode;
        dialog.ColoringHue = coloringHue;
        dialog.DrawHighQuality = drawHighQuality;
        dialog.DrawSmallEntries = drawSmallEntries;
        dialog.GraphBackgroundColor = backgroundColor;
        dialog.EntryCompareMode = entryCompareMode;
        dialog.CompareEntryType = compareEntryType;
      }

      internal virtual void Apply(Rendering.RenderingContext.RenderingParameter param)
      {
        param.ColoringMode = coloringMode;
        param.ColoringHue = coloringHue;

        // One flag picks all three settings. True gives anti-aliased shapes and text with
        // high-quality bicubic scaling. False gives high-speed smoothing, the system default text
        // hint and nearest-neighbor scaling.
        if (drawHighQuality)
        {
          param.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
          param.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
          param.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        }
        else {
          param.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
          param.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
          param.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
        }

        param.DrawSmallEntries = drawSmallEntries;
        param.BackgroundColor = backgroundColor;
        param.TextColor = textColor;
      }

      /// <summary>
      /// Copies the choices from the dialog back into the fields, so a later SaveTo or Apply uses
      /// them.
      /// </summary>
      internal virtual void Store(UI.GraphOptionDialog dialog)
      {
        this.coloringMode = dialog.ColoringMode;
        this.coloringHue = dialog.ColoringHue;
        this.drawHighQuality = dialog.DrawHighQuality;
        this.drawSmallEntries = dialog.DrawSmallEntries;
        this.backgroundColor = dialog.GraphBackgroundColor;
        this.textColor = dialog.GraphTextColor;
        this.entryCompareMode = dialog.EntryCompareMode;
        this.compareEntryType = dialog.CompareEntryType;
      }
    }

    /// <summary>
    /// Defaults for the interactive visualizer, kept under the VisualizerGraphOptionDefaults
    /// section. On top of the base options, it turns the entry compare mode and the entry-type flag
    /// into a graphing comparison.
    /// </summary>
    internal class VisualizerGraphOptionDefaultsImpl: GraphOptionDefaultsBase {
      private Analysis.DirectoryEntryCompareMode entryCompareMode = Analysis.DirectoryEntryCompareMode.BySize;
      private bool compareEntryType = true;

      protected override string SectionName
      {
        get { return "VisualizerGraphOptionDefaults"; }
      }

      internal override void LoadFrom(IniDocument document)
      {
        base.LoadFrom(document);

        var section = document[SectionName];
        entryCompareMode = section.Get<Analysis.DirectoryEntryCompareMode>("EntryCompareMode", entryCompareMode, EnumUtils.Parse<Analysis.DirectoryEntryCompareMode>);
        compareEntryType = section.Get<bool>("CompareEntryType", compareEntryType, Convert.ToBoolean);
      }

      internal override void SaveTo(IniDocument document)
      {
        base.SaveTo(document);

        var section = document[SectionName];
        section["EntryCompareMode"] = entryCompareMode.ToString();
        section["CompareEntryType"] = compareEntryType.ToString();
      }

      internal override void Apply(UI.GraphOptionDialog dialog)
      {
        base.Apply(dialog);

        dialog.EntryCompareMode = entryCompareMode;
        dialog.CompareEntryType = compareEntryType;
      }

      /// <summary>
      /// Builds an ascending comparison from the stored mode and entry-type flag and sets it on the
      /// parameter. It returns true only when that comparison differs from the delegate already
      /// set, so an unchanged sort order reports false.
      /// </summary>
      internal bool Apply(Graphing.GraphingContext.GraphingParameter param)
      {
        var comparison = Analysis.DirectoryEntryComparison.GetComparison(entryCompareMode,
                                                                         Analysis.DirectoryEntryCompareOrder.Ascending,
                                                                         compareEntryType);
        // Both sides are cast to Delegate, so the check uses delegate equality. Two delegates for
        // the same method and target count as equal even when they are distinct instances.
        var operationChanged = (Delegate)param.Comparison != (Delegate)comparison;

        param.Comparison = comparison;

        return operationChanged;
      }

      internal override void Store(UI.GraphOptionDialog dialog)
      {
        base.Store(dialog);

        this.entryCompareMode = dialog.EntryCompareMode;
        this.compareEntryType = dialog.CompareEntryType;
      }
    }

    /// <summary>
    /// Defaults for saved graph output, kept under the SaveGraphOptionDefaults section. It adds
    /// font size, output size, name and statistics drawing, and the inner diameter percentage.
    /// </summary>
    internal class SaveGraphOptionDefaultsImpl: GraphOptionDefaultsBase {
      private int fontSize = Rendering.RenderingContext.RenderingParameterDefaults.FontSize;
      /// <summary>
      /// A single size is kept because Apply uses it for both the output width and the output
      /// height.
      /// </summary>
      private int outputSize = Rendering.RenderingContext.RenderingParameterDefaults.OutputWidth;
      private bool drawNames = Rendering.RenderingContext.RenderingParameterDefaults.DrawNames;
      private bool drawStatistics = Rendering.RenderingContext.RenderingParameterDefaults.DrawStatistics;
      private float innerDiameterPercent = Rendering.RenderingContext.RenderingParameterDefaults.InnerDiameterPercent;

      protected override string SectionName
      {
        get { return "SaveGraphOptionDefaults"; }
      }

      internal override void LoadFrom(IniDocument document)
      {
        base.LoadFrom(document);

        var section = document[SectionName];
        fontSize = section.Get<int>("FontSize", fontSize, Convert.ToInt32);
        outputSize = section.Get<int>("OutputSize", outputSize, Convert.ToInt32);
        drawNames = section.Get<bool>("DrawNames", drawNames, Convert.ToBoolean);
        drawStatistics = section.Get<bool>("DrawStatistics", drawStatistics, Convert.ToBoolean);
        // The float is parsed with Convert.ToSingle and written with ToString, both under the
        // current culture, so the decimal separator in the file follows that culture.
        innerDiameterPercent = section.Get<float>("InnerDiameterPercent", innerDiameterPercent, Convert.ToSingle);
      }

      internal override void SaveTo(IniDocument document)
      {
        base.SaveTo(document);

        var section = document[SectionName];
        section["FontSize"] = fontSize.ToString();
        section["OutputSize"] = outputSize.ToString();
        section["DrawNames"] = drawNames.ToString();
        section["DrawStatistics"] = drawStatistics.ToString();
        section["InnerDiameterPercent"] = innerDiameterPercent.ToString();
      }

      internal override void Apply(UI.GraphOptionDialog dialog)
      {
        base.Apply(dialog);

        dialog.FontSize = fontSize;
        dialog.OutputSize = outputSize;
        dialog.DrawNames = drawNames;
        dialog.DrawStatistics = drawStatistics;
        dialog.InnerDiameterPercent = innerDiameterPercent;
      }

      internal override void Apply(Rendering.RenderingContext.RenderingParameter param)
      {
        base.Apply(param);

        param.FontSize = fontSize;
        // The output is square: an OutputSize of 600 sets both OutputWidth and OutputHeight to
        // 600.
        param.OutputWidth = outputSize;
        param.OutputHeight = outputSize;
        param.DrawNames = drawNames;
        param.DrawStatistics = drawStatistics;
        param.InnerDiameterPercent = innerDiameterPercent;
      }

      internal override void Store(UI.GraphOptionDialog dialog)
      {
        base.Store(dialog);

        this.fontSize = dialog.FontSize;
        this.outputSize = dialog.OutputSize;
        this.drawNames = dialog.DrawNames;
        this.drawStatistics = dialog.DrawStatistics;
        this.innerDiameterPercent = dialog.InnerDiameterPercent;
      }
    }

    /// <summary>
    /// One process-wide instance per option set. Load and Save act on these, and their fields keep
    /// the declared defaults until Load reads a file.
    /// </summary>
    internal static readonly VisualizerGraphOptionDefaultsImpl VisualizerGraphOptionDefaults = new VisualizerGraphOptionDefaultsImpl();
    internal static readonly SaveGraphOptionDefaultsImpl SaveGraphOptionDefaults = new SaveGraphOptionDefaultsImpl();

    /// <summary>
    /// Set by Load and reused by Save. It stays null until Load runs.
    /// </summary>
    private static string configFilePath;

    public static void Load(string searchDirectory)
    {
      // The path is stored before the existence check, so a missing file still gives Save a path
      // to write to.
      configFilePath = Path.Combine(searchDirectory, DefaultConfigFileName);

      // A missing file is only reported on the console, and both option sets keep their current
      // values.
      if (!File.Exists(configFilePath)) {
        Console.WriteLine("configuration file '{0}' not found", configFilePath);

        return;
      }

      // Any failure while reading or parsing is swallowed. The visualizer set loads first, so if
      // it throws part way, the fields it already read keep their loaded values and the save set
      // is not loaded at all.
      try {
        var document = IniDocument.Load(configFilePath, StringComparer.Ordinal);

        VisualizerGraphOptionDefaults.LoadFrom(document);
        SaveGraphOptionDefaults.LoadFrom(document);
      }
      catch {
        // just ignore
      }
    }

    public static void Save()
    {
      try {
        // A fresh document is built, so the file holds only the version and the keys written here.
        // Anything else in the old file is not carried over.
        var document = new IniDocument(StringComparer.Ordinal);

        // The application version goes in the default section, outside the two named option
        // sections.
        document.DefaultSection["Version"] = DirectoryAnalyzer.ApplicationVersion;

        VisualizerGraphOptionDefaults.SaveTo(document);
        SaveGraphOptionDefaults.SaveTo(document);

        // Writes to the path Load recorded. Any failure while building or writing the document is
        // swallowed.
        document.Save(configFilePath);
      }
      catch {
        // just ignore
      }
    }
  }
}
