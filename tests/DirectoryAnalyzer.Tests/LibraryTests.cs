/*
 * Calls library parts directly: the file system facade, DirectoryTree, the Visualizer and Renderer
 * pair, SIPrefixFormat and HsvColor.
 */
using System;
using System.Drawing;
using System.Linq;
using Selraren.Applications.DirectoryAnalyzer.Analysis;
using Selraren.Applications.DirectoryAnalyzer.Rendering;
using Selraren.Formats;
using Selraren.Imaging;
using Selraren.IO.FileSystems;
using Xunit;

namespace Selraren.Applications.DirectoryAnalyzer.Tests {
  public class LibraryTests {
    [Fact]
    public void FacadeScansAMadeDirectory()
    {
      using (var dir = new TestDirectory()) {
        var root = FileSystem.GetDirectory(dir.Path);
        // The progress callback is ignored; the tree still counts all three files and their 450000
        // bytes.
        var tree = DirectoryTree.Create(root, null, (d, p) => { });

        Assert.Equal(3, tree.TotalFileCount);
        Assert.Equal(450000L, tree.GetTotalFileSize());
        // Only the root's direct children are entries, sorted ordinally so the check does not
        // depend on listing order.
        Assert.Equal(new[] { "big.bin", "sub" }, root.GetEntries(null, null).Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal));
      }
    }

    [Fact]
    public void TheRootDirectoryHasNoParent()
    {
      var root = FileSystem.GetDirectory("/");

      Assert.True(root.IsRoot);
      Assert.Null(root.Parent);
      Assert.False(FileSystem.GetDirectory("/tmp").IsRoot);
    }

    [Fact]
    public void RendererDrawsAndFindsNoSliceBeyondMaxDepth()
    {
      using (var dir = new TestDirectory()) {
        var visualizer = new Visualizer(FileSystem.GetDirectory(dir.Path));
        visualizer.Visualize();

        // The tree is three levels deep; only the first ring is drawn.
        visualizer.RenderingContext.Parameter.MaxDepth = 1;
        var renderer = new Renderer(visualizer.RenderingContext);
        renderer.Render();

        // The four corner points lie outside the single drawn ring, so no slice is found at any of
        // them.
        foreach (var corner in new[] { new PointF(0, 0), new PointF(799, 0), new PointF(0, 799), new PointF(799, 799) })
          Assert.Null(renderer.GetElementAt(corner));
      }
    }

    /// <summary>
    /// 150000 / 1024 gives 146.48kB; exactly 3 MiB keeps three figures as 3.00M; 500 stays whole as
    /// 500B.
    /// </summary>
    [Theory]
    [InlineData("{0:F2}", 150000L, "146.48kB")]
    [InlineData("{0:b}", 3L * 1024 * 1024, "3.00M")]
    [InlineData("{0:F}", 500L, "500B")]
    public void SIPrefixFormatDividesBy1024(string format, long value, string expected)
    {
      Assert.Equal(expected, string.Format(SIPrefixFormat.InvariantInfo, format, value));
    }

    [Fact]
    public void HsvHuesAndGreyComeOutAsRgb()
    {
      Assert.Equal(Color.FromArgb(255, 255, 0, 0), new HsvColor(0, 255, 255).ToRgb());
      // Hue 600 reduces modulo 360 to 240, which is blue.
      Assert.Equal(Color.FromArgb(255, 0, 0, 255), new HsvColor(240 + 360, 255, 255).ToRgb());
      // Saturation 0 gives grey at value 128, whatever the hue.
      Assert.Equal(Color.FromArgb(255, 128, 128, 128), new HsvColor(77, 0, 128).ToRgb());
    }
  }
}
