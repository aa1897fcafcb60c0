/*
 * Pairs a set of graph elements with a bitmap and two offsets, and owns the bitmap: disposing
 * releases it and clears the property, so a second Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.Rendering {
  public class PartialGraphImage : IDisposable {
    public int ImageOffsetX;
    public int ImageOffsetY;

    public IEnumerable<IGraphElement> Elements {
      get; private set;
    }

    public Bitmap Image {
      get; private set;
    }

    public PartialGraphImage(IEnumerable<IGraphElement> elements, Bitmap partialImage)
    {
      // Elements is required, but the bitmap may be null, which Dispose tolerates.
      if (elements == null)
        throw new ArgumentNullException("elements");
	
      this.Elements = elements;
      this.Image = partialImage;
    }

    public void Dispose()
    {
      if (Image != null) {
        Image.Dispose();
        Image = null;
      }
    }

    /// <summary>
    /// Calls through IDisposable use this explicit implementation, which forwards to the public
    /// Dispose so both routes behave the same.
    /// </summary>
    void IDisposable.Dispose()
    {
      this.Dispose();
    }
  }
}
