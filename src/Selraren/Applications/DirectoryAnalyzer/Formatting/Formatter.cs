/*
 * Writes a list of graph elements to a TextWriter as CSV or XML. Format optionally sorts the
 * elements with the parameter's Comparison, then picks a nested formatter by FormatType and hands
 * the same writer back as the result. Both formatters read FormattingElements from the shared
 * parameter. They advance the shared status counter once per written entry, treat files and
 * directories differently and skip any other entry kind. The writer is flushed but not closed
 * here, so its owner decides its lifetime.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using Selraren.Applications.DirectoryAnalyzer.Graphing;
using Selraren.IO.FileSystems;
using Selraren.Formats;

namespace Selraren.Applications.DirectoryAnalyzer.Formatting {
  public class Formatter {
    private FormattingContext context;

    public Formatter(FormattingContext context)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      this.context = context;
    }

    public void Format()
    {
      context.Status.StatusText = "整形中";

      // Sorting copies the elements into a new list and stores that list back in the parameter, so
      // the caller's collection is not reordered, but the parameter no longer refers to it; with
      // no Comparison the original order is kept.
      if (context.Parameter.Comparison != null) {
        // ソートする
        List<IGraphElement> sortedElements = new List<IGraphElement>(context.Parameter.FormattingElements);

        sortedElements.Sort(context.Parameter.Comparison);
        context.Parameter.FormattingElements = sortedElements;
      }

      TextWriter writer = context.Parameter.Writer;

      // Any FormatType other than Xml or Csv throws here, before Result.Formatted is set.
      switch (context.Parameter.Type) {
        case FormatType.Xml :
          new XmlFormatter(context.Parameter).Format(writer, context.Status);
          break;

        case FormatType.Csv :
          new CsvFormatter(context.Parameter).Format(writer, context.Status);
          break;

        default :
          throw new NotImplementedException(string.Format("{0}は整形出来ません", context.Parameter.Type));
      }

      // The result holds the very writer the caller supplied, not a copy of the written text.
      context.Result.Formatted = writer;

      context.Status.StatusText = "整形が完了しました";
    }

    private class CsvFormatter {
      private FormattingContext.FormattingParameter parameter;

      public CsvFormatter(FormattingContext.FormattingParameter parameter)
      {
        this.parameter = parameter;
      }

      /// <summary>
      /// Writes a header line, then one line per file or directory element in the parameter's
      /// current order.
      /// </summary>
      public void Format(TextWriter writer, FormattingContext.FormattingStatus status)
      {
        status.TotalEntryCount = parameter.FormattingElements.Count;
        status.FormattedEntryCount = 0;

        writer.WriteLine("種類,名前,容量[%],容量[Bytes],フルパス");

        foreach (IGraphElement element in parameter.FormattingElements) {
          DirectoryEntry entry = element.Entry;
          string         type;
          long           size;

          if (entry is Selraren.IO.FileSystems.File) {
            type = "f";
            size = entry.Length;
          }
          else if (entry is Selraren.IO.FileSystems.Directory) {
            type = "d";
            // A directory's size is the total file size of its tree, while a file uses its own
            // Length.
            size = (entry as DirectoryTree).GetTotalFileSize();
          }
          else
            continue;

          // Range is printed as a percent, so 0.1234 becomes 12.34%, with the invariant culture so a
          // decimal comma cannot add a column. Names are quoted but inner quotes are not escaped.
          writer.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},\"{1}\",{2:P2},{3},\"{4}\"", type, entry.Name, element.Range, size, entry.FullName));
          // Only written lines increment the counter; entries that are neither file nor directory
          // are skipped without output.
          status.FormattedEntryCount++;
        }

        // Forcing the counter to the total reports completion even when entries were skipped: 10
        // elements with 2 skipped stop the loop at 8, then jump to 10.
        status.FormattedEntryCount = status.TotalEntryCount;
        writer.Flush();
      }
    }

    private class XmlFormatter {
      private FormattingContext.FormattingParameter parameter;

      public XmlFormatter(FormattingContext.FormattingParameter parameter)
      {
        this.parameter = parameter;
      }

      /// <summary>
      /// Builds the whole document in memory before writing, so nothing reaches the writer if
      /// building fails partway.
      /// </summary>
      public void Format(TextWriter writer, FormattingContext.FormattingStatus status)
      {
        // Statistics describe the graph's root tree, while the result list is built from
        // FormattingElements, which come separately from the parameter.
        DirectoryTree targetTree = parameter.Graph.DirectoryTree;

        status.TotalEntryCount = parameter.FormattingElements.Count;
        status.FormattedEntryCount = 0;

        //
        // XMLドキュメントを作成
        //
        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", null, null));

        XmlElement xmlRoot       = xmlDoc.AppendChild(xmlDoc.CreateElement("directoryAnalyzerResult")) as XmlElement;

        xmlRoot.SetAttribute("root", targetTree.FullName);

        XmlElement xmlStatistics = xmlRoot.AppendChild(xmlDoc.CreateElement("statistics"))
                                   as XmlElement;

        xmlStatistics.AppendChild(xmlDoc.CreateElement("name")).AppendChild(xmlDoc.CreateTextNode(targetTree.Name));
        xmlStatistics.AppendChild(xmlDoc.CreateElement("entries")).AppendChild(xmlDoc.CreateTextNode(XmlConvert.ToString(targetTree.TotalEntryCount)));
        xmlStatistics.AppendChild(xmlDoc.CreateElement("files")).AppendChild(xmlDoc.CreateTextNode(XmlConvert.ToString(targetTree.TotalFileCount)));
        xmlStatistics.AppendChild(xmlDoc.CreateElement("directories")).AppendChild(xmlDoc.CreateTextNode(XmlConvert.ToString(targetTree.TotalSubTreeCount)));

        long totalSize = targetTree.GetTotalFileSize();

        xmlStatistics.AppendChild(xmlDoc.CreateElement("size")).AppendChild(xmlDoc.CreateTextNode(XmlConvert.ToString(totalSize)));
        xmlStatistics.AppendChild(xmlDoc.CreateElement("sizeString")).AppendChild(xmlDoc.CreateTextNode(string.Format(SIPrefixFormat.InvariantInfo, "{0:b2}B", totalSize)));

        XmlElement xmlResult = xmlRoot.AppendChild(xmlDoc.CreateElement("result"))
                               as XmlElement;

        // This count includes every element passed in, including any skipped below, so it can
        // exceed the number of child elements written.
        xmlResult.SetAttribute("entries", parameter.FormattingElements.Count.ToString());

        //
        // 解析結果リストを作成
        //
        foreach (IGraphElement gElement in parameter.FormattingElements) {
          DirectoryEntry entry = gElement.Entry;
          XmlElement xmlEntry;
          long entrySize;

          // DirectoryTree is tested before File, and any other entry kind is skipped without
          // adding an element.
          if (entry is DirectoryTree) {
            //
            // エントリ情報（ディレクトリ）
            //
            xmlEntry = xmlDoc.CreateElement("directory");
            
            entrySize = (entry as DirectoryTree).GetTotalFileSize();
          }
          else if (entry is Selraren.IO.FileSystems.File) {
            //
            // エントリ情報（ファイル）
            //
            xmlEntry = xmlDoc.CreateElement("file");
            
            entrySize = entry.Length;
          }
          else {
            //
            // ディレクトリとファイル以外は取得しない
            // 
            continue;
          }

          // Each entry element holds its full path as text, and its name, byte size, percent
          // share, readable size and parent directory path as attributes.
          xmlResult.AppendChild(xmlEntry);
          xmlEntry.AppendChild(xmlDoc.CreateTextNode(entry.FullName));
          xmlEntry.SetAttribute("name", entry.Name);
          xmlEntry.SetAttribute("size", XmlConvert.ToString(entrySize));
          xmlEntry.SetAttribute("sizePercent", gElement.Range.ToString("P2"));
          xmlEntry.SetAttribute("sizeString", string.Format(SIPrefixFormat.InvariantInfo, "{0:b1}B", entrySize));
          xmlEntry.SetAttribute("directory", entry.Parent.FullName);

          status.FormattedEntryCount++;
        }

        // As in the CSV path, the counter is forced to the total so skipped entries still end at
        // full progress.
        status.FormattedEntryCount = status.TotalEntryCount;
        //
        // ファイルに出力
        //
        XmlWriterSettings settings = new XmlWriterSettings();

        settings.Encoding = Encoding.UTF8;
        settings.Indent   = true;
        settings.IndentChars = "  ";

        XmlWriter xmlWriter = XmlWriter.Create(writer, settings);

        xmlDoc.WriteTo(xmlWriter);
        xmlWriter.Flush();
      }
    }
  }
}
