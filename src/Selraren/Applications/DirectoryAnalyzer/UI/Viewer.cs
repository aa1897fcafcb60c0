/*
 * Shows a directory graph image fitted inside a Windows Forms control, lets the cursor pick graph
 * elements and keeps a short back/forward history of past views. Viewer hooks the control's
 * resize, paint and mouse events. A newly viewed tree is graphed and rendered through the
 * Visualizer, and the resulting graph and bitmap become a history entry; the control then fits
 * that bitmap inside itself, centred with empty margins, and repaints. Hit testing maps control
 * coordinates back into rendered-output coordinates and asks a Renderer built on the same
 * rendering context. A highlight overlay image can be drawn over the view at a scaled offset.
 * Trees can only be viewed after SetVisualizer, because graphing, rendering and hit testing all
 * dereference the visualizer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;


using Selraren.Applications.DirectoryAnalyzer;
using Selraren.Applications.DirectoryAnalyzer.Rendering;
using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public class Viewer {
    /// <summary>
    /// Caps the history list: adding to a full history evicts its oldest entry and disposes that
    /// entry's bitmap.
    /// </summary>
    private const int viewingHistoryMax = 5;

    public event EventHandler<ViewerMouseEventArgs> ElementAtCursorChanged;
    public event EventHandler<ViewerMouseEventArgs> ElementClicked;
    public event MouseEventHandler MouseClicked;
    public event EventHandler<ViewerStatusEventArgs> StatusChanged;
    public event EventHandler GraphRootChanged;
    public event EventHandler HistoryChanged;

    public Visualizer Visualizer {
      get { return visualizer; }
    }

    public Control ViewingControl {
      get { return viewingControl; }
    }

    public Graph Graph {
      get {
        if (viewingHistory.Current == null)
          return null;
        else
          return viewingHistory.Current.Graph;
      }
    }

    Visualizer visualizer;
    Control viewingControl;

    /// <summary>
    /// Rectangle, in control coordinates, where the current bitmap is drawn; recomputed by
    /// MeasureViewingSize on resize and after each view change.
    /// </summary>
    RectangleF viewingGraphBounds = RectangleF.Empty;

    /// <summary>
    /// Control pixels per bitmap pixel for the current fit, also used to scale the highlight
    /// overlay's offset and size.
    /// </summary>
    float viewingGraphRatio;
    ViewingHistory viewingHistory = new ViewingHistory(viewingHistoryMax);
    /// <summary>
    /// Captured from the rendering parameters when a tree is viewed, so a parameter change takes
    /// effect only on the next view, not on the next paint.
    /// </summary>
    InterpolationMode interpolationMode;

    /// <summary>
    /// Last element found under the cursor; MouseMove compares against it so ElementAtCursorChanged
    /// fires only on a change, and MouseClick uses it to choose which event to raise.
    /// </summary>
    IGraphElement elementAtCursor;
    /// <summary>
    /// Used only for hit testing; set to null whenever the graph or visualizer changes and rebuilt
    /// lazily in ViewTree.
    /// </summary>
    Renderer elementRetrievingRenderer;
    /// <summary>
    /// Overlay image of highlighted elements; replaced or disposed by HighlightElements,
    /// ClearHighlight and every ViewTree.
    /// </summary>
    PartialGraphImage highlightedPartialGraph = null;

    public Viewer(Control viewingControl)
    {
      this.viewingControl = viewingControl;

      InitializeHandler();
    }

    private void InitializeHandler()
    {
      viewingControl.Resize += delegate(object sender, EventArgs e) {
        MeasureViewingSize();
        viewingControl.Invalidate();
      };

      viewingControl.Paint += delegate(object sender, PaintEventArgs e) {
        RenderView(e.Graphics);
      };

      // Moving from an element onto empty space also counts as a change and raises the event with
      // a null element.
      viewingControl.MouseMove += delegate(object sender, MouseEventArgs e) {
        var point = new Point(e.X, e.Y);
        var element = GetElementAt(point);

        if (this.elementAtCursor != element) {
          this.elementAtCursor = element;

          if (element == null)
            OnElementAtCursorChanged(new ViewerMouseEventArgs(null, e));
          else
            OnElementAtCursorChanged(new ViewerMouseEventArgs(element, e));
        }
      };

      // A click over an element raises ElementClicked; anywhere else raises MouseClicked with a
      // copy of the original arguments.
      viewingControl.MouseClick += delegate(object sender, MouseEventArgs e) {
        if (this.elementAtCursor == null)
          OnMouseClicked(new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        else
          OnElementClicked(new ViewerMouseEventArgs(this.elementAtCursor, e));
      };
    }

    /// <summary>
    /// updateGraph re-graphs the tree, updateRendered re-renders the graph, addToHistory pushes the
    /// result as a new entry, and updateCurrentHistory (checked only when addToHistory is false)
    /// overwrites the current entry; with all four false it just re-shows whatever the visualizer
    /// already holds.
    /// </summary>
    private void ViewTree(DirectoryTree tree, bool updateGraph, bool updateRendered, bool addToHistory, bool updateCurrentHistory)
    {
      var sw = Stopwatch.StartNew();

      Console.WriteLine("Selected tree '{0}'",
                        tree.Directory.FullName);

      // The overlay's offsets refer to the previous image, so any highlight is dropped before the
      // view changes.
      if (highlightedPartialGraph != null) {
        lock (highlightedPartialGraph) {
          highlightedPartialGraph.Dispose();
          this.highlightedPartialGraph = null;
        }
      }

      interpolationMode = visualizer.RenderingContext.Parameter.InterpolationMode;

      if (updateGraph || updateRendered) {
        OnStatusChanged(new ViewerStatusEventArgs("グラフを描画しています..."));

        if (updateGraph) {
          visualizer.GraphingContext.Parameter.DirectoryTree = tree;
          visualizer.Graph(false);

          // Forces the hit-test renderer to be rebuilt below, after the new graph exists.
          elementRetrievingRenderer = null;
        }

        if (updateRendered) {
          // When only updateRendered is set, this re-renders the graph left in the graphing result
          // by the last graphing pass.
          visualizer.RenderingContext.Parameter.Graph = visualizer.GraphingContext.Result.Graph;
          visualizer.Render(false);
        }
      }

      if (elementRetrievingRenderer == null)
        elementRetrievingRenderer = new Renderer(visualizer.RenderingContext);

      if (addToHistory) {
        viewingHistory.Add(
          new ViewingHistoryEntry(
            visualizer.GraphingContext.Result.Graph,
            visualizer.RenderingContext.Result.GraphImage
          )
        );
        OnHistoryChanged(EventArgs.Empty);
      }
      else
      if (updateCurrentHistory) {
        // The current entry owns its bitmap, so the old one is disposed before the freshly
        // rendered one replaces it.
        lock (viewingHistory.Current) {
          viewingHistory.Current.Graph = visualizer.GraphingContext.Result.Graph;

          viewingHistory.Current.GraphImage.Dispose();
          viewingHistory.Current.GraphImage = visualizer.RenderingContext.Result.GraphImage;
        }
      }

      OnGraphRootChanged(EventArgs.Empty);

      MeasureViewingSize();
      viewingControl.Invalidate();

      sw.Stop();

      OnStatusChanged(
        new ViewerStatusEventArgs(
          String.Format("描画が完了しました ({0:N2}秒, {1})",
                        sw.Elapsed.TotalSeconds,
                        tree.Directory.FullName)
        )
      );
    }

    /// <summary>
    /// Loads the current entry into the visualizer and re-shows it; with either flag set the entry
    /// is regenerated and overwritten in place, otherwise its cached graph and bitmap are reused
    /// without graphing or rendering.
    /// </summary>
    private void ViewHistory(ViewingHistoryEntry entry, bool updateGraph, bool updateRendered)
    {
      visualizer.GraphingContext.Parameter.DirectoryTree = viewingHistory.Current.DirectoryTree;
      visualizer.RenderingContext.Parameter.Graph = viewingHistory.Current.Graph;

      if (updateGraph || updateRendered) {
        ViewTree(entry.DirectoryTree,
                 updateGraph,
                 updateRendered,
                 false,
                 true);
      }
      else {
        // Putting the cached results back into the visualizer lets ViewTree (all flags false) show
        // them, and keeps later highlighting and hit testing consistent with the displayed image.
        visualizer.GraphingContext.Result.Graph      = viewingHistory.Current.Graph;
        visualizer.RenderingContext.Result.GraphImage = viewingHistory.Current.GraphImage;

        ViewTree(entry.DirectoryTree,
                 false,
                 false,
                 false,
                 false);
      }

      OnHistoryChanged(EventArgs.Empty);
    }

    private void MeasureViewingSize()
    {
      if (viewingHistory.Current == null) {
        return;
      }

      var img  = viewingHistory.Current.GraphImage;

      // Example: a 1000x500 image (ratio 0.5) in a 400x400 control (ratio 1) is width-limited, so
      // the ratio is 0.4, bounds are 400x200 and Y = (400 - 200) * 0.5 = 100, centring it
      // vertically.
      var imgRatio        = (float)img.Height / img.Width;
      var backgroundRatio = (float)viewingControl.Height / viewingControl.Width;

      if (imgRatio < backgroundRatio) {
        // img is scaled by width
        viewingGraphRatio = (float)viewingControl.Width / img.Width;
        viewingGraphBounds = new RectangleF(0, 0,
                                            viewingControl.Width,
                                            img.Height * viewingGraphRatio);

        viewingGraphBounds.Y = (viewingControl.Height - (img.Height * viewingGraphRatio)) * 0.5F;
      }
      else {
        // img is scaled by height
        viewingGraphRatio = (float)viewingControl.Height / img.Height;
        viewingGraphBounds = new RectangleF(0, 0,
                                            img.Width * viewingGraphRatio,
                                            viewingControl.Height);

        viewingGraphBounds.X = (viewingControl.Width - (img.Width * viewingGraphRatio)) * 0.5F;
      }
    }

    private void RenderView(Graphics g)
    {
      g.Clear(SystemColors.Control);
      if (viewingHistory.Current == null)
        return;

      g.InterpolationMode = interpolationMode;

      var graphType = viewingHistory.Current.Graph.Type;

      // Only disc graphs have their base image drawn; other graph types show just the background
      // and any overlay.
      if (graphType == GraphType.Disc) {
        g.DrawImage(viewingHistory.Current.GraphImage, viewingGraphBounds);
      }

      if (highlightedPartialGraph != null) {
        // The overlay's offsets are in bitmap pixels, so they are scaled by the same ratio as the
        // base image and shifted by the letterbox origin.
        g.DrawImage(
          highlightedPartialGraph.Image,
          viewingGraphBounds.X + highlightedPartialGraph.ImageOffsetX * viewingGraphRatio,
          viewingGraphBounds.Y + highlightedPartialGraph.ImageOffsetY * viewingGraphRatio,
          highlightedPartialGraph.Image.Width * viewingGraphRatio,
          highlightedPartialGraph.Image.Height * viewingGraphRatio
        );
      }
    }

    public void SetVisualizer(Visualizer visualizer)
    {
      // Re-setting the same visualizer keeps the existing history untouched.
      if (this.visualizer == visualizer)
        return;

      this.visualizer = visualizer;
      this.elementRetrievingRenderer = null;
      viewingHistory.Clear();

      // No graphing or rendering here: whatever graph and image results the visualizer already
      // holds become the first history entry.
      ViewTree(visualizer.GraphingContext.Parameter.DirectoryTree,
               false,
               false,
               true,
               false);
    }

    public void ForwardHistory(int step)
    {
      if (step <= 0)
        throw ExceptionUtils.CreateArgumentMustBeNonZeroPositive("step", step);

      if (visualizer == null)
        return;

      // Forward and Back stop at the ends of the list, so a step larger than the available history
      // lands on the newest or oldest entry.
      for (int i = 0; i < step; i++) {
        viewingHistory.Forward();
      }

      {
        // Re-shows the entry from cache even when the position did not move.
        var entry = viewingHistory.Current;
        if (entry != null) {
          ViewHistory(entry, false, false);
        }
      }
    }

    public void BackHistory(int step)
    {
      if (step <= 0)
        throw ExceptionUtils.CreateArgumentMustBeNonZeroPositive("step", step);

      if (visualizer == null)
        return;

      for (int i = 0; i < step; i++) {
        viewingHistory.Back();
      }

      {
        var entry = viewingHistory.Current;
        if (entry != null) {
          ViewHistory(entry, false, false);
        }
      }
    }

    public void GetHistory(out DirectoryTree[] forwards, out DirectoryTree[] backwards)
    {
      if (visualizer == null) {
        forwards  = EmptyArray<DirectoryTree>.Instance;
        backwards = EmptyArray<DirectoryTree>.Instance;
        return;
      }

      viewingHistory.GetHistory(out forwards, out backwards);
    }

    public void HighlightElements(ICollection<IGraphElement> elements)
    {
      // A null collection leaves any existing highlight as it is, while an empty one clears it and
      // repaints.
      if (elements == null)
        return;

      if (highlightedPartialGraph != null) {
        lock (highlightedPartialGraph) {
          highlightedPartialGraph.Dispose();
          this.highlightedPartialGraph = null;
        }
      }

      if (0 < elements.Count) {
        Console.WriteLine("Highlighting {0} elements...", elements.Count);

        var sw  = Stopwatch.StartNew();
        // A fresh Renderer on the current rendering context draws just the given elements into an
        // image that carries its own offset within the full output.
        this.highlightedPartialGraph
          = new Renderer(visualizer.RenderingContext).GetElementImage(elements, true);
        sw.Stop();

        Console.WriteLine("  Elaplsed: {0}", sw.Elapsed);
        Console.WriteLine();
      }

      viewingControl.Invalidate();
    }

    public void ClearHighlight()
    {
      if (this.highlightedPartialGraph != null) {
        lock (highlightedPartialGraph) {
          highlightedPartialGraph.Dispose();
          this.highlightedPartialGraph = null;
        }
      }

      viewingControl.Invalidate();
    }

    public void ViewTree(DirectoryTree tree)
    {
      // Reselecting the tree already on screen does nothing, so it neither re-renders nor
      // duplicates a history entry.
      if (viewingHistory.Current != null
          && viewingHistory.Current.DirectoryTree == tree)
        return;

      ViewTree(tree,
               true,
               true,
               true,
               false);
    }

    private IGraphElement GetElementAt(Point point)
    {
      if (visualizer == null)
        return null;

      var renderingParameter = visualizer.RenderingContext.Parameter;
      var cursorTransformed   = PointF.Empty;

      float scale;
      PointF controlCenter;
      PointF outputCenter;

      // Example for a disc graph: output 1000x500 in a 400x400 control gives scale = max(2.5,
      // 1.25) = 2.5; the cursor at (0, 100) maps to (500 - 200 * 2.5, 250 - 100 * 2.5) = (0, 0),
      // the top-left of the letterboxed image.
      var graphType = viewingHistory.Current.Graph.Type;

      switch (graphType) {
        case GraphType.Disc:
          // Taking the larger of the two ratios matches MeasureViewingSize, which fits the image
          // by whichever dimension is limiting.
          scale = Math.Max((float)renderingParameter.OutputWidth  / viewingControl.Width,
                           (float)renderingParameter.OutputHeight / viewingControl.Height);

          controlCenter = new PointF(viewingControl.Width  * 0.5F,
                                     viewingControl.Height * 0.5F);

          outputCenter = new PointF(renderingParameter.OutputWidth  * 0.5F,
                                    renderingParameter.OutputHeight * 0.5F);

          cursorTransformed = new PointF(
              outputCenter.X + (point.X - controlCenter.X) * scale,
              outputCenter.Y + (point.Y - controlCenter.Y) * scale
            );
          break;
        default:
          return null;
      }

      return this.elementRetrievingRenderer.GetElementAt(cursorTransformed);
    }

    public void DiscardView(bool updateGraph)
    {
      if (viewingHistory.Current == null)
        return;

      // Regenerates the current entry in place, re-graphing only when asked but always
      // re-rendering.
      ViewHistory(viewingHistory.Current, updateGraph, true);

      // Then drops every other entry, leaving the regenerated view as the sole history item.
      viewingHistory.Clear(true);
      this.OnHistoryChanged(EventArgs.Empty);
    }

    protected virtual void OnElementAtCursorChanged(ViewerMouseEventArgs e)
    {
      if (ElementAtCursorChanged != null)
        ElementAtCursorChanged(this, e);
    }

    protected virtual void OnElementClicked(ViewerMouseEventArgs e)
    {
      if (ElementClicked != null)
        ElementClicked(this, e);
    }

    protected virtual void OnMouseClicked(MouseEventArgs e)
    {
      if (MouseClicked != null)
        MouseClicked(this, e);
    }

    protected virtual void OnStatusChanged(ViewerStatusEventArgs e)
    {
      if (StatusChanged != null)
        StatusChanged(this, e);
    }

    protected virtual void OnGraphRootChanged(EventArgs e)
    {
      if (GraphRootChanged != null)
        GraphRootChanged(this, e);
    }

    protected virtual void OnHistoryChanged(EventArgs e)
    {
      if (HistoryChanged != null)
        HistoryChanged(this, e);
    }

    /// <summary>
    /// Pairs a graph with the bitmap rendered from it; the entry's bitmap is disposed by
    /// ViewingHistory when the entry is evicted, replaced or cleared.
    /// </summary>
    private class ViewingHistoryEntry {
      public Graph Graph {
        get;
        set;
      }

      public DirectoryTree DirectoryTree {
        get { return this.Graph.DirectoryTree; }
      }

      public System.Drawing.Bitmap GraphImage {
        get;
        set;
      }

      public ViewingHistoryEntry(Graph graph, System.Drawing.Bitmap graphImage)
      {
        this.Graph      = graph;
        this.GraphImage = graphImage;
      }
    }

    /// <summary>
    /// Entries are stored newest first: index 0 is the most recent view, "forward" moves the index
    /// toward 0 and "back" moves it toward the end.
    /// </summary>
    private class ViewingHistory {
      public ViewingHistoryEntry Current {
        get {
          if (currentEntry < 0)
            return null;

          if (entries.Count == 0)
            return null;

          return entries[currentEntry];
        }
      }

      int historyMax;
      List<ViewingHistoryEntry> entries;
      /// <summary>
      /// -1 means no current entry; Current then returns null.
      /// </summary>
      int currentEntry = -1;

      public ViewingHistory(int historyMax)
      {
        this.historyMax = historyMax;
        this.entries    = new List<ViewingHistoryEntry>(historyMax);

        // Leaves the history empty with no current entry.
        Clear();
      }

      public void Add(ViewingHistoryEntry entry)
      {
        // Adding after going back discards the forward entries ahead of the current one, as a
        // browser does, and disposes their bitmaps.
        for (; 0 < currentEntry; ) {
          entries[0].GraphImage.Dispose();
          entries.RemoveAt(0);
          currentEntry--;
        }

        // When the list is still full, the oldest entry (the last one) is evicted and its bitmap
        // disposed.
        if (entries.Count == historyMax) {
          var last = entries[entries.Count - 1];

          entries.Remove(last);
          last.GraphImage.Dispose();
        }

        currentEntry = 0;
        entries.Insert(currentEntry, entry);
      }

      public void Clear()
      {
        Clear(false);
      }

      public void Clear(bool exceptCurrent)
      {
        ViewingHistoryEntry current = null;

        if (exceptCurrent) {
          current = Current;
          // The kept entry is taken out first so the loop below does not dispose its bitmap.
          entries.Remove(current);
        }

        foreach (var entry in entries) {
          entry.GraphImage.Dispose();
        }

        entries.Clear();
        currentEntry = -1;

        if (current != null) {
          // Re-adding makes the kept entry the only one, at index 0.
          Add(current);
        }
      }

      public void Forward()
      {
        // Resets the index on an empty list so Current keeps returning null.
        if (entries.Count == 0)
          currentEntry = -1;

        // At index 0 the newest entry is already current, so the call does nothing.
        if (0 < currentEntry) {
          currentEntry--;
        }
      }

      public void Back()
      {
        if (entries.Count == 0)
          currentEntry = -1;

        // At the last index the oldest entry is already current, so the call does nothing.
        if (currentEntry < entries.Count - 1) {
          currentEntry++;
        }
      }

      public void GetHistory(out ViewingHistoryEntry[] forwards, out ViewingHistoryEntry[] backwards)
      {
        if (entries.Count == 0) {
          forwards  = EmptyArray<ViewingHistoryEntry>.Instance;
          backwards = EmptyArray<ViewingHistoryEntry>.Instance;
          return;
        }

        // Example: with 4 entries and currentEntry 1, forwards gets entries[0] and backwards gets
        // entries[2] and entries[3].
        forwards  = new ViewingHistoryEntry[currentEntry];
        backwards = new ViewingHistoryEntry[entries.Count - (currentEntry + 1)];

        entries.CopyTo(0,                forwards,  0, forwards.Length);
        entries.CopyTo(currentEntry + 1, backwards, 0, backwards.Length);

        // Reversal lists forward entries nearest first, matching backwards, which is already in
        // nearest-first order.
        Array.Reverse(forwards);
      }

      public void GetHistory(out DirectoryTree[] forwards, out DirectoryTree[] backwards)
      {
        ViewingHistoryEntry[] fwd, bwd;
        GetHistory(out fwd, out bwd);

        // Trees come from each entry's graph, so the arrays keep the same nearest-first order as
        // the entries.
        forwards  = Array.ConvertAll(fwd, delegate(ViewingHistoryEntry entry) { return entry.DirectoryTree; });
        backwards = Array.ConvertAll(bwd, delegate(ViewingHistoryEntry entry) { return entry.DirectoryTree; });
      }
    }
  }
}
