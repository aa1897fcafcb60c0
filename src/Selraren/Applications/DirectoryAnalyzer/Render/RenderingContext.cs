/*
 * Holds the inputs, progress counters and output image that Renderer reads and fills in. The three
 * parts are created in the constructor. They are reachable through typed properties that hide the
 * TaskContext ones, and through explicit ITaskContext properties that return the same objects.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.Render {
  public class RenderingContext : TaskContext, ITaskContext {
    private RenderingParameter parameter;
    private RenderingStatus status;
    private RenderingResult result;

    public RenderingContext()
    {
      this.parameter = new RenderingParameter();
      this.status = new RenderingStatus();
      this.result = new RenderingResult();
    }

    TaskParameter ITaskContext.Parameter {
      get { return this.Parameter; }
    }
    TaskResult ITaskContext.Result {
      get { return this.Result; }
    }
    TaskStatus ITaskContext.Status {
      get { return this.Status; }
    }
    public new RenderingParameter Parameter {
      get { return parameter; }
    }
    public new RenderingStatus Status {
      get { return status; }
    }
    public new RenderingResult Result {
      get { return result; }
    }

    /// <summary>
    /// The defaults give an 800 by 800 image with names, statistics and small entries drawn,
    /// antialiased, in black text on white.
    /// </summary>
    public class RenderingParameter : TaskContext.TaskParameter {
      public Graph Graph;
      /// <summary>
      /// 0 means no limit: Renderer then uses the full disc depth.
      /// </summary>
      public uint MaxDepth;
      public uint OutputWidth = 800;
      public uint OutputHeight = 800;
      /// <summary>
      /// A fraction of the outer diameter, not a percentage. With 0.35 on an 800 px image, the hole
      /// is about 280 px wide.
      /// </summary>
      public float InnerDiameterPercent = 0.35f;
      public bool DrawNames = true;
      public bool DrawStatistics = true;
      public bool DrawSmallEntries = true;
      public SmoothingMode SmoothingMode = SmoothingMode.AntiAlias;
      public TextRenderingHint TextRenderingHint = TextRenderingHint.AntiAlias;
      public InterpolationMode InterpolationMode = InterpolationMode.HighQualityBicubic;
      /// <summary>
      /// Fills the disc and the gaps between rings. In overlay images this colour is also made
      /// transparent.
      /// </summary>
      public Color BackgroundColor = Color.White;
      public Color TextColor = Color.Black;
    }

    /// <summary>
    /// Renderer resets both counters at the start of each drawing, then raises RenderedEntryCount
    /// once per slice.
    /// </summary>
    public class RenderingStatus : TaskContext.TaskStatus {
      public uint TotalEntryCount;
      public uint RenderedEntryCount;

      public override int Total {
        get {
          return (int)this.TotalEntryCount;
        }
      }

      public override int Processed {
        get {
          return (int)this.RenderedEntryCount;
        }
      }
    }

    /// <summary>
    /// Renderer assigns a new bitmap here on every Render call.
    /// </summary>
    public class RenderingResult : TaskContext.TaskResult {
      public Bitmap GraphImage;
    }
  }
}
