/*
 * Turns a rendering context into a ring chart bitmap, finds the slice under a point, and draws
 * chosen slices into a smaller overlay image. Each public Renderer call builds a fresh private
 * DiscRenderer from the context's parameters. That renderer first derives the disc geometry (outer
 * and inner diameters, ring width, centre) and then draws or hit-tests against it. Drawing walks
 * the pie tree breadth first with a queue, groups slices by depth, and paints rings from the
 * outermost inwards. Each inner area is covered with background before the next ring is drawn, so
 * full wedges end up as ring segments. Progress counters go into the context's status and the
 * bitmap into its result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

using Selraren.Applications.DirectoryAnalyzer.Graphing;
using Selraren.Applications.DirectoryAnalyzer.Graphing.Disc;

namespace Selraren.Applications.DirectoryAnalyzer.Render {
  /// <summary>
  /// Only GraphType.Disc is handled. For any other type, Render leaves a cleared transparent
  /// bitmap, and the two lookups return null.
  /// </summary>
  public class Renderer {
    /// <summary>
    /// Shared with the caller. Parameters are read from it, and status counters and the output
    /// image are written back into it.
    /// </summary>
    private RenderingContext context;

    public Renderer(RenderingContext context)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      this.context = context;
    }

    public void Render()
    {
      context.Status.StatusText = "グラフを描画中";

      var p = context.Parameter;
      var bmp = new Bitmap(
        (int)p.OutputWidth,
        (int)p.OutputHeight,
        PixelFormat.Format32bppArgb
      );

      // The bitmap is stored in the result before any drawing starts, so the result holds it even
      // if drawing throws part way.
      context.Result.GraphImage = bmp;

      using (var g = Graphics.FromImage(bmp)) {
        // A transparent clear keeps the corners outside the disc see-through.
        g.Clear(Color.Transparent);
        g.SmoothingMode = p.SmoothingMode;
        g.InterpolationMode = p.InterpolationMode;
        g.TextRenderingHint = p.TextRenderingHint;

        switch (p.Graph.Type) {
          case GraphType.Disc:
            // A new DiscRenderer per call recomputes the geometry from the current parameters. The
            // using block releases its font, pens and brushes when drawing ends.
            using (var r = new DiscRenderer(p)) {
              r.Render(g, context.Status);
            }
            break;
        }
      }

      context.Status.StatusText = "グラフの描画が完了しました";
    }

    /// <summary>
    /// The point is in the same pixel space as the image from Render. The result is null inside the
    /// centre hole or where no slice is hit.
    /// </summary>
    public IGraphElement GetElementAt(PointF point)
    {
      var p = context.Parameter;

      switch (p.Graph.Type) {
        case GraphType.Disc:
          using (var r = new DiscRenderer(context.Parameter))
            return r.GetPieAt(point);
        default:
          return null;
      }
    }

    /// <summary>
    /// The returned image carries ImageOffsetX and ImageOffsetY, so it can be laid over the full
    /// image at the same place as the slices it shows.
    /// </summary>
    public PartialGraphImage GetElementImage(IGraphElement[] elements, bool highlighted)
    {
      var p = context.Parameter;

      switch (p.Graph.Type) {
        case GraphType.Disc:
          using (var r = new DiscRenderer(context.Parameter))
            return r.GetPieImage(elements, highlighted);
        default:
          return null;
      }
    }

    /// <summary>
    /// The geometry fields are computed once, in the constructor. GetPieImage later moves the
    /// centre and bounds, which affects nothing else because Renderer creates a new instance for
    /// every call.
    /// </summary>
    private class DiscRenderer : IDisposable {
      /// <summary>
      /// A slice's name is drawn only when its outer edge is longer than this many pixels.
      /// </summary>
      private const double minTextArcLength = 16; 
      /// <summary>
      /// A fraction of the full circle. When DrawSmallEntries is false, slices narrower than 0.001
      /// (0.36 degrees) are left out.
      /// </summary>
      private const double minEntryRange = 0.001;

      private Disc.Disc disc;
      private RenderingContext.RenderingParameter parameter;
      /// <summary>
      /// The number of rings actually drawn, after clamping in CalculateMeasure.
      /// </summary>
      private uint maxDepth;

#region Drawing parameters
      private SizeF imageSize;
      private PointF discCenter;
      private float discOuterDiameter; 
      private float discInnerDiameter;
      private float pieWidth;
      private RectangleF discBounds;
      /// <summary>
      /// Equals 1 / (maxDepth + 1) and scales slice opacity by depth in DrawPie.
      /// </summary>
      private double pieAlphaDivider;
#endregion

#region Drawing utencils
      private Pen penPieBorder;
      /// <summary>
      /// These are created lazily by PrepareDrawingUtensils rather than in the constructor.
      /// </summary>
      private SolidBrush brushBackground = null;
      private SolidBrush brushText;
      private Font fontName;
      private StringFormat stringFormatName;
#endregion

      public DiscRenderer(RenderingContext.RenderingParameter parameter)
      {
        // Any graph other than a Disc is rejected here, so every later cast and member access on
        // disc can rely on it.
        if (!(parameter.Graph is Disc.Disc))
          throw new InvalidOperationException("Graph is not Disc");

        this.parameter = parameter;

        this.disc = parameter.Graph as Disc.Disc;

        this.CalculateMeasure();

        // The font and string format exist only when names are drawn. DrawEntryName is reached
        // only when its drawNames argument, which both callers take from this same flag, is true.
        if (parameter.DrawNames) {
          this.fontName = new Font(SystemFonts.DefaultFont.FontFamily, 8, FontStyle.Regular);
          this.stringFormatName = new StringFormat(StringFormat.GenericDefault);
          this.stringFormatName.Alignment = StringAlignment.Center;
          this.stringFormatName.LineAlignment = StringAlignment.Center;
          this.stringFormatName.Trimming = StringTrimming.EllipsisCharacter;
          this.stringFormatName.FormatFlags = StringFormatFlags.NoWrap;
        }
      }

      ~DiscRenderer()
      {
        ((IDisposable)this).Dispose();
      }

      /// <summary>
      /// Each field is set to null after release, so a second call (explicit, then from the
      /// finalizer) skips objects that are already gone.
      /// </summary>
      void IDisposable.Dispose()
      {
        if (this.fontName != null) {
          this.fontName.Dispose();
          this.fontName = null;
        }
        if (this.stringFormatName != null) {
          this.stringFormatName.Dispose();
          this.stringFormatName = null;
        }
        if (this.penPieBorder != null) {
          this.penPieBorder.Dispose();
          this.penPieBorder = null;
        }
        if (this.brushBackground != null) {
          this.brushBackground.Dispose();
          this.brushBackground = null;
        }
        if (this.brushText != null) {
          this.brushText.Dispose();
          this.brushText = null;
        }
      }

      /// <summary>
      /// Both Render and GetPieImage call this before drawing. Each object is created once and
      /// reused for every slice.
      /// </summary>
      private void PrepareDrawingUtensils()
      {
        // A white border at alpha 96 of 255, so it lightens slice edges without hiding their
        // colour.
        if (penPieBorder == null)
          penPieBorder = new Pen(Color.FromArgb(96, Color.White), 1f);

        if (brushBackground == null)
          brushBackground = new SolidBrush(parameter.BackgroundColor);

        if (brushText == null)
          brushText = new SolidBrush(parameter.TextColor);
      }

      private void CalculateMeasure()
      {
        // MaxDepth of 0, or one above the disc depth, both end at disc.Depth. For example,
        // MaxDepth 3 with disc depth 5 gives 3, and MaxDepth 7 gives 5.
        maxDepth = parameter.MaxDepth;

        if (disc.Depth < maxDepth)
          maxDepth = disc.Depth;
        if (maxDepth == 0)
          maxDepth = disc.Depth;

        // One pixel is subtracted so the outer ellipse ends on the last pixel column and row. An
        // 800 by 800 output gives 799 by 799.
        this.imageSize = new SizeF(
          parameter.OutputWidth - 1,
          parameter.OutputHeight - 1
        );

        // The shorter side is used so the whole disc fits in non-square images.
        discOuterDiameter = imageSize.Width < imageSize.Height ? imageSize.Width : imageSize.Height;

        discInnerDiameter = discOuterDiameter * parameter.InnerDiameterPercent;

        // Example with defaults and maxDepth 4: the outer diameter is 799, the inner is 799 * 0.35
        // = 279.65, and pieWidth is (799 - 279.65) / 2 / 4 = 64.92.
        pieWidth = (discOuterDiameter - discInnerDiameter) / 2 / (float)maxDepth;

        discBounds = new RectangleF(
          (imageSize.Width - discOuterDiameter) / 2,
          (imageSize.Height - discOuterDiameter) / 2,
          discOuterDiameter,
          discOuterDiameter
        );

        discCenter = new PointF(
          imageSize.Width / 2,
          imageSize.Height / 2
        );

        // With maxDepth 4 this is 0.2.
        pieAlphaDivider = 1 / (double)(maxDepth + 1);
      }

      /// <summary>
      /// At depth maxDepth the result is the full discBounds, and each level inward shrinks the
      /// diameter by 2 * pieWidth around the same centre. With the example above, depth 3 gives 799
      /// - 129.84 = 669.16 and depth 0 gives 279.65, the hole.
      /// </summary>
      private RectangleF CalculatePieOuterDiameterBounds(uint depth)
      {
        var arcLength = discBounds.Width - pieWidth * 2 * (float)(maxDepth - depth);

        return new RectangleF(
          discBounds.X + (discBounds.Width - arcLength) / 2,
          discBounds.Y + (discBounds.Height - arcLength) / 2,
          arcLength,
          arcLength
        );
      }

      /// <summary>
      /// Breadth-first walk from the root. It returns one array of pies per depth, indexed by
      /// depth, so Render can draw ring by ring.
      /// </summary>
      private Pie[][] GetDepthSortedPies(Disc.Disc disc, uint maxDepth, double minEntryRange)
      {
        var unprocessed = new Queue<TreePie>();
        var sortedPies = new List<List<Pie>>();

        sortedPies.Add(new List<Pie>());
        var tpie = disc.RootPie;
        while (true) {
          foreach (var pie in tpie.SubPies) {
            if (pie.Depth <= maxDepth) {
              if (sortedPies.Count == pie.Depth)
                sortedPies.Add(new List<Pie>());

              // Passing 0 as minEntryRange keeps every pie with a non-negative range.
              if (minEntryRange <= pie.Range) {
                sortedPies[(int)pie.Depth].Add(pie);
              }
            }
            if (pie is TreePie)
              unprocessed.Enqueue(pie as TreePie);
          }

          if (unprocessed.Count == 0)
            break;
          else
            tpie = unprocessed.Dequeue();
        }

        var retval = new Pie[sortedPies.Count][];
        for (int i = 0; i < sortedPies.Count; i++)
          retval[i] = sortedPies[i].ToArray();

        return retval;
      }

      public void Render(Graphics g, RenderingContext.RenderingStatus status)
      {
        var entryColors = new Dictionary<Pie, Color>();

        PrepareDrawingUtensils();

        // A background fill and border over the whole disc. The outermost ring then needs no fill
        // of its own.
        g.FillEllipse(brushBackground, discBounds);
        g.DrawEllipse(penPieBorder, discBounds);

        Pie[][] pies;

        // DrawSmallEntries selects whether the 0.001 range filter applies.
        if (parameter.DrawSmallEntries)
          pies = this.GetDepthSortedPies(disc, maxDepth, 0);
        else
          pies = this.GetDepthSortedPies(disc, maxDepth, minEntryRange);

        // TotalEntryCount sums every listed pie, including any at index 0. RenderedEntryCount
        // rises by one per pie drawn in the loop below.
        status.RenderedEntryCount = 0;
        status.TotalEntryCount = 0;
        foreach (var _pies in pies) {
          status.TotalEntryCount += (uint)_pies.Length;
        }

        // The loop draws rings from maxDepth down to 1. Each ring's wedges run to the centre, so
        // drawing inner rings later lets their background fill trim the outer wedges into ring
        // segments.
        for (uint i = maxDepth; i != 0; i--) {
          var pieOuterDiameterBounds = CalculatePieOuterDiameterBounds(i);

          // Covers the area inside this ring with background, erasing the inner parts of wedges
          // already drawn for outer rings.
          if (i != maxDepth)
            g.FillEllipse(brushBackground, pieOuterDiameterBounds);

          foreach (var pie in pies[i]) {
            status.RenderedEntryCount++;

            // The colour comes from pie.GetParent(1), not from the pie itself, so pies with the
            // same such parent share a hue.
            var parentPie = pie.GetParent(1);
            Color colorPie;

            if (entryColors.ContainsKey(parentPie))
              colorPie = entryColors[parentPie];
            else
              colorPie = CalculatePieColor(parentPie).ToColor();

            DrawPie(
              pie,
              false,
              parameter.DrawNames,
              g,
              colorPie,
              null,
              pieOuterDiameterBounds
            );
          }
        }

        {
          // The centre circle covers the inner ends of the depth 1 wedges and forms the hole.
          var disclaBounds = new RectangleF(
            discCenter.X - discInnerDiameter / 2,
            discCenter.Y - discInnerDiameter / 2,
            discInnerDiameter,
            discInnerDiameter
          );
          g.FillEllipse(brushBackground, disclaBounds);
          g.DrawEllipse(penPieBorder, disclaBounds);

          // Statistics are written inside the hole, after it is filled, so nothing covers them.
          if (parameter.DrawStatistics)
            DrawStatistics(g);
        }
      }

      /// <summary>
      /// The hue follows the middle of the slice as a fraction of 255. For example, Argument 0.25
      /// and Range 0.1 give 255 * 0.3 = 76.5, truncated to 76.
      /// </summary>
      private Hsi CalculatePieColor(Pie pie)
      {
        return new Hsi(
          (byte)Math.Truncate(255 * (pie.Argument + pie.Range * 0.5)),
          128,
          255
        );
      }

      /// <summary>
      /// Draws pie
      /// </summary>
      /// <param name="pie">Datasource</param>
      /// <param name="colorPie">Color of pie</param>
      /// <param name="penHighlightedBorder">Border color of highlighted pie</param>
      private void DrawPie(
        Pie pie,
        bool drawInside,
        bool drawNames,
        Graphics g,
        Color colorPie,
        Pen penHighlightedBorder,
        RectangleF pieOuterDiameterBounds)
      {
        // This is the length of the slice's outer edge in pixels. At width 799 and range 0.01 it
        // is about 25.1.
        var PieOuterDiameterArcLength = Math.PI * pieOuterDiameterBounds.Width * pie.Range;
        // Inner rings are more opaque. With maxDepth 4 and divider 0.2, depth 1 gives 31 + 224 * 4
        // * 0.2 = 210, and depth 4 gives 31 + 44.8 = 75.
        int alpha = (int)(31 + 224 * (maxDepth - pie.Depth + 1) * pieAlphaDivider);
        // Argument 0 is placed at the top, because GDI measures angles clockwise from 3 o'clock
        // and the -90 shifts that to 12 o'clock. Argument 0.25 becomes 0 degrees, at 3 o'clock.
        float argDegree = (float)(pie.Argument) * 360 - 90;
        float rangeDegree = (float)(pie.Range * 360);

        using (var brushPie = new SolidBrush(Color.FromArgb(alpha, colorPie))) {
          g.FillPie(
            brushPie,
            pieOuterDiameterBounds.X,
            pieOuterDiameterBounds.Y,
            pieOuterDiameterBounds.Width,
            pieOuterDiameterBounds.Height,
            argDegree,
            rangeDegree
          );
        }

        // A highlight pen is always drawn. The normal 1 px border is drawn only when the outer arc
        // is at least as long as the pen is wide. For example, range 0.0003 at width 799 gives
        // 0.75 px, so no border.
        if (penHighlightedBorder != null) {
          g.DrawPie(penHighlightedBorder, pieOuterDiameterBounds, argDegree, rangeDegree);
        }
        else if (penPieBorder.Width <= PieOuterDiameterArcLength) {
          g.DrawPie(penPieBorder, pieOuterDiameterBounds, argDegree, rangeDegree);
        }

        // Draws the wedge outline once more, pieWidth inside the outer bounds, at the ring's inner
        // edge.
        if (drawInside) {
          var pieInnerDiameterBounds = RectangleF.FromLTRB(
            pieOuterDiameterBounds.Left + pieWidth,
            pieOuterDiameterBounds.Top + pieWidth,
            pieOuterDiameterBounds.Right - pieWidth,
            pieOuterDiameterBounds.Bottom - pieWidth
          );
          g.DrawPie(
            penPieBorder,
            pieInnerDiameterBounds,
            argDegree,
            rangeDegree
          );
        }

        // At width 799 a slice needs a range above about 16 / (π * 799), roughly 0.0064, before
        // its name appears.
        if (
          drawNames &&
          minTextArcLength < PieOuterDiameterArcLength
        ) {
          DrawEntryName(pie, g, pieOuterDiameterBounds);
        }
      }

      /// <summary>
      /// Lays the label box horizontally at the top of the ring, centred on discCenter. The
      /// graphics are then rotated about the centre by the slice's middle angle, which carries the
      /// box onto the slice. A middle of 0.25 turns it 90 degrees clockwise, to 3 o'clock.
      /// </summary>
      private void DrawEntryName(Pie pie, Graphics g, RectangleF pieOuterDiameterBounds)
      {
        Matrix transformOld = null;
        try {
          // The old transform is saved so the finally block can restore it even when drawing
          // fails. Later slices and the statistics text depend on the unrotated transform.
          transformOld = g.Transform;

          var transformItem = new Matrix();
          transformItem.RotateAt(
            (float)(pie.Argument + pie.Range * 0.5) * 360,
            discCenter
          );
          g.Transform = transformItem;
          transformItem.Dispose();

          var arcLength = (float)(Math.PI * pieOuterDiameterBounds.Width * pie.Range);

          // The box is as wide as the outer arc and as tall as one ring. Longer names are cut with
          // an ellipsis, without wrapping.
          var textBounds = new RectangleF(
            discCenter.X - arcLength / 2,
            pieOuterDiameterBounds.Top,
            arcLength,
            pieWidth
          );

          // Directories get a trailing separator so they can be told apart from files by label
          // alone.
          string name = pie.Entry.Name;
          if (pie.Entry is Selraren.Applications.DirectoryAnalyzer.FileSystem.Directory)
            name += System.IO.Path.DirectorySeparatorChar;

          g.DrawString(
            name,
            fontName,
            brushText,
            textBounds,
            stringFormatName
          );
        }
        finally {
          if (transformOld != null) {
            g.Transform = transformOld;
            transformOld.Dispose();
          }
        }
      }

      /// <summary>
      /// Writes the root directory path, its size in both formats, and the entry, file and
      /// directory counts into the centre hole.
      /// </summary>
      private void DrawStatistics(Graphics g)
      {
        var tree = disc.Tree;
        var directory = tree.RootDirectory;
        var dirSize = directory.Size;
        var info = string.Format(
"{0}\n\n{1}, {2}\n{3:N0} entries ({4:N0} files, {5:N0} directories)",
        directory.FullName,
        dirSize.ToBinaryPrefixedString(),
        dirSize.ToNumericString(),
        tree.GetAllEntryCount(),
        tree.GetAllFileCount(),
        tree.GetAllSubTreeCount());

        using (var stringFormat = new StringFormat(StringFormat.GenericDefault)) {
          stringFormat.Alignment = StringAlignment.Center;
          stringFormat.LineAlignment = StringAlignment.Center;
          stringFormat.Trimming = StringTrimming.None;

          // A square inscribed in the hole: half side r * 0.707, about r / √2. With an inner
          // diameter of 279.65, r is 139.8 and the side is about 197.7.
          float r = discInnerDiameter / 2;
          RectangleF infoBounds = new RectangleF(
            discCenter.X - r * 0.707f,
            discCenter.Y - r * 0.707f,
            r * 1.414f,
            r * 1.414f
          );
          g.DrawString(
            info,
            SystemFonts.DefaultFont,
            brushText,
            infoBounds,
            stringFormat
          );
        }
      }

      /// <summary>
      /// Converts the point to a distance and an angle from discCenter, then searches the tree for
      /// the pie whose ring and angular span contain it.
      /// </summary>
      public Pie GetPieAt(PointF point)
      {
        double width = point.X - discCenter.X;
        double height = point.Y - discCenter.Y;
        var len = Math.Sqrt(width * width + height * height);

        uint depth = 0;

        // A point inside the hole belongs to no slice.
        if (len * 2 < discInnerDiameter)
          return null;

        // Ring index from distance. In the 799 px example (pieWidth 64.92), a point 200 px out
        // gives (400 - 279.65) / 129.84 = 0.93, truncated to 0, plus 1, which is ring 1.
        depth = (uint)((len * 2 - discInnerDiameter) / (pieWidth * 2)) + 1;

        // A point beyond the outermost drawn ring belongs to no slice.
        if (maxDepth < depth)
          return null;

        double reqArg = 0;

        // Atan2 with y growing downward measures clockwise from 3 o'clock. Dividing by 2π and
        // wrapping negatives gives a fraction in [0, 1), and subtracting 0.75 with wrap moves 0 to
        // 12 o'clock to match Argument. A point right of centre gives 0, then 0.25. A point above
        // gives -0.25, then 0.75, then 0.
        var atan = Math.Atan2(height, width);
        // atan = 0 => atan  / 2π = 0 => arg must be π / 2
        var arc = atan / Math.PI / 2;
        if (arc < 0)
          arc++;
        reqArg = arc - 0.75;
        if (reqArg < 0)
          reqArg++;

        // Breadth-first walk as in GetDepthSortedPies. Pies shallower than the target ring only
        // queue their children. At the target depth, the first pie whose range from Argument to
        // Argument + Range contains the angle is returned.
        var tpie = disc.RootPie;
        var unprocessed = new Queue<TreePie>();
        var sortedPies = new List<List<Pie>>();

        sortedPies.Add(new List<Pie>());

        while (true) {
          foreach (var pie in tpie.SubPies) {
            if (pie.Depth < depth) {
              if (sortedPies.Count == pie.Depth)
                sortedPies.Add(new List<Pie>());
              sortedPies[(int)pie.Depth].Add(pie);

            }
            else if (depth == pie.Depth) {
              var checkArg = reqArg - pie.Argument;
              if (0 <= checkArg && checkArg < pie.Range)
                return pie;
            }
            else {
              // The search gives up with null at the first sub-pie deeper than the target ring.
              return null;
            }

            if (pie is TreePie)
              unprocessed.Enqueue(pie as TreePie);
          }

          if (unprocessed.Count == 0)
            break;
          else
            tpie = unprocessed.Dequeue();
        }

        return null;
      }

      /// <summary>
      /// Draws only the given elements, on a bitmap just large enough for the deepest of them. Each
      /// element is drawn with its inner outline, and with a thick border when highlighted.
      /// </summary>
      public PartialGraphImage GetPieImage(IGraphElement[] elements, bool highlighted)
      {
        var pies = new List<Pie>();
        foreach (var elem in elements)
          pies.Add(elem as Pie);

        // Groups the pies by depth and notes the deepest, which sets the bitmap size.
        uint deepest = 0;
        var rangedPies = new Dictionary<uint, List<Pie>>();
        pies.ForEach(pie => {
          if (deepest < pie.Depth)
            deepest = pie.Depth;
          if (!rangedPies.ContainsKey(pie.Depth))
            rangedPies[pie.Depth] = new List<Pie>();
          rangedPies[pie.Depth].Add(pie);
        });

        // The size matches the diameter of ring deepest, counted from RootPie.Depth. For example,
        // with root depth 0 and deepest 2 in the 799 px layout: 279.65 + 2 * 129.84 = 539.3,
        // giving 539 and a 540 px bitmap.
        var bmpSize = (int)(discInnerDiameter + (deepest - disc.RootPie.Depth) * pieWidth * 2);
        var retval = new PartialGraphImage(
          elements,
          new Bitmap(bmpSize + 1, bmpSize + 1)
        );
        // The offsets place the small image over the same spot in the full image. (799 - 539) / 2
        // gives 130 on each axis.
        retval.ImageOffsetX = (int)(discBounds.X + (discBounds.Width - bmpSize) / 2);
        retval.ImageOffsetY = (int)(discBounds.Y + (discBounds.Height - bmpSize) / 2);

        // Moves the centre into the small bitmap. discBounds keeps its full size, so
        // CalculatePieOuterDiameterBounds yields the same ring sizes, now centred here. Rings
        // beyond deepest fall outside the bitmap.
        discCenter = new PointF(bmpSize / 2f, bmpSize / 2f);
        discBounds.X = discCenter.X - discBounds.Width / 2;
        discBounds.Y = discCenter.Y - discBounds.Height / 2;

        PrepareDrawingUtensils();

        using (var g = Graphics.FromImage(retval.Image)) {
          g.Clear(Color.Transparent);
          g.SmoothingMode = parameter.SmoothingMode;
          g.InterpolationMode = parameter.InterpolationMode;
          g.TextRenderingHint = parameter.TextRenderingHint;

          // The loop runs from deepest inward, stopping before RootPie.Depth. At each level it
          // fills the background first and then draws that level's selected pies, trimming outer
          // wedges as in Render.
          for (var depth = deepest; disc.RootPie.Depth != depth; depth--) {
            var pieOuterDiameterBounds = CalculatePieOuterDiameterBounds(depth);
            g.FillEllipse(brushBackground, pieOuterDiameterBounds);
            if (rangedPies.ContainsKey(depth)) {
              foreach (var pie in rangedPies[depth]) {
                var parentPie = pie.GetParent(1);
                var hsi = CalculatePieColor(parentPie);

                // The highlight pen is 4 px wide and built from the slice's own hue, so the
                // outline matches the fill's colour family.
                if (highlighted) {
                  using (var penHighlightedBorder = new Pen(new Hsi(hsi.Hue, 255, 192).ToColor(), 4)) {
                    DrawPie(
                      pie,
                      true,
                      parameter.DrawNames,
                      g,
                      hsi.ToColor(),
                      penHighlightedBorder,
                      pieOuterDiameterBounds
                    );
                  }
                }
                else {
                  DrawPie(
                    pie,
                    true,
                    parameter.DrawNames,
                    g,
                    hsi.ToColor(),
                    null,
                    pieOuterDiameterBounds
                  );
                }
              }
            }
          }

          // Covers the hole so wedges of the innermost selected ring end at the inner diameter.
          var pieInnerDiameterBounds = new RectangleF(
            discCenter.X - discInnerDiameter / 2,
            discCenter.Y - discInnerDiameter / 2,
            discInnerDiameter,
            discInnerDiameter
          );

          g.FillEllipse(brushBackground, pieInnerDiameterBounds);
        }

        // Every pixel of the background colour becomes transparent, leaving only the selected
        // slices visible when overlaid. Slice pixels that exactly equal that colour vanish too.
        retval.Image.MakeTransparent(parameter.BackgroundColor);
        return retval;
      }
    }
  }
}
