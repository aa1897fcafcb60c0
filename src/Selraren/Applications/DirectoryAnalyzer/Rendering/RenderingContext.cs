/*
 * Bundles a rendering task's settings, progress counters and output bitmap into one context
 * object, exposed both through typed properties and through the ITaskContext interface. Default
 * values sit in a static class and seed each field of a new parameter object, so a fresh context
 * describes an 800 by 800 render on a white background unless the caller changes it. The
 * constructor creates all three parts, and nothing else assigns them, so the properties return the
 * same non-null objects for the life of the context. The result writes its bitmap to a file,
 * choosing the encoder from the file name's extension.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.Rendering {
  public class RenderingContext : TaskContext, ITaskContext {
    /// <summary>
    /// Single place for the starting values that every RenderingParameter field copies when the
    /// parameter object is created.
    /// </summary>
    public static class RenderingParameterDefaults {
      public static readonly int OutputWidth  = 800;
      public static readonly int OutputHeight = 800;
      public static readonly float InnerDiameterPercent = 0.35f;
      public static readonly ColoringMode ColoringMode = ColoringMode.Directory;
      public static readonly int ColoringHue    = 15;
      public static readonly bool DrawNames         = true;
      public static readonly bool DrawStatistics    = true;
      public static readonly bool DrawSmallEntries  = true;
      public static readonly int FontSize = 8;
      public static readonly SmoothingMode SmoothingMode  = SmoothingMode.AntiAlias;
      public static readonly TextRenderingHint TextRenderingHint = TextRenderingHint.AntiAlias;
      public static readonly InterpolationMode InterpolationMode = InterpolationMode.HighQualityBicubic;
      public static readonly Color BackgroundColor = Color.White;
      public static readonly Color TextColor = Color.Black;
    }

    public class RenderingParameter : TaskParameter {
      /// <summary>
      /// Graph and MaxDepth have no defaults: Graph starts null and MaxDepth starts at 0 until the
      /// caller sets them.
      /// </summary>
      public Graph Graph;
      public int MaxDepth;
      public int OutputWidth            = RenderingParameterDefaults.OutputWidth;
      public int OutputHeight           = RenderingParameterDefaults.OutputHeight;
      public float InnerDiameterPercent = RenderingParameterDefaults.InnerDiameterPercent;
      public ColoringMode ColoringMode  = RenderingParameterDefaults.ColoringMode;
      public int ColoringHue            = RenderingParameterDefaults.ColoringHue;
      public bool DrawNames             = RenderingParameterDefaults.DrawNames;
      public bool DrawStatistics        = RenderingParameterDefaults.DrawStatistics;
      public bool DrawSmallEntries      = RenderingParameterDefaults.DrawSmallEntries;
      public int FontSize               = RenderingParameterDefaults.FontSize;
      public SmoothingMode SmoothingMode  = RenderingParameterDefaults.SmoothingMode;
      public TextRenderingHint TextRenderingHint = RenderingParameterDefaults.TextRenderingHint;
      public InterpolationMode InterpolationMode = RenderingParameterDefaults.InterpolationMode;
      public Color BackgroundColor = RenderingParameterDefaults.BackgroundColor;
      public Color TextColor = RenderingParameterDefaults.TextColor;
    }

    /// <summary>
    /// Maps the generic progress properties onto entry counts; with 120 total entries and 30
    /// rendered, Total reports 120 and Processed reports 30.
    /// </summary>
    public class RenderingStatus : TaskStatus {
      public int TotalEntryCount;
      public int RenderedEntryCount;

      public override int Total {
        get { return TotalEntryCount; }
      }
      public override int Processed {
        get { return RenderedEntryCount; }
      }
    }
    
    public class RenderingResult : TaskResult {
      public Bitmap GraphImage;
      
      /// <summary>
      /// Creates the file or truncates an existing one, and holds it without sharing while
      /// encoding; the stream is disposed even if encoding throws.
      /// </summary>
      public void Save(string path)
      {
        using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
        {
          Save(stream);
        }
      }
  
      public void Save(FileStream stream)
      {
        // The format comes from the stream's file name, so a stream opened on "out.JPG" is encoded
        // as JPEG.
        GraphImage.Save(stream, GetImageFormat(stream));
      }
      
      private ImageFormat GetImageFormat(FileStream stream)
      {
        // The extension is compared in lower case; a name with no extension or an unlisted one
        // such as ".gif" falls through to PNG.
        switch(System.IO.Path.GetExtension(stream.Name).ToLowerInvariant()) {
          case ".png":
            return ImageFormat.Png;
          case ".jpg":
          case ".jpeg":
            return ImageFormat.Jpeg;
          case ".bmp":
            return ImageFormat.Bmp;
        }

        // default
        return ImageFormat.Png;
      }
    }
    
    private RenderingParameter parameter;
    private RenderingStatus status;
    private RenderingResult result;

    public RenderingParameter Parameter {
      get { return parameter; }
    }
    public RenderingStatus Status {
      get { return status; }
    }
    public RenderingResult Result {
      get { return result; }
    }

    /// <summary>
    /// These explicit implementations return the same objects as the typed properties, seen as
    /// their base types, for code that only knows ITaskContext.
    /// </summary>
    TaskParameter ITaskContext.Parameter {
      get { return parameter; }
    }
    TaskResult ITaskContext.Result {
      get { return result; }
    }
    TaskStatus ITaskContext.Status {
      get { return status; }
    }

    public RenderingContext()
    {
      this.parameter = new RenderingParameter();
      this.status    = new RenderingStatus();
      this.result    = new RenderingResult();
    }
  }

}
