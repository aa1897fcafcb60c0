/*
 * Fills a details-mode ListView with one row per graph element, sorts the rows by clickable
 * columns, and raises events when a row is clicked or the selection changes. SetElements stores
 * the collection and calls Sort, which replaces it with a sorted copy and calls UpdateListItem to
 * rebuild the rows up to TabulateMax. Column clicks either flip the order of the current sort mode
 * or switch to a new mode in ascending order. The sort mode, sort order and CompareEntryType are
 * kept in fields, so each later re-sort reuses them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Selraren;
using System.Linq;
using Selraren.IO.FileSystems;
using Selraren.Formats;
using Selraren.Applications.DirectoryAnalyzer;
using Selraren.Applications.DirectoryAnalyzer.Analysis;
using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public class Tabulator {
    #region EntryListViewColumn class
    /// <summary>
    /// Column header that carries a sort mode. Columns added as plain text and width, such as the
    /// type column, are not of this class, so clicking them does not sort.
    /// </summary>
    private class EntryListViewColumn : ColumnHeader {
      public DirectoryEntryCompareMode CompareMode {
        get; private set;
      }

      public EntryListViewColumn(string text, int width, DirectoryEntryCompareMode compareMode)
      {
        CompareMode = compareMode;
        this.Text = text;
        this.Width = width;
      }
    }
    #endregion

    #region ElementListViewItem class
    private abstract class ElementListViewItem : ListViewItem {
      public IGraphElement Element {
        get; private set;
      }

      protected ElementListViewItem(IGraphElement element)
      {
        Element = element;
      }

      /// <summary>
      /// Elements implementing ITreeGraphElement become directory rows, and every other element
      /// becomes a file row.
      /// </summary>
      public static ElementListViewItem Create(IGraphElement element)
      {
        var tree = element as ITreeGraphElement;

        if (tree != null)
          return new DirectoryTreeListViewItem(tree);
        else
          return new FileListViewItem(element);
      }
    }

    private class DirectoryTreeListViewItem : ElementListViewItem {
      public DirectoryTreeListViewItem(ITreeGraphElement element)
        : base(element)
      {
        // The trailing separator marks the row as a directory. The sub-items below must follow the
        // column order set in InitializeListView: type, size percent, size in bytes, full path.
        Text = element.DirectoryTree.Name + Path.DirectorySeparatorChar;
        SubItems.Add("d"); // type
        SubItems.Add(element.Range.ToString("P2")); // size[%]
        SubItems.Add(string.Format(SIPrefixFormat.InvariantInfo, "{0:b}B", element.DirectoryTree.GetTotalFileSize())); // size[B]
        SubItems.Add(element.DirectoryTree.FullName);
      }
    }

    private class FileListViewItem : ElementListViewItem {
      public FileListViewItem(IGraphElement element)
        : base(element)
      {
        // Precondition: a non-tree element must hold a File entry. Otherwise file is null and the
        // next line throws.
        var file = element.Entry as Selraren.IO.FileSystems.File;

        Text = file.Name;
        SubItems.Add("f"); // type
        SubItems.Add(element.Range.ToString("P2")); // size[%]
        SubItems.Add(string.Format(SIPrefixFormat.InvariantInfo, "{0:b}B", file.Length)); // size[B]
        SubItems.Add(file.FullName);
      }
    }
    #endregion

    public event EventHandler<TabulatorMouseEventArgs> ItemClicked;

    public event EventHandler SelectedElementChanged;

    private const int defaultTabulateMax = 30;

    private ListView tabulatingListView;
    private TextBox tabulatingTitleTextBox;

    /// <summary>
    /// Zero means no limit. UpdateListItem then shows every element.
    /// </summary>
    private int tabulateMax = defaultTabulateMax;
    private ICollection<IGraphElement> tabulatingElements;
    private DirectoryEntryCompareMode entryCompareMode;
    private DirectoryEntryCompareOrder entryCompareOrder = DirectoryEntryCompareOrder.Ascending;
    private bool compareEntryType = true;

    /// <summary>
    /// Snapshot of the selection taken at the last mouse-up. IsSelectedItemChanged compares against
    /// it.
    /// </summary>
    private readonly List<ListViewItem> lastSelectedItems = new List<ListViewItem>(1);

    public ListView TabulatingListView {
      get { return tabulatingListView; }
    }

    public TextBox TabulatingTitleTextBox {
      get { return tabulatingTitleTextBox; }
    }

    /// <summary>
    /// Negative values throw and an unchanged value does nothing. The rows are rebuilt only after
    /// SetElements has supplied elements.
    /// </summary>
    public int TabulateMax {
      get { return tabulateMax; }
      set {
        if (value < 0)
          throw new ArgumentOutOfRangeException("TabulateMax");
        if (value == tabulateMax)
          return;

        tabulateMax = value;

        if (tabulatingElements != null)
          UpdateListItem();
      }
    }

    public ICollection<IGraphElement> TabulatingElements {
      get { return tabulatingElements; }
    }

    /// <summary>
    /// A new list is built on each call. Message rows are plain ListViewItems, so they are skipped.
    /// </summary>
    public ICollection<IGraphElement> SelectedElements {
      get {
        var ret = new List<IGraphElement>(tabulatingListView.SelectedItems.Count);

        foreach (ListViewItem item in tabulatingListView.SelectedItems) {
          if (item is ElementListViewItem)
            ret.Add((item as ElementListViewItem).Element);
        }
        return ret;
      }
    }

    public bool CompareEntryType {
      get { return compareEntryType; }
      set {
        if (value == compareEntryType)
          return;
        compareEntryType = value;

        // Re-sorts with the current mode and order so the new setting takes effect at once.
        Sort(entryCompareMode, entryCompareOrder);
      }
    }

    /// <summary>
    /// Returns true only if some selected item is missing from the snapshot. For example, a
    /// snapshot of {A, B} and a current selection of {A} gives false, so pure deselection raises no
    /// event.
    /// </summary>
    private bool IsSelectedItemChanged {
      get {
        foreach (ListViewItem item in tabulatingListView.SelectedItems) {
          if (!lastSelectedItems.Contains(item))
            return true;
        }
        return false;
      }
    }

    public Tabulator(ListView tabulatingListView, TextBox tabulatingTitleTextBox)
    {
      this.tabulatingListView = tabulatingListView;
      this.tabulatingTitleTextBox = tabulatingTitleTextBox;

      InitializeListView();
      InitializeHandler();
    }

    private void InitializeListView()
    {
      tabulatingListView.Activation = ItemActivation.Standard;
      tabulatingListView.AllowColumnReorder = true;
      tabulatingListView.CheckBoxes = false;
      tabulatingListView.HeaderStyle = ColumnHeaderStyle.Clickable;
      tabulatingListView.View = View.Details;
      tabulatingListView.FullRowSelect = true;
      tabulatingListView.MultiSelect = true;
      tabulatingListView.Scrollable = true;
      tabulatingListView.LabelEdit = false;
      tabulatingListView.ListViewItemSorter = null;
      tabulatingListView.ShowItemToolTips = true;

      tabulatingListView.Columns.Clear();
      tabulatingListView.Columns.Add(new EntryListViewColumn("名前", 120, DirectoryEntryCompareMode.ByName));
      tabulatingListView.Columns.Add("種類",      24);
      tabulatingListView.Columns.Add(new EntryListViewColumn("容量[%]", 64, DirectoryEntryCompareMode.BySize));
      tabulatingListView.Columns.Add(new EntryListViewColumn("容量[Bytes]", 64, DirectoryEntryCompareMode.BySize));
      tabulatingListView.Columns.Add(new EntryListViewColumn("フルパス", 540, DirectoryEntryCompareMode.ByFullName));

      tabulatingTitleTextBox.ReadOnly = true;
    }

    private void InitializeHandler()
    {
      // The steps must run in this order: click event, selection check, then snapshot refresh.
      // Refreshing first would make the check always false.
      tabulatingListView.MouseUp += (sender, e) => {
        var item = tabulatingListView.GetItemAt(e.X, e.Y) as ElementListViewItem;

        if (item != null)
          OnItemClicked(new TabulatorMouseEventArgs(item.Element, e));

        if (IsSelectedItemChanged)
          OnSelectedElementChanged(EventArgs.Empty);

        lastSelectedItems.Clear();
        lastSelectedItems.AddRange(tabulatingListView.SelectedItems.Cast<ListViewItem>());
      };

      tabulatingListView.ColumnClick += (sender, e) => {
        var column = (sender as ListView).Columns[e.Column] as EntryListViewColumn;

        if (column == null)
          return;

        // Both size columns share BySize, so clicking either one while sorted by size flips the
        // order.
        if (column.CompareMode == entryCompareMode) {
          if (entryCompareOrder == DirectoryEntryCompareOrder.Ascending)
            Sort(entryCompareMode, DirectoryEntryCompareOrder.Descending);
          else
            Sort(entryCompareMode, DirectoryEntryCompareOrder.Ascending);
        }
        else {
          Sort(column.CompareMode, DirectoryEntryCompareOrder.Ascending);
        }
      };
    }

    public void SetElements(ICollection<IGraphElement> elements, string title)
    {
      tabulatingElements = elements;

      Sort(entryCompareMode, entryCompareOrder);

      // The title is set after the rows are rebuilt.
      tabulatingTitleTextBox.Text = title;
    }

    private void Sort(DirectoryEntryCompareMode sortMode, DirectoryEntryCompareOrder sortOrder)
    {
      List<IGraphElement> list;

      {
        if (tabulatingElements == null)
          return;

        // Sorting a copy leaves the caller's collection untouched. The stored reference is then
        // replaced by the sorted copy.
        list = new List<IGraphElement>(tabulatingElements);

        Comparison<DirectoryEntry> comparison = DirectoryEntryComparison.GetComparison(sortMode, sortOrder, compareEntryType);

        // If no comparison is returned, the copy keeps the incoming order.
        if (comparison != null)
          list.Sort((x, y) => comparison(x.Entry, y.Entry));
      }

      tabulatingElements = list;

      UpdateListItem();

      // The mode and order are saved only after a rebuild. Before any elements are set, the early
      // return leaves them unchanged.
      entryCompareMode = sortMode;
      entryCompareOrder = sortOrder;
    }

    private void UpdateListItem()
    {
      Console.WriteLine("Updating tabulation items...");

      var stopwatch = Stopwatch.StartNew();

      // Take yields a lazy sequence. It is enumerated here and again by Count() below.
      var takenItems = tabulateMax == 0 ? tabulatingElements : tabulatingElements.Take(tabulateMax);

      try {
        // BeginUpdate suspends redrawing while rows are cleared and re-added.
        tabulatingListView.BeginUpdate();

        tabulatingListView.Items.Clear();

        foreach (var item in takenItems) {
          tabulatingListView.Items.Add(ElementListViewItem.Create(item));
        }

        // An empty collection gets a single message row. Otherwise, with 45 elements and a limit
        // of 30, 30 rows are shown plus a row reporting the other 15.
        if (tabulatingElements.Count == 0) {
          tabulatingListView.Items.Add(new ListViewItem("該当するファイル・フォルダはありません"));
        }
        else {
          var rest = tabulatingElements.Count - takenItems.Count();

          if (0 < rest)
            tabulatingListView.Items.Add(new ListViewItem(string.Format("他に{0}個のファイル・フォルダがあります", rest)));
        }
      }
      finally {
        // Placed in finally so redrawing resumes even if building a row throws, for example on a
        // non-File entry.
        tabulatingListView.EndUpdate();
      }

      stopwatch.Stop();

      Console.WriteLine("  Elaplsed: {0}", stopwatch.Elapsed);
      Console.WriteLine();
    }

    protected virtual void OnItemClicked(TabulatorMouseEventArgs e)
    {
      // The null check skips raising the event when nothing is subscribed.
      if (ItemClicked != null)
        ItemClicked(this, e);
    }

    protected virtual void OnSelectedElementChanged(EventArgs e)
    {
      // Raised from the MouseUp handler only when IsSelectedItemChanged reports a newly selected
      // item.
      if (SelectedElementChanged != null)
        SelectedElementChanged(this, e);
    }
  }
}
