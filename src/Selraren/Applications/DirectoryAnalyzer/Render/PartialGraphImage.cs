/*
 * Pairs the graph elements drawn in one piece of a pie chart with that piece's bitmap and its
 * drawing offset; disposing releases the bitmap.
 */
using System;
using System.Drawing;

using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.Render
{
  /// <summary>円グラフの一部分の図を表す</summary>
  public class PartialGraphImage : IDisposable
  {
    private IGraphElement[] elements;
    private Bitmap image;

    public int ImageOffsetX, ImageOffsetY;

    public IGraphElement[] Elements
    {
      get
      {
        return elements;
      }
    }

    public Bitmap Image
    {
      get
      {
        return image;
      }
    }

    /// <summary>
    /// elements must be non-null. The bitmap may be null, and this object takes ownership of it and
    /// disposes it.
    /// </summary>
    public PartialGraphImage(IGraphElement[] elements, Bitmap partialImage)
    {
      // Requires: elements != null
      if(elements == null)
        throw new ArgumentNullException("elements");

      this.elements = elements;
      this.image = partialImage;
    }

    public void Dispose()
    {
      if(image != null)
        image.Dispose();
    }

    void IDisposable.Dispose()
    {
      Dispose();
    }
  }
}
