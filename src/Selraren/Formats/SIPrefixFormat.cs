using System;
using System.Globalization;

namespace Selraren.Formats {
  /// <summary>
  /// Formats byte counts with a prefix per 1024 steps (k, M, G, T, P, E). "b" gives the number and
  /// prefix, "b1" and "b2" with that many decimals and "b" alone with three figures (1500 gives
  /// 1.46k); "F" and "F2" add the unit, 2 decimals by default (1500 gives 1.46kB). Counts below
  /// 1000 stay whole numbers. Any other format, such as "N0", is the culture's own.
  /// </summary>
  public class SIPrefixFormat : IFormatProvider, ICustomFormatter {
    public static readonly SIPrefixFormat InvariantInfo = new SIPrefixFormat(CultureInfo.InvariantCulture);

    public static SIPrefixFormat CurrentInfo {
      get { return new SIPrefixFormat(CultureInfo.CurrentCulture); }
    }

    private static readonly string[] prefixes = new string[] { "", "k", "M", "G", "T", "P", "E" };

    private readonly CultureInfo culture;

    private SIPrefixFormat(CultureInfo culture)
    {
      this.culture = culture;
    }

    public object GetFormat(Type formatType)
    {
      if (formatType == typeof(ICustomFormatter))
        return this;

      return culture.GetFormat(formatType);
    }

    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
      if (!string.IsNullOrEmpty(format) && (format[0] == 'b' || format[0] == 'F') && IsInteger(arg)) {
        int decimals;
        bool hasDecimals = int.TryParse(format.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out decimals);

        if (format[0] == 'F')
          return FormatPrefixed(Convert.ToDouble(arg), hasDecimals ? decimals : 2) + "B";

        return FormatPrefixed(Convert.ToDouble(arg), hasDecimals ? decimals : -1);
      }

      var formattable = arg as IFormattable;

      if (formattable != null)
        return formattable.ToString(format, culture);

      return arg == null ? string.Empty : arg.ToString();
    }

    private static bool IsInteger(object arg)
    {
      return arg is long || arg is int || arg is ulong || arg is uint || arg is short || arg is ushort || arg is byte;
    }

    /// <summary>
    /// decimals of -1 keeps three significant figures: 1.46k, 19.5k, 146k.
    /// </summary>
    private string FormatPrefixed(double value, int decimals)
    {
      int exponent = 0;

      while (1000.0 <= Math.Abs(value) && exponent < prefixes.Length - 1) {
        value /= 1024.0;
        exponent++;
      }

      if (exponent == 0)
        decimals = 0;
      else if (decimals < 0)
        decimals = Math.Abs(value) < 10.0 ? 2 : Math.Abs(value) < 100.0 ? 1 : 0;

      return value.ToString("F" + decimals, culture) + prefixes[exponent];
    }
  }
}
