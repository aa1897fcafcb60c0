/*
 * Builds the exception for an argument that must be above zero, carrying its name and value.
 */
using System;

namespace Selraren {
  public static class ExceptionUtils {
    public static ArgumentOutOfRangeException CreateArgumentMustBeNonZeroPositive(string paramName, object actualValue)
    {
      return new ArgumentOutOfRangeException(paramName, actualValue, paramName + " must be greater than zero.");
    }
  }
}
