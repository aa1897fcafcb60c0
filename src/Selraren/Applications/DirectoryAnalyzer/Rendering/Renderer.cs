/*
 * Draws a directory tree as a disc of concentric rings, with one ring per depth and one wedge per
 * entry, where a wedge's angle is its share of the full circle. Renderer creates a new
 * DiscRenderer for each call, chosen by graph type, and that constructor derives all geometry
 * (ring width, disc bounds, center) from the rendering parameters. Full rendering paints rings
 * from the outermost inward, so each inner ring covers the inner part of the sectors behind it.
 * Hit testing inverts the same geometry to find the wedge under a point. Partial images redraw
 * chosen wedges onto a cropped transparent bitmap and carry offsets for laying it over the full
 * image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.IO;

using Selraren;
using System.Linq;
using Selraren.IO.FileSystems;
using Selraren.Imaging;
using Selraren.Formats;
using Selraren.Applications.DirectoryAnalyzer.Graphing;
using Selraren.Applications.DirectoryAnalyzer.Graphing.Disc;

namespace Selraren.Applications.DirectoryAnalyzer.Rendering {
  public class Renderer {
    /// <summary>
    /// Holds the geometry and GDI+ objects for one disc. Fonts and the name format are made in the
    /// constructor, and pens and brushes on the first draw; Dispose releases them all. Renderer
    /// uses each instance for a single call inside a using block.
    /// </summary>
    class DiscRenderer : IDisposable {
      /// <summary>
      /// Outer arc length, in pixels, that a wedge needs before its name is drawn.
      /// </summary>
      const double minTextArcLength = 16;

      private Disc disc;
      private RenderingContext.RenderingParameter parameter;

      private int maxDepth;

      private SizeF imageSize;

      private PointF discCenter;

      private float discOuterDiameter;
      private float discInnerDiameter;
      private float pieWidth;

      private RectangleF discBounds;

      /// <summary>
      /// Equals 1 / (maxDepth + 1) and scales the last color component down with depth; see
      /// CalculateDirectoryPieColor.
      /// </summary>
      private double pieAlphaDivider;

      /// <summary>
      /// Wedges covering less than this fraction of the circle (0.36 degrees) are left out unless
      /// DrawSmallEntries is set.
      /// </summary>
      private const double minEntryRange = 0.001;

      private Pen penPieBorder;
      private SolidBrush brushBackground;
      private SolidBrush brushText;
      private Font fontName;
      private StringFormat stringFormatName;
      private Font fontStatistics;

      /// <summary>
      /// Rejects graphs that are not a Disc and computes geometry before any drawing. The name font
      /// and format exist only when DrawNames is set, so DrawEntryName must not be reached
      /// otherwise.
      /// </summary>
      public DiscRenderer(RenderingContext.RenderingParameter parameter)
      {
        Disc disc = parameter.Graph as Disc;

        if (disc == null)
          throw new InvalidOperationException("Graph is not Disc");

        this.parameter = parameter;
        this.disc = disc;

        CalculateMeasure();

        fontStatistics = new Font(SystemFonts.DefaultFont.FontFamily, parameter.FontSize, FontStyle.Regular);

        if (parameter.DrawNames) {
          fontName = new Font(SystemFonts.DefaultFont.FontFamily, parameter.FontSize, FontStyle.Regular);

          stringFormatName = new StringFormat(StringFormat.GenericDefault);
          stringFormatName.Alignment = StringAlignment.Center;
          stringFormatName.LineAlignment = StringAlignment.Center;
          stringFormatName.Trimming = StringTrimming.EllipsisCharacter;
          stringFormatName.FormatFlags = StringFormatFlags.NoWrap;
        }
      }

      /// <summary>
      /// Each field is null-checked because pens and brushes exist only after a draw call and the
      /// name objects only with DrawNames; nulling them lets a second Dispose do nothing.
      /// </summary>
      void IDisposable.Dispose()
      {
        if (fontName != null) {
          fontName.Dispose();
          fontName = null;
        }

        if (stringFormatName != null) {
          stringFormatName.Dispose();
          stringFormatName = null;
        }

        if (fontStatistics != null) {
          fontStatistics.Dispose();
          fontStatistics = null;
        }

        if (penPieBorder != null) {
          penPieBorder.Dispose();
          penPieBorder = null;
        }

        if (brushBackground != null) {
          brushBackground.Dispose();
          brushBackground = null;
        }

        if (brushText != null) {
          brushText.Dispose();
          brushText = null;
        }
      }

      private void PrepareDrawingUtensils()
      {
        // The border pen is the background color at alpha 96, so wedge edges show as faint
        // separators.
        if (penPieBorder == null)
          penPieBorder = new Pen(Color.FromArgb(96, parameter.BackgroundColor), 1F);

        if (brushBackground == null)
          brushBackground = new SolidBrush(parameter.BackgroundColor);

        if (brushText == null)
          brushText = new SolidBrush(parameter.TextColor);
      }

      private void CalculateMeasure()
      {
        // 最大描画レベルの決定
        maxDepth = parameter.MaxDepth;

        // maxDepth is the smaller of the requested and the available depth. A requested 0 yields 0
        // here and is then replaced by the disc's full depth, so 0 means no limit.
        if (disc.MaxDepth < maxDepth)
          maxDepth = disc.MaxDepth;

        if (maxDepth == 0)
          maxDepth = disc.MaxDepth;

        // 変数の計算
        imageSize = new SizeF(parameter.OutputWidth - 1, parameter.OutputHeight - 1);

        // The canvas is one pixel smaller than the output so the disc's right and bottom edges
        // fall on the last pixel. The disc fits the shorter side, and the band between hole and
        // rim is split evenly among maxDepth rings: a 401 x 401 output with InnerDiameterPercent
        // 0.25 and maxDepth 3 gives outer 400, inner 100 and pieWidth 50.
        discOuterDiameter = (imageSize.Width < imageSize.Height) ? imageSize.Width : imageSize.Height;
        discInnerDiameter = discOuterDiameter * parameter.InnerDiameterPercent;
        pieWidth = (discOuterDiameter - discInnerDiameter) / 2F / maxDepth;

        discBounds = new RectangleF((imageSize.Width - discOuterDiameter) / 2F,
                                    (imageSize.Height - discOuterDiameter) / 2F,
                                    discOuterDiameter,
                                    discOuterDiameter);

        // discBounds is centered on the canvas, so this point is also the disc's center.
        discCenter = new PointF(imageSize.Width / 2F,
                                imageSize.Height / 2F);

        // Example: maxDepth 3 gives 0.25.
        pieAlphaDivider = 1.0D / (maxDepth + 1);
      }

      /// <summary>
      /// Ring k ends at diameter inner + 2 * k * pieWidth. With the numbers above, depth 1 gives a
      /// 200-wide square and depth 3 the whole disc. The square is centered in discBounds, so
      /// moving discBounds moves every ring.
      /// </summary>
      private RectangleF CalculatePieOuterDiameterBounds(int depth)
      {
        float outerDiameter = discBounds.Width - (pieWidth * (maxDepth - depth) * 2F);

        return new RectangleF(discBounds.X + (discBounds.Width - outerDiameter) / 2F,
                              discBounds.Y + (discBounds.Height - outerDiameter) / 2F,
                              outerDiameter,
                              outerDiameter);
      }

      /// <summary>
      /// Walks the tree breadth-first and files each child of a tree at depth n into list n, so
      /// list d - 1 holds ring d's wedges with siblings kept together. A wedge below minEntryRange
      /// is dropped from its list, but its subtree is still walked.
      /// </summary>
      private List<List<Pie>> GetDepthSortedPies(Disc disc, int maxDepth, double minEntryRange)
      {
        Queue<TreePie> queueTree = new Queue<TreePie>();
        List<List<Pie>> result = new List<List<Pie>>(maxDepth);

        for (int i = 0; i < maxDepth; i++) {
          result.Add(new List<Pie>());
        }

        queueTree.Enqueue(disc.RootPie);

        for (;;) {
          if (queueTree.Count == 0)
            break;

          TreePie currentTree = queueTree.Dequeue();
          int currentDepth = currentTree.Depth;
          TreePie subTreePie;

          foreach (Pie currentPie in currentTree.SubPies) {
            if (minEntryRange <= currentPie.Range)
              result[currentDepth].Add(currentPie);

            subTreePie = currentPie as TreePie;

            // A subtree's children go into list currentDepth + 1, which must be a drawn ring.
            if (subTreePie != null && currentDepth + 1 < maxDepth)
              queueTree.Enqueue(subTreePie);
          }
        }

        return result;
      }

      /// <summary>
      /// The whole disc is painted with the background first. Each wedge is then filled as a full
      /// sector from the center, and the background circle filled before the next inner ring cuts
      /// the earlier sectors down to their own ring.
      /// </summary>
      public void Render(Graphics g, RenderingContext.RenderingStatus status)
      {
        PrepareDrawingUtensils();

        g.FillEllipse(brushBackground, discBounds);
        g.DrawEllipse(penPieBorder, discBounds);

        List<List<Pie>> pies;

        if (parameter.DrawSmallEntries)
          pies = GetDepthSortedPies(disc, maxDepth, 0);
        else
          pies = GetDepthSortedPies(disc, maxDepth, minEntryRange);

        // TotalEntryCount counts only wedges that passed the size filter. RenderedEntryCount grows
        // only in the two coloring modes handled below.
        status.RenderedEntryCount = 0;
        status.TotalEntryCount = 0;

        foreach (List<Pie> pieList in pies) {
          status.TotalEntryCount += pieList.Count;
        }

        for (int d = Math.Min(maxDepth, pies.Count); d != 0; d--) {
          RectangleF outerDiameterBounds = CalculatePieOuterDiameterBounds(d);

          // The outermost ring needs no clearing because the disc was just filled with the
          // background.
          if (d != maxDepth)
            g.FillEllipse(brushBackground, outerDiameterBounds);

          if (parameter.ColoringMode == ColoringMode.Directory) {
            Pie lastParent = null;
            Color parentColor = Color.Empty;

            foreach (Pie currentPie in pies[d - 1]) {
              status.RenderedEntryCount++;

              // Pies arrive in sibling groups, so a color is reused until the parent changes.
              // Every ring-1 pie shares the root as Parent, so d == 1 forces a new color per pie;
              // otherwise one color would cover the whole first ring.
              if (d == 1 || currentPie.Parent != lastParent) {
                Pie parent = currentPie.GetParent(1);
                parentColor = CalculateDirectoryPieColor(parent, d).ToRgb();
                lastParent = currentPie.Parent;
              }

              DrawPie(currentPie,
                      false,
                      parameter.DrawNames,
                      g,
                      parentColor,
                      null,
                      outerDiameterBounds);
            }
          }
          else if (parameter.ColoringMode == ColoringMode.Volume) {
            foreach (Pie currentPie in pies[d - 1]) {
              status.RenderedEntryCount++;

              // Each wedge gets its own saturation from its share of its parent, all on the single
              // ColoringHue.
              Color colorPie = CalculateVolumePieColor(currentPie, d, parameter.ColoringHue).ToRgb();

              DrawPie(currentPie,
                      false,
                      parameter.DrawNames,
                      g,
                      colorPie,
                      null,
                      outerDiameterBounds);
            }
          }
        }

        {
          // The hole is painted last, over the inner ends of the ring-1 sectors, and holds the
          // statistics text.
          RectangleF innerDiameterBounds = new RectangleF(discCenter.X - discInnerDiameter / 2,
                                                          discCenter.Y - discInnerDiameter / 2,
                                                          discInnerDiameter,
                                                          discInnerDiameter);

          g.FillEllipse(brushBackground, innerDiameterBounds);
          g.DrawEllipse(penPieBorder, innerDiameterBounds);

          if (parameter.DrawStatistics)
            DrawStatistics(g);
        }
      }

      /// <summary>
      /// Hue follows the given pie's angular midpoint, so Argument 0.25 and Range 0.1 give
      /// trunc(360 * 0.3) = 108. The last component falls with depth: with maxDepth 3, depth 1
      /// gives 31 + 224 * 3 / 4 = 199 and depth 3 gives 87.
      /// </summary>
      private HsvColor CalculateDirectoryPieColor(Pie pie, int pieDepth)
      {
        return new HsvColor(
          (int)Math.Truncate(360.0 * (pie.Argument + (pie.Range * 0.5))),
          128,
          255,
          (byte)(31 + 224 * (maxDepth - pieDepth + 1) * pieAlphaDivider));
      }

      /// <summary>
      /// Saturation grows with the pie's share of its parent, or of the whole circle when it has no
      /// parent. Three passes of sin(x * pi / 2) keep 0 and 1 fixed but lift small shares: 0.1
      /// becomes about 0.156, then 0.243, then 0.373, giving saturation 95.
      /// </summary>
      private HsvColor CalculateVolumePieColor(Pie pie, int pieDepth, int hue)
      {
        double range = pie.Range / ((pie.Parent == null) ? 1.0 : pie.Parent.Range);

        for (int i = 0; i < 3; i++) {
          range = Math.Sin(range * Math.PI / 2.0);
        }

        return new HsvColor(hue,
                            (byte)(255.0 * range),
                            255,
                            (byte)(31 + 224 * (maxDepth - pieDepth + 1) * pieAlphaDivider));
      }

      /// <summary>
      /// Argument and Range are fractions of the full circle. Subtracting 90 degrees moves Argument
      /// 0 from the 3 o'clock origin of GDI+ to 12 o'clock, and angles run clockwise.
      /// lengthCurvedLineToDrawBorder is the outer arc length, pi times diameter times Range.
      /// </summary>
      private void DrawPie(Pie pie, bool drawInside, bool drawNames, Graphics g, Color colorPie, Pen penHighlightedBorder, RectangleF pieOuterDiameterBounds)
      {
        double lengthCurvedLineToDrawBorder = Math.PI * pieOuterDiameterBounds.Width * pie.Range;
        float startAngle = (float)pie.Argument * 360F - 90F;
        float sweepAngle = (float)(pie.Range * 360.0);

        // 円描画
        using (SolidBrush brushPie = new SolidBrush(colorPie))
          g.FillPie(brushPie,
                    pieOuterDiameterBounds.X,
                    pieOuterDiameterBounds.Y,
                    pieOuterDiameterBounds.Width,
                    pieOuterDiameterBounds.Height,
                    startAngle,
                    sweepAngle);

        // A highlight pen replaces the normal border. The 1-pixel border is skipped on wedges
        // whose outer arc is shorter than the pen width, so slivers are not covered by their
        // outline.
        if (penHighlightedBorder != null) {
          g.DrawPie(penHighlightedBorder,
                    pieOuterDiameterBounds,
                    startAngle,
                    sweepAngle);
        }
        else if (penPieBorder.Width <= lengthCurvedLineToDrawBorder) {
          g.DrawPie(penPieBorder,
                    pieOuterDiameterBounds,
                    startAngle,
                    sweepAngle);
        }

        // 内周円描画
        if (drawInside) {
          // Insetting by pieWidth on every side gives the same sector at the ring's inner radius,
          // so its outline traces the wedge's inner edge.
          RectangleF pieInnerDiameterBounds = RectangleF.FromLTRB(pieOuterDiameterBounds.Left + pieWidth,
                                                                  pieOuterDiameterBounds.Top + pieWidth,
                                                                  pieOuterDiameterBounds.Right - pieWidth,
                                                                  pieOuterDiameterBounds.Bottom - pieWidth);

          g.DrawPie(penPieBorder,
                    pieInnerDiameterBounds,
                    startAngle,
                    sweepAngle);
        }

        // 名前描画
        if (drawNames && minTextArcLength < lengthCurvedLineToDrawBorder)
          DrawEntryName(pie, g, pieOuterDiameterBounds);
      }

      /// <summary>
      /// Lays the name glyph by glyph on a circle half a font height inside the outer edge. emSize
      /// converts points to pixels, so 9 pt at 96 dpi is 12 px. Directory names get a trailing
      /// separator.
      /// </summary>
      private void DrawEntryName(Pie pie, Graphics g, RectangleF pieOuterDiameterBounds)
      {
        float accumulatedStringWidth = 0;
        double radius = pieOuterDiameterBounds.Width / 2;
        double centerX = pieOuterDiameterBounds.X + radius;
        double centerY = pieOuterDiameterBounds.Y + radius;
        double radiusDrawingString = radius - (fontName.Height * 0.5);
        double lengthCurvedLineToDrawEntryName = Math.PI * 2.0 * radiusDrawingString * pie.Range;
        float emSize = (fontName.SizeInPoints * g.DpiX / 72.0F);

        string entryName = pie.Entry.Name;

        if (pie.Entry is Selraren.IO.FileSystems.Directory)
          entryName += System.IO.Path.DirectorySeparatorChar;

        double argument;

        using (GraphicsPath path = new GraphicsPath()) {
          path.AddString(entryName, fontName.FontFamily, (int)fontName.Style, emSize, Point.Empty, StringFormat.GenericDefault);

          float length = path.GetBounds().Width;

          // argument is in radians, clockwise from 12 o'clock. A name longer than the arc starts
          // at the wedge's start and is cut by the loop below. A shorter one is centered by
          // backing off half its length as an angle (length / radius) from the wedge's midpoint.
          if (lengthCurvedLineToDrawEntryName < length) {
            argument = pie.Argument * 2 * Math.PI;
          }
          else {
            argument = (pie.Argument + (pie.Range / 2.0)) * 2 * Math.PI;
            argument -= length / 2.0 / radiusDrawingString;
          }
        }

        for (int i = 0; i < entryName.Length; i++) {
          string c = entryName.Substring(i, 1);

          using (GraphicsPath path = new GraphicsPath()) {
            path.AddString(c, fontName.FontFamily, (int)fontName.Style, emSize, Point.Empty, StringFormat.GenericTypographic);

            RectangleF bounds = path.GetBounds();

            // Stops at the first glyph that would run past the arc, which truncates long names.
            if (lengthCurvedLineToDrawEntryName < accumulatedStringWidth + bounds.Width)
              break;

            double argStart = argument + (accumulatedStringWidth / radiusDrawingString);
            // argRad turns the clockwise-from-top angle into the x-axis angle that Cos and Sin
            // need for the glyph's position. The rotation uses the angle at the glyph's middle, so
            // text is upright at 12 o'clock and follows the tangent elsewhere.
            double argRad = argStart - (Math.PI / 2.0);
            double argCharCenter = argStart + (bounds.Width / 2.0 / radiusDrawingString);

            Matrix matrix = new Matrix();

            matrix.Translate((float)(centerX + (radiusDrawingString * Math.Cos(argRad))),
                             (float)(centerY + (radiusDrawingString * Math.Sin(argRad))));
            matrix.Rotate((float)((180.0 * argCharCenter) / Math.PI));

            path.Transform(matrix);
            matrix.Dispose();

            g.FillPath(brushText, path);

            accumulatedStringWidth += bounds.Width;
          }
        }
      }

      /// <summary>
      /// Prints the tree's full name, a blank line, the total size in the b2 form of SIPrefixFormat
      /// and in bytes, then the entry counts. The text sits in the square inscribed in the hole,
      /// with side r * 1.414 and offset r * 0.707 from the center.
      /// </summary>
      private void DrawStatistics(Graphics g)
      {
        DirectoryTree dirTree = disc.DirectoryTree;

        string text = string.Format(
          SIPrefixFormat.InvariantInfo,
          "{0}\n\n{1:b2}B, {1:N0} Bytes\n{2:N0} entries ({3:N0} files, {4:N0} directories)",
          dirTree.FullName,
          dirTree.GetTotalFileSize(),
          dirTree.TotalEntryCount,
          dirTree.TotalFileCount,
          dirTree.TotalSubTreeCount
        );

        using (StringFormat format = new StringFormat(StringFormat.GenericDefault)) {
          format.Alignment = StringAlignment.Center;
          format.LineAlignment = StringAlignment.Center;
          format.Trimming = StringTrimming.None;

          float radius = discInnerDiameter / 2F;

          RectangleF rectText = new RectangleF(discCenter.X - radius * 0.707F,
                                               discCenter.Y - radius * 0.707F,
                                               radius * 1.414F,
                                               radius * 1.414F);

          g.DrawString(text, fontStatistics, brushText, rectText, format);
        }
      }

      /// <summary>
      /// Inverts the drawing geometry: the distance from the center picks the ring and the angle
      /// picks the wedge. Points in the hole give null.
      /// </summary>
      public Pie GetPieAt(PointF point)
      {
        float relX = point.X - discCenter.X;
        float relY = point.Y - discCenter.Y;
        double distance = Math.Sqrt(relX * relX + relY * relY);

        uint depth = 0;

        if (distance * 2.0 < discInnerDiameter)
          return null;

        // Example: with inner 100 and pieWidth 50, a point 120 px out gives (240 - 100) / 100 =
        // 1.4, which truncates to 1 and selects ring 2.
        depth = (uint)((distance * 2.0 - discInnerDiameter) / (pieWidth * 2.0)) + 1;

        // Points beyond the outermost drawn ring return null too.
        if (maxDepth < depth)
          return null;

        double relativeArg = 0;
        double originArg = Math.Atan2(relY, relX) / (Math.PI * 2.0);

        if (originArg < 0)
          originArg++;

        // Atan2 in screen coordinates runs clockwise from 3 o'clock. After folding into [0, 1),
        // subtracting 3/4 moves 12 o'clock to 0 to match Argument: a point straight above gives
        // -0.25, then 0.75, then 0, and one to the right gives 0.25.
        relativeArg = originArg - (3.0 / 4.0);

        if (relativeArg < 0)
          relativeArg++;

        Queue<TreePie> queueTree = new Queue<TreePie>();
        List<List<Pie>> pies = new List<List<Pie>>();

        pies.Add(new List<Pie>());

        TreePie currentTree = disc.RootPie;
        TreePie subTreePie;

        // Breadth-first order visits every pie of the target ring before any deeper pie, so
        // meeting a deeper one means nothing matched. Unlike Render, small wedges are not filtered
        // here, and a match is half-open: [Argument, Argument + Range).
        for (;;) {
          foreach (Pie entryPie in currentTree.SubPies) {
            if (entryPie.Depth < depth) {
              if (pies.Count == entryPie.Depth)
                pies.Add(new List<Pie>());

              pies[entryPie.Depth].Add(entryPie);
            }
            else if (depth == entryPie.Depth) {
              double arg = relativeArg - entryPie.Argument;

              if (0 <= arg && arg < entryPie.Range)
                return entryPie;
            }
            else {
              return null;
            }

            subTreePie = entryPie as TreePie;

            if (subTreePie != null)
              queueTree.Enqueue(subTreePie);
          }

          if (queueTree.Count == 0)
            break;

          currentTree = queueTree.Dequeue();
        }

        return null;
      }

      /// <summary>
      /// Draws only the given pies onto a transparent bitmap just large enough for their deepest
      /// ring, with offsets for placing it over the full image. Every element must be a Pie, or
      /// Cast throws.
      /// </summary>
      public PartialGraphImage GetPieImage(IEnumerable<IGraphElement> elements, bool highlighted)
      {
        int depthEnd = 0;
        Dictionary<int, List<Pie>> pieDepthTable = new Dictionary<int, List<Pie>>();

        foreach(Pie pie in elements.Cast<Pie>()) {
          if (depthEnd < pie.Depth)
            depthEnd = pie.Depth;

          if (!pieDepthTable.ContainsKey(pie.Depth))
            pieDepthTable[pie.Depth] = new List<Pie>();

          pieDepthTable[pie.Depth].Add(pie);
        }

        // Example: inner 100, pieWidth 50, root depth 0 and deepest pie at depth 2 give a 300-px
        // diameter and a 301 x 301 bitmap.
        int imageSize = (int)(discInnerDiameter + ((depthEnd - disc.RootPie.Depth) * pieWidth * 2));
        PartialGraphImage result = new PartialGraphImage(elements, new Bitmap(imageSize + 1, imageSize + 1));

        result.ImageOffsetX = (int)(discBounds.X + (discBounds.Width - imageSize) / 2);
        result.ImageOffsetY = (int)(discBounds.Y + (discBounds.Height - imageSize) / 2);

        // Recentering discCenter and discBounds on the bitmap makes
        // CalculatePieOuterDiameterBounds return rings in bitmap coordinates. From here on, this
        // instance's geometry no longer matches the full image; Renderer builds a fresh
        // DiscRenderer for each call.
        discCenter = new PointF(imageSize / 2.0F, imageSize / 2.0F);

        discBounds.X = discCenter.X - discBounds.Width / 2;
        discBounds.Y = discCenter.Y - discBounds.Height / 2;

        PrepareDrawingUtensils();

        using (Graphics g = Graphics.FromImage(result.Image)) {
          g.Clear(Color.Transparent);
          g.SmoothingMode = parameter.SmoothingMode;
          g.InterpolationMode = parameter.InterpolationMode;
          g.TextRenderingHint = parameter.TextRenderingHint;

          // Rings run from the deepest requested one inward, stopping before the root's depth.
          // Each first clears its disc with the background, even where no pie is requested, which
          // cuts deeper sectors to their ring.
          for (int depth = depthEnd; disc.RootPie.Depth != depth; depth--) {
            RectangleF outerDiameterBounds = CalculatePieOuterDiameterBounds(depth);

            g.FillEllipse(brushBackground, outerDiameterBounds);

            List<Pie> pieList;

            if (!pieDepthTable.TryGetValue(depth, out pieList))
              continue;

            foreach (Pie currentPie in pieList) {
              Pie parent = currentPie.GetParent(1);
              HsvColor colorPieHsv;
              HsvColor colorBorderHsv;

              if (parameter.ColoringMode == ColoringMode.Directory) {
                // The color comes from the ancestor given by GetParent(1), at that ancestor's
                // depth. The border keeps that hue with full saturation and a lower value.
                colorPieHsv = CalculateDirectoryPieColor(parent, parent.Depth);
                colorBorderHsv = colorPieHsv;
                colorBorderHsv.S = 255;
                colorBorderHsv.V = 192;
              }
              else if (parameter.ColoringMode == ColoringMode.Volume) {
                colorPieHsv = CalculateVolumePieColor(currentPie, currentPie.Depth, parameter.ColoringHue);

                // Highlighting shifts the hue by 30.
                if (highlighted)
                  colorPieHsv.H += 30;

                colorBorderHsv = colorPieHsv;
              }
              else {
                colorPieHsv = HsvColor.Empty;
                colorBorderHsv = HsvColor.Empty;
              }

              Color colorPie = colorPieHsv.ToRgb();

              if (highlighted) {
                using (Pen penHighlightedBorder = new Pen(colorBorderHsv.ToRgb(), 4.0F)) {
                  DrawPie(currentPie, true, parameter.DrawNames, g, colorPie, penHighlightedBorder, outerDiameterBounds);
                }
              }
              else {
                DrawPie(currentPie, true, parameter.DrawNames, g, colorPie, null, outerDiameterBounds);
              }
            }
          }

          RectangleF innerDiameterBounds = new RectangleF(discCenter.X - discInnerDiameter / 2,
                                                          discCenter.Y - discInnerDiameter / 2,
                                                          discInnerDiameter,
                                                          discInnerDiameter);
          g.FillEllipse(brushBackground, innerDiameterBounds);
        }

        // Pixels left in exactly the background color become transparent, so cleared areas and the
        // hole drop out. Wedge pixels blended with the background stay.
        result.Image.MakeTransparent(parameter.BackgroundColor);

        return result;
      }
    }

    private RenderingContext context;

    /// <summary>
    /// A null context is rejected here, so the other methods use it unchecked.
    /// </summary>
    public Renderer(RenderingContext context)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      this.context = context;
    }

    /// 現在指定されているValueと描画パラメータに基づいて，グラフを描画する
    public void Render()
    {
      // 描画開始
      context.Status.StatusText = "グラフを描画中";

      // パラメータ取得
      RenderingContext.RenderingParameter parameter = context.Parameter;

      // 画像サイズ決定
      Bitmap resultBmp = new Bitmap(parameter.OutputWidth, parameter.OutputHeight, PixelFormat.Format32bppArgb);

      // The bitmap is stored in the result before drawing. Only GraphType.Disc draws anything;
      // other types leave the bitmap transparent.
      context.Result.GraphImage = resultBmp;

      using (Graphics g = Graphics.FromImage(resultBmp)) {
        g.Clear(Color.Transparent);
        g.SmoothingMode = parameter.SmoothingMode;
        g.InterpolationMode = parameter.InterpolationMode;
        g.TextRenderingHint = parameter.TextRenderingHint;

        switch (parameter.Graph.Type) {
          case GraphType.Disc:
            using (DiscRenderer renderer = new DiscRenderer(parameter))
              renderer.Render(g, context.Status);
            break;
        }
      }

      context.Status.StatusText = "グラフの描画が完了しました";
    }

    /// <summary>
    /// Builds a new DiscRenderer from the current parameters, so hit testing uses the geometry
    /// those parameters give. Returns null for other graph types or for points off every ring.
    /// </summary>
    public IGraphElement GetElementAt(PointF point)
    {
      IGraphElement result;

      switch (context.Parameter.Graph.Type) {
        case GraphType.Disc:
          using (DiscRenderer renderer = new DiscRenderer(context.Parameter))
            result = renderer.GetPieAt(point);
          break;
        default:
          return null;
      }

      return result;
    }

    /// <summary>
    /// Returns null for graph types other than Disc. The DiscRenderer and its pens and fonts are
    /// disposed after the image is made, while the bitmap stays with the returned
    /// PartialGraphImage.
    /// </summary>
    public PartialGraphImage GetElementImage(IEnumerable<IGraphElement> elements, bool highlighted)
    {
      PartialGraphImage result;

      switch (context.Parameter.Graph.Type) {
        case GraphType.Disc:
          using (DiscRenderer renderer = new DiscRenderer(context.Parameter))
            result = renderer.GetPieImage(elements, highlighted);
          break;
        default:
          return null;
      }

      return result;
    }
  }
}
