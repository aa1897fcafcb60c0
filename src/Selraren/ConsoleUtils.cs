/*
 * Writes progress to the console as an optional count and percentage, followed by a spinner
 * character that advances one step per call.
 */
using System;

namespace Selraren {
  public static class ConsoleUtils {
    static char[] progressChar = new char[] {
      '-', '\\', '|', '/'
    };
    /// <summary>
    /// Cycles through 0 to 3, returning to 0 after the last spinner character.
    /// </summary>
    static int progressCharIndex = 0;

    public static void PreserveLocation()
    {
    }

    public static void RevertLocation()
    {
    }

    public static void WriteProgress()
    {
      // WriteLine puts each spinner character on its own line.
      Console.WriteLine(progressChar[progressCharIndex++]);
      if (progressChar.Length == progressCharIndex)
        progressCharIndex = 0;
    }

    /// <summary>
    /// A zero denominator prints only the numerator, which avoids the division. Otherwise 3 and 8
    /// print as 3/8 with 37.50 percent.
    /// </summary>
    public static void WriteProgress(int numerator, int denominator)
    {
      if (denominator == 0)
        Console.Write("{0} ", numerator);
      else
        Console.Write("{0}/{1} ({2:P2}) ", numerator, denominator, (float)numerator / denominator);
      WriteProgress();
    }

    /// <summary>
    /// For progress with no known count: 0.375 prints as 37.50 percent.
    /// </summary>
    public static void WriteProgress(float fraction)
    {
      Console.Write("({0:P2}) ", fraction);
      WriteProgress();
    }

    /// <summary>
    /// Asks until the answer is y, yes, n, no or empty (the default). Returns null when the input
    /// has ended without an answer.
    /// </summary>
    public static bool? AskYesNo(bool defaultValue, string format, params object[] args)
    {
      for (;;) {
        Console.Write("{0} {1} ", string.Format(format, args), defaultValue ? "[Y/n]" : "[y/N]");

        string answer = Console.ReadLine();

        if (answer == null)
          return null;

        switch (answer.Trim().ToLowerInvariant()) {
          case "":
            return defaultValue;
          case "y":
          case "yes":
            return true;
          case "n":
          case "no":
            return false;
        }
      }
    }
  }
}
