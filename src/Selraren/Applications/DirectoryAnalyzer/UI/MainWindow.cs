/*
 * Lets the user pick a directory or drive, analyzes it on a worker thread, and shows the result as
 * a graph in a Viewer and as a list in a Tabulator, with search, navigation history and saving.
 * Visualize sets visualizingEvent, starts VisualizeCore on a new thread, and starts a 250 ms timer
 * that posts progress to SetStatus through BeginInvoke. VisualizeCore posts VisualizeFinished back
 * to the UI thread on every path, and that method shows the result, stops the timer and resets the
 * event. Finished visualizers are cached in a list of at most five, and asking for a cached
 * directory reuses it without a new analysis. Saving follows the same pattern: SaveResult builds a
 * context, SaveResultThread writes the file, and SaveResultFinished restores the UI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Selraren.IO.FileSystems;
using Selraren.Applications.DirectoryAnalyzer.Formatting;
using Selraren.Applications.DirectoryAnalyzer.Graphing;
using Selraren.Applications.DirectoryAnalyzer.Rendering;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public partial class MainWindow : Form {
    /// <summary>
    /// Largest number of cached visualizers. AddVisualizedHistory drops the oldest entry once the
    /// count goes above this, so the sixth add removes the first one.
    /// </summary>
    private const int visualizationHistoryMax = 5;

    /// <summary>
    /// Wraps pictureBoxViewer. Its events (root, history, cursor and status changes) drive most of
    /// the window's updates.
    /// </summary>
    private Viewer viewer;
    /// <summary>
    /// Wraps listViewTabulator and its title box. Its element list is replaced on each root change
    /// and each search.
    /// </summary>
    private Tabulator tabulator;
    /// <summary>
    /// Thread running VisualizeCore. It is null when no analysis runs: VisualizeFinished clears it,
    /// and AbortVisualize uses it.
    /// </summary>
    private Thread visualizingThread;
    /// <summary>
    /// Polls progress while an analysis runs. Visualize creates it and VisualizeFinished disposes
    /// it.
    /// </summary>
    private System.Threading.Timer visualizingTimer;
    /// <summary>
    /// Set only while an analysis runs. Visualize polls it to refuse a second analysis, and
    /// VisualizeFinished resets it in a finally block.
    /// </summary>
    private ManualResetEvent visualizingEvent = new ManualResetEvent(false);
    /// <summary>
    /// Cached results, oldest first. The capacity is one above the limit because
    /// AddVisualizedHistory adds the new entry before trimming the oldest.
    /// </summary>
    private List<Visualizer> visualized = new List<Visualizer>(visualizationHistoryMax + 1);

    /// <summary>
    /// InitializeComponent must run first, because Initialize wraps the controls it creates.
    /// </summary>
    public MainWindow() {
      InitializeComponent();
      Initialize();
    }

    private void Initialize() {
      viewer = new Viewer(pictureBoxViewer);
      tabulator = new Tabulator(listViewTabulator, textBoxTabulatorTitle);

      // Runs after viewer and tabulator exist, because the handlers subscribe to their events and
      // read their properties.
      InitializeHandler();

      toolStripMenuItemVisualize_Directory.Image = IconTheme.GetIcon(IconType.FolderSelection);
      toolStripButtonVisualizeDirectory.Image = IconTheme.GetIcon(IconType.FolderSelection);

      // A null text leaves the title as just the versioned application name.
      SetTitleText(null);

      StartPosition = FormStartPosition.CenterScreen;

      // Centers the start-up panel over the picture box. With the designer sizes the left edge is
      // (540 - 298) / 2 = 121 and the top is (416 - 48) / 2 = 184.
      panelStartUpOperation.Left = pictureBoxViewer.Left + (pictureBoxViewer.Width - panelStartUpOperation.Width) / 2;
      panelStartUpOperation.Top = pictureBoxViewer.Top + (pictureBoxViewer.Height - panelStartUpOperation.Height) / 2;

      // Search stays off until a result is shown; SetVisualizer turns it on.
      panelSearchQuery.Enabled = false;

      // The progress bar stays hidden until SetStatus first shows it.
      toolStripProgressBarStatus.Visible = false;
      toolStripStatusLabelStatus.Text = "解析するフォルダまたはドライブを選択してください";

      // HistoryChanged enables these once the viewer reports history entries.
      toolStripSplitButtonForwardHistory.Enabled = false;
      toolStripSplitButtonBackHistory.Enabled = false;
    }

    /// <summary>
    /// Wires the designer controls and builds the items that depend on runtime data: special
    /// folders, drives, search presets and the three element context menus.
    /// </summary>
    private void InitializeHandler() {
      toolStripMenuItemFileSave_Graph.Click += delegate(object sender, EventArgs e) {
        SaveResult(SaveResultFormatType.Graph);
      };
      toolStripMenuItemFileSave_Csv.Click += delegate(object sender, EventArgs e) {
        SaveResult(SaveResultFormatType.Csv);
      };
      toolStripMenuItemFileSave_Xml.Click += delegate(object sender, EventArgs e) {
        SaveResult(SaveResultFormatType.Xml);
      };
      toolStripMenuItemFile_Quit.Click += delegate(object sender, EventArgs e) {
        Close();
      };

      toolStripMenuItemOption_Graph.Click += delegate(object sender, EventArgs e) {
        ConfigureGraphOptions();
      };

      // Rebuilds the check marks each time the submenu opens, so they always match
      // tabulator.TabulateMax. The loop clears every menu item first, and the type test skips
      // separators. A value of 0 checks "All", and any value not in the list checks the 30 item.
      toolStripMenuItemOption_Tabulation.DropDownOpening += delegate(object sender, EventArgs e) {
        foreach (ToolStripItem item in toolStripMenuItemOption_Tabulation.DropDownItems) {
          if (item is ToolStripMenuItem)
            (item as ToolStripMenuItem).Checked = false;
        }

        switch (tabulator.TabulateMax) {
          case 10: toolStripMenuItemOptionTabulation_Upto10.Checked = true; break;
          case 20: toolStripMenuItemOptionTabulation_Upto20.Checked = true; break;
          case 30: toolStripMenuItemOptionTabulation_Upto30.Checked = true; break;
          case 50: toolStripMenuItemOptionTabulation_Upto50.Checked = true; break;
          case 100: toolStripMenuItemOptionTabulation_Upto100.Checked = true; break;
          case 0: toolStripMenuItemOptionTabulation_All.Checked = true; break;
          default: toolStripMenuItemOptionTabulation_Upto30.Checked = true; break;
        }
      };

      // One handler serves every limit item. It reads the limit from Tag, which the loop below
      // sets, so the unboxing cast depends on that loop.
      EventHandler setTabulateMax = delegate(object sender, EventArgs e) {
        SetTabulateMax((int)(sender as ToolStripMenuItem).Tag);
      };

      // A value of 0 stands for the unlimited "All" choice, matching case 0 above.
      var tabulateMaxItems = new[] {
        new {MenuItem = toolStripMenuItemOptionTabulation_Upto10, Value = 10},
        new {MenuItem = toolStripMenuItemOptionTabulation_Upto20, Value = 20},
        new {MenuItem = toolStripMenuItemOptionTabulation_Upto30, Value = 30},
        new {MenuItem = toolStripMenuItemOptionTabulation_Upto50, Value = 50},
        new {MenuItem = toolStripMenuItemOptionTabulation_Upto100, Value = 100},
        new {MenuItem = toolStripMenuItemOptionTabulation_All, Value = 0},
      };

      foreach (var tabulateMaxItem in tabulateMaxItems) {
        tabulateMaxItem.MenuItem.Tag = tabulateMaxItem.Value;
        tabulateMaxItem.MenuItem.Click += setTabulateMax;
      }

      // Shared by the menu, the toolbar and the start-up button. SelectVisualizeDirectory returns
      // null on cancel, and Visualize ignores null.
      EventHandler visualizeSelectedDirectory = delegate(object sender, EventArgs e) {
        Visualize(SelectVisualizeDirectory());
      };

      toolStripMenuItemVisualize_Directory.Click += visualizeSelectedDirectory;
      toolStripButtonVisualizeDirectory.Click += visualizeSelectedDirectory;
      buttonStartUpVisualize_SelectDirectory.Click += visualizeSelectedDirectory;

      buttonStartUpVisualize_MyDocuments.Click += delegate(object sender, EventArgs e) {
        // Environment.SpecialFolder.Personal resolves to the user's documents folder, which is the
        // folder this start-up button analyzes.
        Directory myDocuments = FileSystem.GetDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));

        Visualize(myDocuments);
      };

      EventHandler abortVisualize = delegate(object sender, EventArgs e) {
        AbortVisualize();
      };

      toolStripMenuItemVisualize_Abort.Click += abortVisualize;
      toolStripButtonAbortVisualize.Click += abortVisualize;

      Environment.SpecialFolder[] specialFolders;

      // ProgramFiles gets a shortcut only when running on Windows.
      if (Runtime.IsRunningOnWindows)
        specialFolders = new[] {Environment.SpecialFolder.Desktop, Environment.SpecialFolder.Personal, Environment.SpecialFolder.ProgramFiles};
      else
        specialFolders = new[] {Environment.SpecialFolder.Desktop, Environment.SpecialFolder.Personal};

      // The sender is a DirectoryToolStripMenuItem or a DirectoryToolStripButton. Both carry their
      // resolved Directory through IDirectoryContainer.
      EventHandler visualizeDirectory = delegate(object sender, EventArgs e) {
        Visualize((sender as IDirectoryContainer).Directory);
      };

      // Each special folder gets a menu item and a matching toolbar button, added after the
      // designer's items.
      foreach (Environment.SpecialFolder specialFolder in specialFolders) {
        toolStripMenuItemVisualize.DropDownItems.Add(new DirectoryToolStripMenuItem(specialFolder, visualizeDirectory));
        toolStripMain.Items.Add(new DirectoryToolStripButton(specialFolder, visualizeDirectory));
      }

      toolStripMenuItemVisualize.DropDownItems.Add(new ToolStripSeparator());
      toolStripMain.Items.Add(new ToolStripSeparator());

      // Drive clicks go through Visualize(Drive), which may ask for confirmation before analyzing.
      EventHandler visualizeDrive = delegate(object sender, EventArgs e) {
        Visualize((sender as IDriveContainer).Drive);
      };

      // CD-ROM and removable drives are skipped, so they get no shortcut. Other non-fixed drives
      // are listed and trigger the warning in Visualize(Drive).
      foreach (Drive drive in FileSystem.GetDrives()) {
        if (drive.Type == System.IO.DriveType.CDRom || drive.Type == System.IO.DriveType.Removable)
          continue;

        toolStripMenuItemVisualize.DropDownItems.Add(new DriveToolStripMenuItem(drive, visualizeDrive));
        toolStripMain.Items.Add(new DriveToolStripButton(drive, visualizeDrive));
      }

      // Closes the drive group. History buttons from AddVisualizedHistory are appended after this
      // separator.
      toolStripMain.Items.Add(new ToolStripSeparator());

      toolStripMenuItemVisualize_History_Clear.Click += delegate(object sender, EventArgs e) {
        ClearVisualizedHistory();
      };

      toolStripButtonAscendDirectory.Click += delegate(object sender, EventArgs e) {
        AscendDirectory();
      };

      // ButtonClick fires only for the main half of the split button and steps one entry. The
      // drop-down entries come from HistoryChanged.
      toolStripSplitButtonBackHistory.ButtonClick += delegate(object sender, EventArgs e) {
        BackHistory(1);
      };
      toolStripSplitButtonForwardHistory.ButtonClick += delegate(object sender, EventArgs e) {
        ForwardHistory(1);
      };

      toolStripMenuItemHelp_About.Click += delegate(object sender, EventArgs e) {
        using (AboutDialog dialog = new AboutDialog()) {
          dialog.ShowDialog(this);
        }
      };

      // Opens the preset menu at the center of the "..." button.
      buttonSearchQuery.Click += delegate(object sender, EventArgs e) {
        contextMenuStripSearchQuery.Show(buttonSearchQuery, buttonSearchQuery.Width / 2, buttonSearchQuery.Height / 2);
      };

      // Preset regular expressions. SearchAndHighlightElements matches them against entry names
      // ignoring case, so "photo.JPG" matches the first pattern. Each pattern is anchored only at
      // the end.
      var searchQueries = new[] {
        new {Text = "画像ファイル", Pattern = "\\.(bmp|jpg|jpeg|png|gif)$"},
        new {Text = "アーカイブファイル", Pattern = "\\.(zip|lzh|cab|rar|gz|tgz|tbz|tar\\.gz|tar\\.bz2)$"},
        new {Text = "音声・動画ファイル", Pattern = "\\.(avi|flv|mov|mp3|mp4|mpg|mpeg|ogg|wav|wma|wmv)$"},
        new {Text = "ジャンクファイル", Pattern = "(\\.tmp|\\.bak|\\.old|\\.log|~)$"},
      };

      // Switching to regex mode and filling the box keeps the search controls in step with the
      // preset that is running.
      EventHandler searchByQuery = delegate(object sender, EventArgs e) {
        SearchQueryRegexToolStripMenuItem item = sender as SearchQueryRegexToolStripMenuItem;

        radioButtonSearchRegex.Checked = true;
        textBoxSearch.Text = item.Pattern;

        SearchByRegex(item.Pattern);
      };

      // Presets are appended after the designer's Clear item and separator.
      foreach (var searchQuery in searchQueries) {
        SearchQueryRegexToolStripMenuItem item = new SearchQueryRegexToolStripMenuItem(searchQuery.Text, searchQuery.Pattern);

        item.Click += searchByQuery;

        contextMenuStripSearchQuery.Items.Add(item);
      }

      // Empties the box before clearing, so the text and the highlight agree.
      toolStripMenuItemSearchQuery_Clear.Click += delegate(object sender, EventArgs e) {
        textBoxSearch.Text = string.Empty;
        ClearSearch();
      };

      // An empty query resets the highlight and the list. Otherwise the checked radio button picks
      // regex or wildcard matching.
      textBoxSearch.Entered += delegate(object sender, EventArgs e) {
        string query = (sender as Selraren.Windows.Forms.QueryTextBox).Text;

        if (string.IsNullOrEmpty(query)) {
          ClearSearch();
          return;
        }

        if (radioButtonSearchRegex.Checked)
          SearchByRegex(query);
        else if (radioButtonSearchWildCard.Checked)
          SearchByWildcard(query);
      };

      // A null element means the cursor is over no element. The tooltip is removed and the
      // statistics fall back to the viewed root.
      viewer.ElementAtCursorChanged += delegate(object sender, ViewerMouseEventArgs e) {
        Viewer v = sender as Viewer;

        if (e.Element == null) {
          toolTipElementAtCursor.SetToolTip(v.ViewingControl, null);
          SetStatistics(v.Graph.DirectoryTree);
          return;
        }

        // basePath always ends in a separator, and directory entries get one too, so both
        // arguments to GetRelativePath use the same directory form.
        string basePath = v.Graph.DirectoryTree.FullName + System.IO.Path.DirectorySeparatorChar;
        string path = e.Element.Entry.FullName;

        if (e.Element.Entry is Directory)
          path = path + System.IO.Path.DirectorySeparatorChar;

        toolTipElementAtCursor.SetToolTip(v.ViewingControl, Selraren.IO.PathUtils.GetRelativePath(basePath, path));

        SetStatistics(e.Element);
      };

      // A left click drills into directory elements and does nothing on files. A right click picks
      // the file or directory menu and passes the element, which the menu handlers read back
      // through the strip.
      viewer.ElementClicked += delegate(object sender, ViewerMouseEventArgs e) {
        ITreeGraphElement treeElement = e.Element as ITreeGraphElement;

        if ((e.Button & MouseButtons.Left) != 0) {
          if (treeElement != null)
            ViewDirectory(treeElement);
        }
        else if ((e.Button & MouseButtons.Right) != 0) {
          if (treeElement == null)
            fileContextMenuStrip.Show((sender as Viewer).ViewingControl, e.X, e.Y, e.Element);
          else
            directoryContextMenuStrip.Show((sender as Viewer).ViewingControl, e.X, e.Y, e.Element);
        }
      };

      // A right click on the viewer shows the root-directory menu for the tree currently viewed.
      viewer.MouseClicked += delegate(object sender, MouseEventArgs e) {
        if ((e.Button & MouseButtons.Right) != 0) {
          Viewer v = sender as Viewer;

          rootDirectoryContextMenuStrip.Show(v.ViewingControl, e.X, e.Y, v.Graph.DirectoryTree);
        }
      };

      // Viewer status messages end any progress display.
      viewer.StatusChanged += delegate(object sender, ViewerStatusEventArgs e) {
        SetFinalStatus(e.Status);
      };

      viewer.HistoryChanged += delegate(object sender, EventArgs e) {
        HistoryChanged();
      };

      viewer.GraphRootChanged += delegate(object sender, EventArgs e) {
        GraphRootChanged();
      };

      // Left clicks are ignored here; selection reaches the viewer through SelectedElementChanged.
      // Right clicks pick the menu by element type, as in the viewer handler.
      tabulator.ItemClicked += delegate(object sender, TabulatorMouseEventArgs e) {
        if ((e.Button & MouseButtons.Left) != 0)
          return;

        if ((e.Button & MouseButtons.Right) != 0) {
          if (e.Element is ITreeGraphElement)
            directoryContextMenuStrip.Show((sender as Tabulator).TabulatingListView, e.X, e.Y, e.Element);
          else
            fileContextMenuStrip.Show((sender as Tabulator).TabulatingListView, e.X, e.Y, e.Element);
        }
      };

      tabulator.SelectedElementChanged += delegate(object sender, EventArgs e) {
        SelectedElementChanged();
      };

      // The handlers above read these fields only when they run, so creating the strips here,
      // after them, is enough.
      fileContextMenuStrip = new GraphElementContextMenuStrip();
      directoryContextMenuStrip = new GraphElementContextMenuStrip();
      rootDirectoryContextMenuStrip = new DirectoryTreeContextMenuStrip();

      // Before any of the three menus opens, each DirectoryEntryToolStripMenuItem reformats its
      // text from the strip's current entry. The as-cast skips separators.
      CancelEventHandler updateItemTexts = delegate(object sender, CancelEventArgs e) {
        IDirectoryEntryContextMenuStrip strip = sender as IDirectoryEntryContextMenuStrip;

        foreach (ToolStripItem item in (sender as ContextMenuStrip).Items) {
          DirectoryEntryToolStripMenuItem entryItem = item as DirectoryEntryToolStripMenuItem;

          if (entryItem != null)
            entryItem.UpdateText(strip.DirectoryEntry);
        }
      };

      fileContextMenuStrip.Opening += updateItemTexts;
      directoryContextMenuStrip.Opening += updateItemTexts;
      rootDirectoryContextMenuStrip.Opening += updateItemTexts;

      // Menu handlers find their target through the clicked item's Owner, the strip whose Show
      // call stored it. This works only for items added directly to those strips.
      Func<object, IGraphElement> getElement = delegate(object sender) {
        return ((sender as ToolStripMenuItem).Owner as GraphElementContextMenuStrip).Element;
      };
      Func<object, DirectoryTree> getDirectoryTree = delegate(object sender) {
        return ((sender as ToolStripMenuItem).Owner as DirectoryTreeContextMenuStrip).DirectoryTree;
      };

      // In these format strings {0} is the entry name and {1} is the parent name, both filled by
      // UpdateText. The text "-" marks a separator.
      EventItemDesc[] fileItems = new EventItemDesc[] {
        new EventItemDesc("親フォルダ \"{1}\" を見る", delegate(object sender, EventArgs e) {
          ViewDirectory(getElement(sender).Parent);
        }),
        new EventItemDesc("-", null),
        new EventItemDesc("ファイル \"{0}\" を開く", delegate(object sender, EventArgs e) {
          Selraren.IO.FileManager.Open(getElement(sender).Entry.FullName);
        }),
        new EventItemDesc("親フォルダ \"{1}\" を開く", delegate(object sender, EventArgs e) {
          Selraren.IO.FileManager.Browse(getElement(sender).Entry.FullName, true);
        }),
        new EventItemDesc("-", null),
        new EventItemDesc("ファイル名をコピー", delegate(object sender, EventArgs e) {
          Clipboard.SetText(getElement(sender).Entry.Name);
        }),
        new EventItemDesc("フルパスをコピー", delegate(object sender, EventArgs e) {
          Clipboard.SetText(getElement(sender).Entry.FullName);
        }),
        new EventItemDesc("-", null),
        new EventItemDesc("ファイル \"{0}\" のプロパティ", delegate(object sender, EventArgs e) {
          Selraren.IO.FileManager.ShowProperty(getElement(sender).Entry.FullName);
        }),
      };

      EventItemDesc[] directoryItems = new EventItemDesc[] {
        new EventItemDesc("フォルダ \"{0}\" を見る", delegate(object sender, EventArgs e) {
          ViewDirectory(getElement(sender) as ITreeGraphElement);
        }),
        new EventItemDesc("親フォルダ \"{1}\" を見る", delegate(object sender, EventArgs e) {
          ViewDirectory(getElement(sender).Parent);
        }),
        new EventItemDesc("-", null),
        new EventItemDesc("フォルダ \"{0}\" を開く", delegate(object sender, EventArgs e) {
          Selraren.IO.FileManager.Browse(getElement(sender).Entry.FullName, false);
        }),
        new EventItemDesc("親フォルダ \"{1}\" を開く", delegate(object sender, EventArgs e) {
          // Passes the directory's own path, with the flag true only when it has a parent, so a
          // root directory gets false.
          Directory directory = getElement(sender).Entry as Directory;

          Selraren.IO.FileManager.Browse(directory.FullName, directory.Parent != null);
        }),
        new EventItemDesc("-", null),
        new EventItemDesc("フォルダ名をコピー", delegate(object sender, EventArgs e) {
          Clipboard.SetText(getElement(sender).Entry.Name);
        }),
        new EventItemDesc("フルパスをコピー", delegate(object sender, EventArgs e) {
          Clipboard.SetText(getElement(sender).Entry.FullName);
        }),
        new EventItemDesc("-", null),
        new EventItemDesc("フォルダ \"{0}\" のプロパティ", delegate(object sender, EventArgs e) {
          Selraren.IO.FileManager.ShowProperty(getElement(sender).Entry.FullName);
        }),
      };

      // The root menu works on the DirectoryTree held by DirectoryTreeContextMenuStrip rather than
      // on a graph element.
      EventItemDesc[] rootDirectoryItems = new EventItemDesc[] {
        new EventItemDesc("フォルダ \"{0}\" を開く", delegate(object sender, EventArgs e) {
          Selraren.IO.FileManager.Browse(getDirectoryTree(sender).FullName, false);
        }),
        new EventItemDesc("親フォルダ \"{1}\" を開く", delegate(object sender, EventArgs e) {
          DirectoryTree tree = getDirectoryTree(sender);

          Selraren.IO.FileManager.Browse(tree.FullName, tree.Parent != null);
        }),
        new EventItemDesc("-", null),
        new EventItemDesc("フォルダ名をコピー", delegate(object sender, EventArgs e) {
          Clipboard.SetText(getDirectoryTree(sender).Name);
        }),
        new EventItemDesc("フルパスをコピー", delegate(object sender, EventArgs e) {
          Clipboard.SetText(getDirectoryTree(sender).FullName);
        }),
        new EventItemDesc("-", null),
        new EventItemDesc("フォルダ \"{0}\" のプロパティ", delegate(object sender, EventArgs e) {
          Selraren.IO.FileManager.ShowProperty(getDirectoryTree(sender).FullName);
        }),
      };

      // The casts give the three anonymous entries one Strip type, so they can share an array.
      var contextMenus = new[] {
        new {Strip = (ContextMenuStrip)fileContextMenuStrip, Items = fileItems},
        new {Strip = (ContextMenuStrip)directoryContextMenuStrip, Items = directoryItems},
        new {Strip = (ContextMenuStrip)rootDirectoryContextMenuStrip, Items = rootDirectoryItems},
      };

      foreach (var contextMenu in contextMenus) {
        foreach (EventItemDesc desc in contextMenu.Items) {
          ToolStripItem item;

          // "-" becomes a separator. Any other text becomes an entry item whose display text is
          // set when the menu opens.
          if (desc.FormatText == "-")
            item = new ToolStripSeparator();
          else
            item = new DirectoryEntryToolStripMenuItem(desc.FormatText);

          // Only separators carry a null event.
          if (desc.Event != null)
            item.Click += desc.Event;

          contextMenu.Strip.Items.Add(item);
        }
      }
    }

    /// <summary>
    /// Returns null on cancel, or after a warning when FileSystem.GetDirectory throws
    /// NotSupportedException. Callers treat null as nothing to analyze.
    /// </summary>
    private Directory SelectVisualizeDirectory() {
      using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
        dialog.Description = "解析するフォルダを選択してください。";
        dialog.RootFolder = Environment.SpecialFolder.Desktop;
        dialog.ShowNewFolderButton = false;

        if (DialogResult.OK != dialog.ShowDialog(this))
          return null;

        try {
          return FileSystem.GetDirectory(dialog.SelectedPath);
        }
        catch (NotSupportedException) {
          MessageBox.Show(this, string.Format("フォルダ '{0}' は解析できません。", dialog.SelectedPath), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return null;
        }
      }
    }

    /// <summary>
    /// Fixed and RAM drives are analyzed at once. Any other type first asks OK/Cancel, and Cancel
    /// returns without analyzing. The drive's root directory is then analyzed.
    /// </summary>
    private void Visualize(Drive drive) {
      switch (drive.Type) {
        case System.IO.DriveType.Fixed:
        case System.IO.DriveType.Ram:
          break;

        default:
          DialogResult result = MessageBox.Show(this, "このドライブの解析には時間がかかる可能性があります。", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

          if (result == DialogResult.Cancel)
            return;

          break;
      }

      Visualize(drive.RootDirectory);
    }

    /// <summary>
    /// Does nothing when idle. Otherwise the abort reaches VisualizeCore as a ThreadAbortException,
    /// which reports it as aborted.
    /// </summary>
    private void AbortVisualize() {
      if (visualizingThread != null)
        visualizingThread.Abort();
    }

    private void Visualize(Directory directory) {
      if (directory == null)
        return;

      // A zero timeout only polls the event. True means an analysis is already running, so this
      // request is refused.
      if (visualizingEvent.WaitOne(0, false)) {
        MessageBox.Show(this, "他のフォルダを解析中です。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      // A cached result is shown with fromHistory set, so it is re-rendered with the current
      // options, and no thread starts.
      Visualizer history = GetVisualizedHistory(directory);

      if (history != null) {
        SetVisualizer(history, true);
        return;
      }

      // Set before the thread starts, so a second click during startup is already refused.
      visualizingEvent.Set();

      Cursor = Cursors.WaitCursor;

      SetStatus(0.0f, string.Format("ディレクトリ'{0}'の解析を開始します", directory.Name));

      Visualizer visualizer = new Visualizer(directory);

      visualizingThread = new Thread(new ParameterizedThreadStart(VisualizeCore));
      visualizingThread.Start(visualizer);

      // Runs on a thread-pool thread. It skips ticks while Status is still null and reads it under
      // its lock. Overall progress is (completed tasks + current fraction) / total: 1 done, 0.5
      // through the current task and 3 in total give 0.5. BeginInvoke hands the value to the UI
      // thread.
      TimerCallback updateStatus = delegate(object state) {
        if (visualizer.Status == null)
          return;

        float progress = 0.0f;
        string statusText = string.Empty;

        lock (visualizer.Status) {
          progress = visualizer.Status.Percentage;
          statusText = visualizer.Status.StatusText;
        }

        progress = (visualizer.TaskCompleted + progress) / visualizer.TaskTotal;

        BeginInvoke(new SetStatusDelegate(SetStatus), progress, statusText);
      };

      // Starts at once and ticks every 250 ms. The state argument is the thread, but the callback
      // does not use it.
      visualizingTimer = new System.Threading.Timer(updateStatus, visualizingThread, 0, 250);
    }

    private void VisualizeCore(object parameter) {
      string status = string.Empty;
      bool aborted = false;
      Visualizer visualizer = parameter as Visualizer;

      try {
        visualizer.AnalysisContext.Parameter.AnalysisDepth = 0;

        // The stored graph defaults are applied first, and the fixed settings below then override
        // them for the on-screen view.
        Config.VisualizerGraphOptionDefaults.Apply(visualizer.GraphingContext.Parameter);

        visualizer.GraphingContext.Parameter.Type = GraphType.Disc;

        var renderingParameter = visualizer.RenderingContext.Parameter;

        Config.VisualizerGraphOptionDefaults.Apply(renderingParameter);

        renderingParameter.DrawNames = false;
        renderingParameter.DrawStatistics = false;
        renderingParameter.InnerDiameterPercent = 0.25f;
        // A square image sized to 4/5 of the shorter screen side: on a 1920x1080 screen, min(1536,
        // 864) gives 864 for both width and height.
        renderingParameter.OutputWidth = Math.Min(Screen.PrimaryScreen.Bounds.Width * 4 / 5, Screen.PrimaryScreen.Bounds.Height * 4 / 5);
        renderingParameter.OutputHeight = renderingParameter.OutputWidth;

        Stopwatch stopwatch = Stopwatch.StartNew();

        visualizer.Visualize();

        stopwatch.Stop();

        // Elapsed seconds with two decimals go into the completion message.
        status = string.Format("完了しました ({0:N2}秒)", stopwatch.Elapsed.TotalSeconds);
      }
      catch (ThreadAbortException) {
        // The result is dropped, and aborted tells VisualizeFinished not to show an error box.
        status = "中断しました";
        aborted = true;
        visualizer = null;
      }
      catch (Exception ex) {
        status = "エラーが発生しました: " + ex.Message;
        // Any other failure also drops the result and is logged to standard error.
        // VisualizeFinished then shows an error box.
        visualizer = null;

        Console.Error.WriteLine(ex);
      }
      finally {
        // Runs on every path and marshals to the UI thread. VisualizeFinished is what resets
        // visualizingEvent, so without this no later analysis could start.
        BeginInvoke(new VisualizeFinishedDelegate(VisualizeFinished), visualizer, aborted, status);
      }
    }

    /// <summary>
    /// Runs on the UI thread. It shows the result or the error, stops the timer, and posts the
    /// final status. The finally block restores the cursor and clears the thread and event even if
    /// displaying throws.
    /// </summary>
    private void VisualizeFinished(Visualizer visualized, bool aborted, string status) {
      try {
        if (visualized == null) {
          if (!aborted)
            MessageBox.Show(this, "解析中にエラーが発生しました。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else {
          SetStatus(1.0f, "結果を表示しています");
          SetVisualizer(visualized, false);
        }

        // Stops further progress polling before SetFinalStatus hides the progress bar.
        visualizingTimer.Dispose();

        SetFinalStatus(status);
      }
      finally {
        Cursor = Cursors.Default;

        visualizingThread = null;
        visualizingEvent.Reset();
      }
    }

    /// <summary>
    /// Linear search of the cache by analysis directory path, using PathUtils.ArePathEqual. Returns
    /// null when the directory is not cached.
    /// </summary>
    private Visualizer GetVisualizedHistory(Directory directory) {
      foreach (Visualizer visualizer in visualized) {
        if (Selraren.IO.PathUtils.ArePathEqual(visualizer.AnalysisContext.Parameter.AnalysisDirectory.FullName, directory.FullName))
          return visualizer;
      }

      return null;
    }

    /// <summary>
    /// Adds the visualizer to the cache, a toolbar button and a History menu item, then trims the
    /// oldest of all three once the limit is passed.
    /// </summary>
    private void AddVisualizedHistory(Visualizer visualizer) {
      visualized.Add(visualizer);

      EventHandler setVisualizer = delegate(object sender, EventArgs e) {
        SetVisualizer((sender as IVisualizerControl).Visualizer, true);
      };

      VisualizedHistoryToolStripButton button = new VisualizedHistoryToolStripButton(visualizer);

      button.Image = IconTheme.GetIcon(visualizer.AnalysisContext.Parameter.AnalysisDirectory);
      button.Text = visualizer.AnalysisContext.Parameter.AnalysisDirectory.FullName;
      button.ToolTipText = button.Text;
      button.DisplayStyle = ToolStripItemDisplayStyle.Image;
      button.Click += setVisualizer;

      toolStripMain.Items.Add(button);

      VisualizedHistoryToolStripMenuItem menuItem = new VisualizedHistoryToolStripMenuItem(visualizer);

      menuItem.Image = button.Image;
      menuItem.Text = button.Text;
      menuItem.Click += setVisualizer;

      // New items go just before the separator above Clear, so the newest entry ends up last. With
      // the designer's [separator, Clear], the first insert lands at 0 and the next at 2 - 1 = 1.
      int indexOfClear = toolStripMenuItemVisualize_History.DropDownItems.IndexOf(toolStripMenuItemVisualize_History_Clear);

      toolStripMenuItemVisualize_History.DropDownItems.Insert(indexOfClear - 1, menuItem);

      // The Add above always makes the count at least 1, so this enables Clear.
      toolStripMenuItemVisualize_History_Clear.Enabled = 0 < visualized.Count;

      if (visualized.Count <= visualizationHistoryMax)
        return;

      // Index 0 is the oldest entry, since entries are only appended.
      visualized.RemoveAt(0);

      VisualizedHistoryToolStripButton oldestButton = null;

      // History buttons are appended in order, so the first one found on the toolbar is the
      // oldest. The same holds for menu items, which are inserted in order.
      foreach (object item in toolStripMain.Items) {
        oldestButton = item as VisualizedHistoryToolStripButton;

        if (oldestButton != null)
          break;
      }

      if (oldestButton != null)
        toolStripMain.Items.Remove(oldestButton);

      VisualizedHistoryToolStripMenuItem oldestMenuItem = null;

      foreach (object item in toolStripMenuItemVisualize_History.DropDownItems) {
        oldestMenuItem = item as VisualizedHistoryToolStripMenuItem;

        if (oldestMenuItem != null)
          break;
      }

      if (oldestMenuItem != null)
        toolStripMenuItemVisualize_History.DropDownItems.Remove(oldestMenuItem);
    }

    /// <summary>
    /// Empties the cache and removes every history button and menu item, then disables Clear.
    /// </summary>
    private void ClearVisualizedHistory() {
      visualized.Clear();

      // Items are copied to a list before removal, so the collection is not changed while it is
      // being enumerated.
      List<ToolStripItem> buttons = new List<ToolStripItem>();

      foreach (ToolStripItem item in toolStripMain.Items) {
        buttons.Add(item);
      }

      foreach (ToolStripItem item in buttons) {
        if (item is VisualizedHistoryToolStripButton)
          toolStripMain.Items.Remove(item);
      }

      List<ToolStripItem> menuItems = new List<ToolStripItem>();

      foreach (ToolStripItem item in toolStripMenuItemVisualize_History.DropDownItems) {
        if (item is VisualizedHistoryToolStripMenuItem)
          menuItems.Add(item);
      }

      foreach (ToolStripItem item in menuItems) {
        toolStripMenuItemVisualize_History.DropDownItems.Remove(item);
      }

      toolStripMenuItemVisualize_History_Clear.Enabled = false;
    }

    /// <summary>
    /// Hides the start-up panel, enables search and clears the query each time, even when the
    /// visualizer is already shown.
    /// </summary>
    private void SetVisualizer(Visualizer visualizer, bool fromHistory) {
      if (panelStartUpOperation.Visible)
        panelStartUpOperation.Hide();

      panelSearchQuery.Enabled = true;
      textBoxSearch.Text = string.Empty;

      if (visualizer == viewer.Visualizer)
        return;

      // Cached results are re-rendered with the current stored graph options before display.
      if (fromHistory) {
        Config.VisualizerGraphOptionDefaults.Apply(visualizer.RenderingContext.Parameter);

        visualizer.Render(false);
      }

      viewer.SetVisualizer(visualizer);

      // Adds fresh results from VisualizeFinished to the history. Results that are already cached
      // stay as they are.
      if (GetVisualizedHistory(visualizer.AnalysisContext.Parameter.AnalysisDirectory) == null)
        AddVisualizedHistory(visualizer);
    }

    /// <summary>
    /// Works only while a graph is shown and its tree has a parent tree. GraphRootChanged enables
    /// the button by the same parent-tree test.
    /// </summary>
    private void AscendDirectory() {
      if (viewer.Graph != null && viewer.Graph.DirectoryTree.ParentTree != null)
        ViewDirectory(viewer.Graph.DirectoryTree.ParentTree);
    }

    private void ViewDirectory(ITreeGraphElement element) {
      ViewDirectory(element.DirectoryTree);
    }

    /// <summary>
    /// Changing the tree does not by itself refresh the statistics box, so it is refreshed here.
    /// </summary>
    private void ViewDirectory(DirectoryTree tree) {
      viewer.ViewTree(tree);

      SetStatistics(tree);
    }

    /// <summary>
    /// Each new root resets the statistics, the full element list titled with the root path, the
    /// window title and the ascend button.
    /// </summary>
    private void GraphRootChanged() {
      SetStatistics(viewer.Graph.DirectoryTree);

      tabulator.SetElements(viewer.Graph.GetAllElements(), viewer.Graph.DirectoryTree.FullName);

      SetTitleText(viewer.Graph.DirectoryTree.FullName);

      toolStripButtonAscendDirectory.Enabled = viewer.Graph.DirectoryTree.ParentTree != null;
    }

    /// <summary>
    /// Keeps the graph highlight in step with the list selection.
    /// </summary>
    private void SelectedElementChanged() {
      viewer.HighlightElements(tabulator.SelectedElements);
    }

    /// <summary>
    /// Loads the stored defaults into the dialog and, on OK, stores the dialog's values. It then
    /// applies them to the shown visualizer. Apply on the graphing parameters returns whether the
    /// graph must be rebuilt, and that value goes to DiscardView.
    /// </summary>
    private void ConfigureGraphOptions() {
      if (viewer.Graph == null)
        return;

      using (GraphOptionDialog dialog = new GraphOptionDialog()) {
        Config.VisualizerGraphOptionDefaults.Apply(dialog);

        if (dialog.ShowDialog(this, true, false) != DialogResult.OK)
          return;

        Config.VisualizerGraphOptionDefaults.Store(dialog);

        if (viewer.Visualizer != null) {
          Config.VisualizerGraphOptionDefaults.Apply(viewer.Visualizer.RenderingContext.Parameter);

          bool regraph = Config.VisualizerGraphOptionDefaults.Apply(viewer.Visualizer.GraphingContext.Parameter);

          viewer.DiscardView(regraph);
        }

        tabulator.CompareEntryType = dialog.CompareEntryType;
      }
    }

    private void SetTabulateMax(int max) {
      tabulator.TabulateMax = max;
    }

    /// <summary>
    /// Moves forward the given number of steps, then refreshes the statistics for the new root.
    /// </summary>
    private void ForwardHistory(int step) {
      viewer.ForwardHistory(step);

      SetStatistics(viewer.Graph.DirectoryTree);
    }

    /// <summary>
    /// Moves back the given number of steps, then refreshes the statistics for the new root.
    /// </summary>
    private void BackHistory(int step) {
      viewer.BackHistory(step);

      SetStatistics(viewer.Graph.DirectoryTree);
    }

    /// <summary>
    /// Rebuilds both drop-downs from viewer.GetHistory and enables each button only when its list
    /// is non-empty.
    /// </summary>
    private void HistoryChanged() {
      DirectoryTree[] forwardHistory, backHistory;

      viewer.GetHistory(out forwardHistory, out backHistory);

      toolStripSplitButtonForwardHistory.Enabled = 0 < forwardHistory.Length;
      toolStripSplitButtonBackHistory.Enabled = 0 < backHistory.Length;

      // The step is the item index plus one, so the third entry (index 2) moves three steps.
      EventHandler forward = delegate(object sender, EventArgs e) {
        ForwardHistory(toolStripSplitButtonForwardHistory.DropDownItems.IndexOf(sender as ToolStripItem) + 1);
      };
      EventHandler back = delegate(object sender, EventArgs e) {
        BackHistory(toolStripSplitButtonBackHistory.DropDownItems.IndexOf(sender as ToolStripItem) + 1);
      };

      // Clearing first keeps the drop-down equal to the viewer's current history instead of adding
      // to it.
      toolStripSplitButtonForwardHistory.DropDownItems.Clear();

      foreach (DirectoryTree tree in forwardHistory) {
        toolStripSplitButtonForwardHistory.DropDownItems.Add(tree.Directory.FullName, null, forward);
      }

      toolStripSplitButtonBackHistory.DropDownItems.Clear();

      foreach (DirectoryTree tree in backHistory) {
        toolStripSplitButtonBackHistory.DropDownItems.Add(tree.Directory.FullName, null, back);
      }
    }

    /// <summary>
    /// Regex.Escape turns * into \* and ? into \?, which are then replaced by .* and a dot. The
    /// pattern is anchored to the whole name: "*.txt" becomes "^.*\.txt$".
    /// </summary>
    private void SearchByWildcard(string wildcard) {
      string pattern = Regex.Escape(wildcard);

      pattern = pattern.Replace("\\*", ".*");
      pattern = pattern.Replace("\\?", ".");

      SearchAndHighlightElements("^" + pattern + "$", wildcard + " に一致するファイル・フォルダ");
    }

    /// <summary>
    /// The pattern is used as typed and unanchored, so it may match anywhere in a name.
    /// </summary>
    private void SearchByRegex(string pattern) {
      SearchAndHighlightElements(pattern, pattern + " に一致するファイル・フォルダ");
    }

    /// <summary>
    /// Does nothing without a graph. An invalid pattern shows the parser message and leaves the
    /// current highlight alone.
    /// </summary>
    private void SearchAndHighlightElements(string pattern, string patternTitle) {
      if (viewer.Graph == null)
        return;

      Regex regex = null;

      try {
        regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
      }
      catch (ArgumentException ex) {
        MessageBox.Show(this, "正規表現に誤りがあります。" + Environment.NewLine + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      try {
        Cursor = Cursors.WaitCursor;

        // Only the entry name is matched, not the full path.
        ICollection<IGraphElement> found = viewer.Graph.SearchAllElement(delegate(IGraphElement element) {
          return regex.IsMatch(element.Entry.Name);
        });

        viewer.HighlightElements(found);

        // The list is replaced by the matches and titled with the query, so saving as text then
        // writes only these elements.
        tabulator.SetElements(found, patternTitle);

        if (found.Count == 0)
          SetFinalStatus("該当するファイル・フォルダはありません");
        else
          SetFinalStatus(string.Format("該当するファイル・フォルダが{0}個見つかりました", found.Count));
      }
      finally {
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Removes the highlight and restores the full list, titled with the root path as in
    /// GraphRootChanged.
    /// </summary>
    private void ClearSearch() {
      if (viewer.Graph == null)
        return;

      try {
        Cursor = Cursors.WaitCursor;

        viewer.ClearHighlight();

        tabulator.SetElements(viewer.Graph.GetAllElements(), viewer.Graph.DirectoryTree.FullName);
      }
      finally {
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Does nothing when no result is shown. After a file name is chosen, the work continues on a
    /// worker thread.
    /// </summary>
    private void SaveResult(SaveResultFormatType type) {
      if (viewer.Visualizer == null)
        return;

      string[][] formats;

      switch (type) {
        case SaveResultFormatType.Graph:
          // Each pair holds an extension and a description, and the first pair supplies the
          // default extension and file name.
          formats = new string[][] {
            new string[] {"png", "透過PNG形式"},
            new string[] {"jpg", "JPEG形式"},
            new string[] {"bmp", "ビットマップ形式(32bit)"},
          };
          break;

        case SaveResultFormatType.Xml:
          formats = new string[][] {new string[] {"xml", "XMLファイル"}};
          break;

        case SaveResultFormatType.Csv:
          formats = new string[][] {new string[] {"csv", "CSVファイル"}};
          break;

        default:
          return;
      }

      // Builds "description (*.ext)|*.ext" for each format, joined with "|". The XML case gives
      // "XMLファイル (*.xml)|*.xml".
      StringBuilder filter = new StringBuilder();

      foreach (string[] format in formats) {
        if (filter.Length != 0)
          filter.Append("|");

        filter.AppendFormat("{1} (*.{0})|*.{0}", format[0], format[1]);
      }

      // The default file name is the shown root directory's name, with characters invalid in file
      // names replaced by "_".
      string fileName = Selraren.IO.PathUtils.ReplaceInvalidFileNameChars(viewer.Graph.DirectoryTree.Directory.Name, "_");

      using (SaveFileDialog dialog = new SaveFileDialog()) {
        dialog.AddExtension = true;
        dialog.DefaultExt = formats[0][0];
        dialog.FileName = string.Format("{0}.{1}", fileName, formats[0][0]);
        dialog.Filter = filter.ToString();
        dialog.FilterIndex = 0;
        dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        dialog.OverwritePrompt = true;
        dialog.RestoreDirectory = false;
        dialog.SupportMultiDottedExtensions = true;
        dialog.ValidateNames = true;

        if (dialog.ShowDialog(this) != DialogResult.OK)
          return;

        fileName = dialog.FileName;
      }

      object[] param;

      // Images use a new RenderingContext and the separate save defaults, over the graph already
      // built for display. Cancelling the option dialog here ends the save without writing a file.
      if (type == SaveResultFormatType.Graph) {
        RenderingContext renderingContext = new RenderingContext();

        using (GraphOptionDialog optionDialog = new GraphOptionDialog()) {
          Config.SaveGraphOptionDefaults.Apply(optionDialog);

          if (optionDialog.ShowDialog(this, false, true) != DialogResult.OK)
            return;

          Config.SaveGraphOptionDefaults.Store(optionDialog);

          var renderingParameter = renderingContext.Parameter;

          Config.SaveGraphOptionDefaults.Apply(renderingParameter);

          renderingParameter.Graph = viewer.Visualizer.GraphingContext.Result.Graph;
        }

        param = new object[] {fileName, renderingContext};
      }
      else {
        // Text output covers the elements currently in the list, so it covers only the search
        // matches while a search is active.
        FormattingContext formattingContext = new FormattingContext();

        formattingContext.Parameter.Graph = viewer.Visualizer.GraphingContext.Result.Graph;
        formattingContext.Parameter.FormattingElements = tabulator.TabulatingElements;

        switch (type) {
          case SaveResultFormatType.Xml:
            formattingContext.Parameter.Type = FormatType.Xml;
            break;

          case SaveResultFormatType.Csv:
            formattingContext.Parameter.Type = FormatType.Csv;
            break;
        }

        param = new object[] {fileName, formattingContext};
      }

      // The wait cursor stays until SaveResultFinished resets it.
      Thread savingThread = new Thread(new ParameterizedThreadStart(SaveResultThread));

      savingThread.Start(param);

      Cursor = Cursors.WaitCursor;
    }

    /// <summary>
    /// Picks image or text output by the type of the second parameter. succeeded is set only after
    /// the writer returns without throwing. The finally block posts SaveResultFinished on every
    /// path.
    /// </summary>
    private void SaveResultThread(object param) {
      string status = "not started";
      bool succeeded = false;

      try {
        object[] parameters = param as object[];
        string path = parameters[0] as string;

        using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None)) {
          RenderingContext renderingContext = parameters[1] as RenderingContext;

          if (renderingContext == null)
            SaveResultAsText(parameters[1] as FormattingContext, stream);
          else
            SaveResultAsImage(renderingContext, stream);

          status = string.Format("保存しました({0})", path);
          succeeded = true;
        }
      }
      catch (ThreadAbortException) {
        status = "中断しました";
      }
      catch (Exception ex) {
        status = "エラーが発生しました: " + ex.Message;

        Console.Error.WriteLine(ex);
      }
      finally {
        BeginInvoke(new SaveResultFinishedDelegate(SaveResultFinished), status, succeeded);
      }
    }

    private void SaveResultAsImage(RenderingContext context, System.IO.FileStream outputStream) {
      new Renderer(context).Render();

      context.Result.Save(outputStream);
    }

    /// <summary>
    /// XML is written as UTF-8 and CSV in Encoding.Default, the system's default code page. The
    /// writer must be set before Format runs.
    /// </summary>
    private void SaveResultAsText(FormattingContext context, System.IO.Stream outputStream) {
      switch (context.Parameter.Type) {
        case FormatType.Xml:
          context.Parameter.Writer = new System.IO.StreamWriter(outputStream, Encoding.UTF8);
          break;

        case FormatType.Csv:
          context.Parameter.Writer = new System.IO.StreamWriter(outputStream, Encoding.Default);
          break;
      }

      new Formatter(context).Format();
    }

    /// <summary>
    /// Shows an error box on failure, posts the status, and always restores the cursor.
    /// </summary>
    private void SaveResultFinished(string status, bool succeeded) {
      try {
        if (!succeeded)
          MessageBox.Show(this, "保存できませんでした。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);

        SetFinalStatus(status);
      }
      finally {
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Clamps progress to 0..1. The NaN test comes last because NaN fails both comparisons: a 0 / 0
    /// ratio from the timer ends up as 0. The bar gets its 0..100 range when first shown, and 0.755
    /// displays as 75.
    /// </summary>
    private void SetStatus(float progress, string statusText) {
      if (progress < 0.0f)
        progress = 0.0f;
      if (1.0f < progress)
        progress = 1.0f;
      if (float.IsNaN(progress))
        progress = 0.0f;

      if (!toolStripProgressBarStatus.Visible) {
        toolStripProgressBarStatus.Visible = true;
        toolStripProgressBarStatus.Minimum = 0;
        toolStripProgressBarStatus.Maximum = 100;
      }

      toolStripProgressBarStatus.Value = (int)(100.0f * progress);
      toolStripStatusLabelStatus.Text = statusText;
    }

    /// <summary>
    /// Ends a progress display by hiding the bar and leaving only the text.
    /// </summary>
    private void SetFinalStatus(string statusText) {
      if (toolStripProgressBarStatus.Visible)
        toolStripProgressBarStatus.Visible = false;

      toolStripStatusLabelStatus.Text = statusText;
    }

    /// <summary>
    /// Shows the tree path, then the entry, file and subtree counts and the total size. The size is
    /// printed twice, with F2 and as whole bytes with N0, both through the SIPrefixFormat provider.
    /// </summary>
    private void SetStatistics(DirectoryTree tree) {
      textBoxStatistics.Text = string.Format(Selraren.Formats.SIPrefixFormat.CurrentInfo,
                                             "{0}{1}全エントリ数: {2:N0} (ファイル:{3:N0} フォルダ:{4:N0}) 総容量: {5:F2} ({5:N0} Bytes)",
                                             tree.FullName,
                                             Environment.NewLine,
                                             tree.TotalEntryCount,
                                             tree.TotalFileCount,
                                             tree.TotalSubTreeCount,
                                             tree.GetTotalFileSize());
    }

    /// <summary>
    /// Non-directory elements are read as files and show their path and length. Directory elements
    /// defer to the tree overload.
    /// </summary>
    private void SetStatistics(IGraphElement element) {
      ITreeGraphElement treeElement = element as ITreeGraphElement;

      if (treeElement == null) {
        File file = element.Entry as File;

        textBoxStatistics.Text = string.Format(Selraren.Formats.SIPrefixFormat.CurrentInfo,
                                               "{0}{1}{2:F2} ({2:N0} bytes)",
                                               file.FullName,
                                               Environment.NewLine,
                                               file.Length);
        return;
      }

      SetStatistics(treeElement.DirectoryTree);
    }

    /// <summary>
    /// An empty or null text gives just the versioned application name.
    /// </summary>
    private void SetTitleText(string newText) {
      if (string.IsNullOrEmpty(newText))
        Text = DirectoryAnalyzer.VersionedApplicationName;
      else
        Text = newText + " - " + DirectoryAnalyzer.VersionedApplicationName;
    }

    /// <summary>
    /// Image-only toolbar shortcut for a special folder, with its label as the tooltip. Its static
    /// helpers are shared with DirectoryToolStripMenuItem.
    /// </summary>
    private class DirectoryToolStripButton : ToolStripButton, IDirectoryContainer {
      public Directory Directory {
        get; private set;
      }

      public DirectoryToolStripButton(Environment.SpecialFolder specialFolder, EventHandler onClick)
        : base(GetText(specialFolder), GetIcon(specialFolder), onClick)
      {
        Directory = GetDirectory(specialFolder);

        ToolTipText = Text;
        DisplayStyle = ToolStripItemDisplayStyle.Image;
      }

      /// <summary>
      /// Personal gets a different label off Windows. Folders without a label show their enum name.
      /// </summary>
      internal static string GetText(Environment.SpecialFolder specialFolder) {
        switch (specialFolder) {
          case Environment.SpecialFolder.Desktop:
            return "デスクトップ";
          case Environment.SpecialFolder.Personal:
            return Runtime.IsRunningOnWindows ? "マイ ドキュメント" : "ホーム";
          case Environment.SpecialFolder.ProgramFiles:
            return "プログラム ファイル";
          default:
            return specialFolder.ToString();
        }
      }

      internal static Bitmap GetIcon(Environment.SpecialFolder specialFolder) {
        switch (specialFolder) {
          case Environment.SpecialFolder.Desktop:
            return IconTheme.GetIcon(IconType.DesktopFolder);
          case Environment.SpecialFolder.Personal:
            return IconTheme.GetIcon(IconType.MyDocumentFolder);
          case Environment.SpecialFolder.ProgramFiles:
            return IconTheme.GetIcon(IconType.ProgramFilesFolder);
          default:
            // Folders without a themed icon take the icon of their resolved directory.
            return IconTheme.GetIcon(GetDirectory(specialFolder));
        }
      }

      internal static Directory GetDirectory(Environment.SpecialFolder specialFolder) {
        return FileSystem.GetDirectory(Environment.GetFolderPath(specialFolder));
      }
    }

    private class DirectoryToolStripMenuItem : ToolStripMenuItem, IDirectoryContainer {
      public Directory Directory {
        get; private set;
      }

      public DirectoryToolStripMenuItem(Environment.SpecialFolder specialFolder, EventHandler onClick)
        : base(DirectoryToolStripButton.GetText(specialFolder), DirectoryToolStripButton.GetIcon(specialFolder), onClick)
      {
        Directory = DirectoryToolStripButton.GetDirectory(specialFolder);
      }
    }

    /// <summary>
    /// Image-only drive button. Its two-line text, the root path and then the name and format,
    /// appears only as the tooltip.
    /// </summary>
    private class DriveToolStripButton : ToolStripButton, IDriveContainer {
      public Drive Drive {
        get; private set;
      }

      public DriveToolStripButton(Drive drive, EventHandler onClick)
        : base(GetText(drive), IconTheme.GetIcon(drive), onClick)
      {
        Drive = drive;

        ToolTipText = Text;
        DisplayStyle = ToolStripItemDisplayStyle.Image;
      }

      private static string GetText(Drive drive) {
        return string.Format("{0}{1}{2}, {3}", drive.RootDirectory.FullName, Environment.NewLine, drive.Name, drive.Format);
      }
    }

    private class DriveToolStripMenuItem : ToolStripMenuItem, IDriveContainer {
      public Drive Drive {
        get; private set;
      }

      public DriveToolStripMenuItem(Drive drive, EventHandler onClick)
        : base(GetText(drive), IconTheme.GetIcon(drive), onClick)
      {
        Drive = drive;
      }

      /// <summary>
      /// Adds a mnemonic ampersand. On Windows it goes before a leading letter, so "C:\" becomes
      /// "&amp;C:\". Elsewhere it goes before a second-character letter, so "/home" becomes
      /// "/&amp;home". A one-character "/" stays as it is.
      /// </summary>
      private static string GetText(Drive drive) {
        string root = drive.RootDirectory.FullName;

        if (Runtime.IsRunningOnWindows) {
          if (char.IsLetter(root, 0))
            root = "&" + root;
        }
        else if (2 <= root.Length && char.IsLetter(root, 1)) {
          root = root.Substring(0, 1) + "&" + root.Substring(1);
        }

        return string.Format("{0} ({1}, {2})", root, drive.Name, drive.Format);
      }
    }

    /// <summary>
    /// Carries a cached visualizer so the shared history handler can read it through
    /// IVisualizerControl.
    /// </summary>
    private class VisualizedHistoryToolStripButton : ToolStripButton, IVisualizerControl {
      private readonly Visualizer visualizer;

      Visualizer IVisualizerControl.Visualizer {
        get { return visualizer; }
      }

      public VisualizedHistoryToolStripButton(Visualizer visualizer) {
        this.visualizer = visualizer;
      }
    }

    /// <summary>
    /// Menu counterpart of VisualizedHistoryToolStripButton, used by the same handler.
    /// </summary>
    private class VisualizedHistoryToolStripMenuItem : ToolStripMenuItem, IVisualizerControl {
      private readonly Visualizer visualizer;

      Visualizer IVisualizerControl.Visualizer {
        get { return visualizer; }
      }

      public VisualizedHistoryToolStripMenuItem(Visualizer visualizer) {
        this.visualizer = visualizer;
      }
    }

    /// <summary>
    /// Remembers the element passed to Show so item handlers and the Opening update can read it.
    /// The element stays until the next Show call.
    /// </summary>
    private class GraphElementContextMenuStrip : ContextMenuStrip, IDirectoryEntryContextMenuStrip {
      private IGraphElement element;

      public IGraphElement Element {
        get { return element; }
      }

      DirectoryEntry IDirectoryEntryContextMenuStrip.DirectoryEntry {
        get { return element.Entry; }
      }

      public GraphElementContextMenuStrip() {
      }

      public void Show(Control control, int x, int y, IGraphElement element) {
        this.element = element;

        base.Show(control, x, y);
      }
    }

    /// <summary>
    /// Same pattern as GraphElementContextMenuStrip, but it holds the viewed DirectoryTree for the
    /// root menu.
    /// </summary>
    private class DirectoryTreeContextMenuStrip : ContextMenuStrip, IDirectoryEntryContextMenuStrip {
      private DirectoryTree directoryTree;

      public DirectoryTree DirectoryTree {
        get { return directoryTree; }
      }

      DirectoryEntry IDirectoryEntryContextMenuStrip.DirectoryEntry {
        get { return directoryTree; }
      }

      public DirectoryTreeContextMenuStrip() {
      }

      public void Show(Control control, int x, int y, DirectoryTree directoryTree) {
        this.directoryTree = directoryTree;

        base.Show(control, x, y);
      }
    }

    private class DirectoryEntryToolStripMenuItem : ToolStripMenuItem {
      public string FormatString {
        get; private set;
      }

      public DirectoryEntryToolStripMenuItem(string formatString) {
        FormatString = formatString;
      }

      /// <summary>
      /// Names longer than 24 characters are cut to 24 plus "...", so a 30-character name shows as
      /// 27 characters. An entry without a parent fills {1} with an empty string.
      /// </summary>
      public void UpdateText(DirectoryEntry entry) {
        string name = entry.Name;
        string parentName = entry.Parent == null ? string.Empty : entry.Parent.Name;

        if (24 < name.Length)
          name = name.Substring(0, 24) + "...";
        if (24 < parentName.Length)
          parentName = parentName.Substring(0, 24) + "...";

        Text = string.Format(FormatString, name, parentName);
      }
    }

    private class SearchQueryRegexToolStripMenuItem : ToolStripMenuItem {
      public string Pattern {
        get; private set;
      }

      public SearchQueryRegexToolStripMenuItem(string text, string pattern) {
        Text = text;
        Pattern = pattern;
      }
    }

    /// <summary>
    /// A FormatText of "-" means a separator, and its Event is then null.
    /// </summary>
    private struct EventItemDesc {
      public string FormatText;
      public EventHandler Event;

      public EventItemDesc(string formatText, EventHandler @event) {
        FormatText = formatText;
        Event = @event;
      }
    }

    /// <summary>
    /// Lets one click handler read the directory from any sender type that implements it.
    /// </summary>
    private interface IDirectoryContainer {
      Directory Directory { get; }
    }

    /// <summary>
    /// Lets the shared Opening handler get the entry from either strip type.
    /// </summary>
    private interface IDirectoryEntryContextMenuStrip {
      DirectoryEntry DirectoryEntry { get; }
    }

    private interface IDriveContainer {
      Drive Drive { get; }
    }

    private interface IVisualizerControl {
      Visualizer Visualizer { get; }
    }

    /// <summary>
    /// Delegates matching the UI-thread methods that worker threads reach through BeginInvoke.
    /// </summary>
    private delegate void SaveResultFinishedDelegate(string status, bool succeeded);

    private enum SaveResultFormatType : int {
      Graph = 0,
      Xml = 1,
      Csv = 2,
    }

    private delegate void SetStatusDelegate(float progress, string status);

    private delegate void VisualizeFinishedDelegate(Visualizer visualized, bool aborted, string status);
  }
}
