using System.Drawing;

namespace Selraren.Imaging {
  /// <summary>
  /// A colour as hue in degrees (taken modulo 360), saturation and value from 0 to 255, and alpha.
  /// A value type, so a copy can be changed apart from its original.
  /// </summary>
  public struct HsvColor {
    public static readonly HsvColor Empty = new HsvColor();

    public int H;
    public byte S;
    public byte V;
    public byte A;

    public HsvColor(int h, byte s, byte v)
      : this(h, s, v, 255)
    {
    }

    public HsvColor(int h, byte s, byte v, byte a)
    {
      H = h;
      S = s;
      V = v;
      A = a;
    }

    public Color ToRgb()
    {
      return ColorModel.ToRgb(this);
    }
  }

  public static class ColorModel {
    /// <summary>
    /// Hue 0 is red, 120 green and 240 blue; saturation 0 gives grey at the value's brightness.
    /// </summary>
    public static Color ToRgb(HsvColor hsv)
    {
      int h = ((hsv.H % 360) + 360) % 360;
      double s = hsv.S / 255.0;
      int v = hsv.V;
      double f = (h % 60) / 60.0;
      int p = (int)(v * (1.0 - s) + 0.5);
      int q = (int)(v * (1.0 - s * f) + 0.5);
      int t = (int)(v * (1.0 - s * (1.0 - f)) + 0.5);

      switch (h / 60) {
        case 0: return Color.FromArgb(hsv.A, v, t, p);
        case 1: return Color.FromArgb(hsv.A, q, v, p);
        case 2: return Color.FromArgb(hsv.A, p, v, t);
        case 3: return Color.FromArgb(hsv.A, p, q, v);
        case 4: return Color.FromArgb(hsv.A, t, p, v);
        default: return Color.FromArgb(hsv.A, v, p, q);
      }
    }
  }
}
