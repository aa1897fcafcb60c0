using System;

namespace Selraren {
  public static class EnumUtils {
    /// <summary>
    /// Parses a member name or value of T; an unknown one throws ArgumentException.
    /// </summary>
    public static T Parse<T>(string value)
    {
      return (T)Enum.Parse(typeof(T), value, false);
    }

    public static T ParseIgnoreCase<T>(string value)
    {
      return (T)Enum.Parse(typeof(T), value, true);
    }
  }
}
