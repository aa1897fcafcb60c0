/*
 * Writes analysis results as XML or CSV. Formatter.Format reads the parameters from the context
 * and optionally sorts the elements. It then hands them to the nested formatter chosen by the
 * format type and stores the writer in the result. Both nested formatters walk the elements in
 * order and write one record per file or directory. They also update the shared status counters,
 * so progress can be shown while they run.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Selraren.Applications.DirectoryAnalyzer.Analysis;
using Selraren.Applications.DirectoryAnalyzer.Graphing;
using Selraren.Applications.DirectoryAnalyzer.FileSystem;
using Directory = Selraren.Applications.DirectoryAnalyzer.FileSystem.Directory;
using File = Selraren.Applications.DirectoryAnalyzer.FileSystem.File;

namespace Selraren.Applications.DirectoryAnalyzer.Format
{
  public class Formatter
  {
    private FormattingContext context;

    #region コンストラクタ
    public Formatter(FormattingContext context)
    {
      if(context == null) throw new ArgumentNullException("context");

      this.context = context;
    }
    #endregion

    public void Format()
    {
      // The status text is set before and after formatting so observers can see the current phase.
      context.Status.StatusText = "整形中";

      if(context.Parameter.Comparer != null) {
        // Sorts the caller's array in place, so the caller also sees the new element order.
        Array.Sort(context.Parameter.FormattingElements, context.Parameter.Comparer);
      }

      TextWriter writer = context.Parameter.Writer;

      switch(context.Parameter.Type) {
        case FormatType.Xml:
          new XmlFormatter(context.Parameter).Format(writer, context.Status);
          break;
        case FormatType.Csv:
          new CsvFormatter(context.Parameter).Format(writer, context.Status);
          break;
        default:
          // Any other format type raises NotImplementedException before anything is written.
          throw new NotImplementedException(string.Format("{0}は整形出来ません", context.Parameter.Type));
      }

      // The writer itself is stored, not a copy of its text. It has been flushed but not closed.
      context.Result.Formatted = writer;
      context.Status.StatusText = "整形が完了しました";
    }

    #region 各フォーマットの処理
    /// <summary>XML形式に整形する</summary>
    private class XmlFormatter
    {
      private FormattingContext.FormattingParameter parameter;

      public XmlFormatter(FormattingContext.FormattingParameter parameter)
      {
        this.parameter = parameter;
      }

      /// <summary>
      /// Builds the whole document in memory, then serialises it in one pass. It holds a root
      /// element carrying the root path, a statistics block with the tree's counts and total size,
      /// and a result block with one file or directory element per graph element.
      /// </summary>
      public void Format(TextWriter writer, FormattingContext.FormattingStatus status)
      {
        //------------------------
        // 整形前の初期化
        //------------------------
        Tree tree = parameter.Graph.Tree;
        // The total is the full element count, including entries skipped below, so the counter is
        // forced to it at the end.
        status.TotalEntryCount = (uint)parameter.FormattingElements.Length;
        status.FormattedEntryCount = 0;

        XmlDocument doc = new XmlDocument();
        XmlNode xmlDecl = doc.CreateXmlDeclaration("1.0", null, null);
        doc.AppendChild(xmlDecl);
        XmlElement rootElement = doc.CreateElement("directoryAnalyzerResult");
        doc.AppendChild(rootElement);
        rootElement.Attributes.Append(doc.CreateAttribute("root")).Value = tree.RootDirectory.FullName;

        XmlElement staticsNode = doc.CreateElement("statistics");
        rootElement.AppendChild(staticsNode);
        XmlNode directoryNameNode = staticsNode.AppendChild(doc.CreateElement("name"));
        directoryNameNode.InnerText = tree.RootDirectory.Name;
        XmlNode entryCountNode = staticsNode.AppendChild(doc.CreateElement("entries"));
        entryCountNode.InnerText = tree.GetAllEntryCount().ToString();
        XmlNode fileCountNode = staticsNode.AppendChild(doc.CreateElement("files"));
        fileCountNode.InnerText = tree.GetAllFileCount().ToString();
        XmlNode subTreeCountNode = staticsNode.AppendChild(doc.CreateElement("directories"));
        subTreeCountNode.InnerText = tree.GetAllSubTreeCount().ToString();
        Size rootSize = tree.RootDirectory.Size;
        XmlNode sizeNode = staticsNode.AppendChild(doc.CreateElement("size"));
        // The size is written both as a raw byte count and in binary units, e.g. 1500 and
        // "1.46kiB".
        sizeNode.InnerText = ((UInt64)rootSize).ToString();
        XmlNode sizeStrNode = staticsNode.AppendChild(doc.CreateElement("sizeString"));
        sizeStrNode.InnerText = rootSize.ToBinaryPrefixedString();

        XmlElement resultNode = doc.CreateElement("result");
        rootElement.AppendChild(resultNode);
        // This attribute counts every element passed in, even ones skipped below.
        resultNode.Attributes.Append(doc.CreateAttribute("entries")).Value = parameter.FormattingElements.Length.ToString();

        foreach(IGraphElement element in parameter.FormattingElements) {
          XmlElement entryNode;
          Entry entry = element.Entry;

          // Entries that are neither Directory nor File are skipped and get no node.
          if(entry is Directory) {
            entryNode = doc.CreateElement("directory");
          }
          else if(!(entry is File)) {
            continue;
          }
          else {
            entryNode = doc.CreateElement("file");
          }

          resultNode.AppendChild(entryNode).InnerText = entry.FullName;

          #region エントリ情報
          Size size = entry.Size;
          double graphRange = element.Range;

          entryNode.Attributes.Append(doc.CreateAttribute("name")).Value = entry.Name;
          entryNode.Attributes.Append(doc.CreateAttribute("size")).Value = ((UInt64)size).ToString();
          // P2 formats the fraction as a culture-dependent percentage; e.g. a range of 0.1234
          // becomes about 12.34 %.
          entryNode.Attributes.Append(doc.CreateAttribute("sizePercent")).Value =
            graphRange.ToString("P2");
          entryNode.Attributes.Append(doc.CreateAttribute("sizeString")).Value = size.ToBinaryPrefixedString();
          entryNode.Attributes.Append(doc.CreateAttribute("directory")).Value = entry.Parent.FullName;
          #endregion

          status.FormattedEntryCount++;
        }

        #region 整形完了処理
        // Brings progress up to the total even when some elements were skipped.
        status.FormattedEntryCount = status.TotalEntryCount;

        //------------------------
        // ドキュメントの出力開始
        //------------------------
        XmlWriterSettings xmlSettings = new XmlWriterSettings();
        xmlSettings.Encoding = System.Text.Encoding.UTF8;
        xmlSettings.Indent = true;
        xmlSettings.IndentChars = "  ";
        // Output is indented with two spaces. Flushing pushes the text into the writer without
        // closing it, so the writer stays open for the caller.
        XmlWriter xmlWriter = XmlWriter.Create(writer, xmlSettings);
        doc.WriteTo(xmlWriter);
        xmlWriter.Flush();
        #endregion
        //------------------------
        // ドキュメントの出力終了
        //------------------------
      }
    }

    /// <summary>CSV形式に整形する</summary>
    private class CsvFormatter
    {
      private FormattingContext.FormattingParameter parameter;

      public CsvFormatter(FormattingContext.FormattingParameter parameter)
      {
        this.parameter = parameter;
      }

      /// <summary>
      /// Writes a header row, then one line per file or directory: type flag, quoted name,
      /// percentage, byte count and quoted full path.
      /// </summary>
      public void Format(TextWriter writer, FormattingContext.FormattingStatus status)
      {
        //------------------------
        // 整形前の初期化
        //------------------------
        status.TotalEntryCount = (uint)parameter.FormattingElements.Length;
        status.FormattedEntryCount = 0;

        // The header columns are kind, name, size in percent, size in bytes and full path.
        writer.WriteLine("種類,名前,容量[%],容量[Bytes],フルパス");

        foreach(IGraphElement element in parameter.FormattingElements) {
          string entryType = string.Empty;
          Entry entry = element.Entry;

          // Files are flagged f and directories d; other entries are skipped.
          if(entry is File) {
            entryType = "f";
          }
          else if(!(entry is Directory)) {
            continue;
          }
          else {
            entryType = "d";
          }

          #region エントリ情報
          Size size = entry.Size;
          double graphRange = element.Range;

          // Example row for a 1500-byte file that takes 12.34% of the graph: f,"a.txt",12.34
          // %,1500,"C:\a.txt" (the percent format depends on culture).
          writer.WriteLine("{0},\"{1}\",{2:P2},{3},\"{4}\"",
            entryType, entry.Name, graphRange, ((UInt64)size), entry.FullName);
          #endregion

          status.FormattedEntryCount++;
        }

        #region 整形完了処理
        status.FormattedEntryCount = status.TotalEntryCount;
        // Flushes but leaves the writer open for the caller.
        writer.Flush();
        #endregion
      }
    }
    #endregion
  }
}
