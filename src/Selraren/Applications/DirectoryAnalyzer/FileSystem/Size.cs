/*
 * Unsigned 64-bit byte count used for all sizes. It supports arithmetic, comparison and conversion
 * to and from UInt64 and double. Its text forms scale the number by powers of 1024 and add a k, M,
 * G, T, P or E prefix.
 */
using System;

namespace Selraren.Applications.DirectoryAnalyzer.FileSystem
{
  /// <summary>
  /// ディレクトリ配下のサイズを計測するための 64bit 無符号整数を表す値型
  /// </summary>
  public struct Size
  {
    /// <summary>
    /// The index is the number of 1024 divisions applied; index 0 has no prefix.
    /// </summary>
    private static string[] auxUnits = new string[] { "", "k", "M", "G", "T", "P", "E" };
    public static Size Zero = new Size(0L);

    private UInt64 size;

    #region コンストラクタ
    public Size(Int64 size)
    {
      this.size = (UInt64)size;
    }

    public Size(UInt64 size)
    {
      this.size = size;
    }
    #endregion

    #region 演算子
    public static Size operator+(Size x, Size y)
    {
      return new Size(x.size + y.size);
    }

    public static Size operator*(Size x, Size y)
    {
      return new Size(x.size * y.size);
    }

    public static Size operator*(Size x, UInt64 y)
    {
      return new Size(x.size * y);
    }

    public static Size operator/(Size x, Size y)
    {
      return new Size(x.size / y.size);
    }

    public static Size operator/(Size x, UInt64 y)
    {
      return new Size(x.size / y);
    }

    public static double operator/(Size x, double y)
    {
      return (double)x.size / y;
    }

    public static bool operator==(Size x, Size y)
    {
      return x.size == y.size;
    }

    public static bool operator!=(Size x, Size y)
    {
      return x.size != y.size;
    }

    public static bool operator<(Size x, Size y)
    {
      return x.size < y.size;
    }

    public static bool operator>(Size x, Size y)
    {
      return x.size > y.size;
    }


    public override bool Equals(object obj)
    {
      return (obj is Size) && (this.size == ((Size)obj).size);
    }
    #endregion

    #region キャスト
    /// <summary>
    /// The implicit conversions let a Size be used where a UInt64 is expected and the reverse, as
    /// in the XML and CSV byte counts.
    /// </summary>
    public static implicit operator Size(UInt64 x)
    {
      return new Size(x);
    }

    public static implicit operator UInt64(Size x)
    {
      return x.size;
    }

    public static explicit operator double(Size x)
    {
      return (double)x.size;
    }
    #endregion

    #region メソッド
    public static int Compare(Size x, Size y)
    {
      // Larger sizes come first, so passing this method to a sort orders sizes from largest to
      // smallest.
      if(x.size < y.size)
        return 1;
      else if(x.size > y.size)
        return -1;
      else
        return 0;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion

    #region オブジェクト文字列化
    public override string ToString()
    {
      int auxUnitExponent = 0;
      UInt64 work = this.size;
      UInt64 remain = work;

      // Divides by 1024 (a shift by 10) while the value is at least 1000, counting prefix steps.
      // remain keeps the value from before the last shift. Example: 1500 gives one step, remain
      // 1500 and work 1.
      while(work >= 1000) {
        auxUnitExponent++;
        remain = work;
        // 1024で割っていく
        work >>= 10;
      }

      // Values under 1000 print as a plain integer, e.g. 999.
      if(auxUnitExponent == 0)
        // 10^3乗以下のサイズの場合は単純に表示する
        return string.Format("{0:F0}", work);

      // The shown value is remain/1024, with the number of decimals chosen by its integer part.
      // For example, 1500 gives 1.46k (two decimals), 20000 gives 19.5k (one decimal) and 150000
      // gives 146k (none).
      double base10Size = (double)remain / 1024.0;
      string format = string.Empty;

      // 10^3乗以上のサイズの場合は小数点以下までを表示する
      if(work >= 1000) {
        base10Size = base10Size / 1024.0;
        auxUnitExponent++;
        format = "{0:F2}{1}";
      }
      else if(work >= 100) {
        format = "{0:F0}{1}";
      }
      else if(work >= 10) {
        format = "{0:F1}{1}";
      }
      else {
        format = "{0:F2}{1}";
      }

      return
        string.Format(format,
        base10Size,
        auxUnits[auxUnitExponent]);
    }

    public string ToBinaryPrefixedString()
    {
      // Appends iB, giving forms such as 1.46kiB.
      return string.Format("{0}iB", this.ToString());
    }

    public string ToNumericString()
    {
      // The full byte count with group separators, e.g. "1,500 Bytes" in an English culture.
      return string.Format("{0:N0} Bytes", size);
    }
    #endregion
  }
}
