/*
 * Detects the running platform and runtime; the Windows check picks the file system, shell calls
 * and path case rules.
 */
using System;

namespace Selraren {
  public static class Runtime {
    public static bool IsRunningOnWindows {
      get {
        switch (Environment.OSVersion.Platform) {
          case PlatformID.Unix:
          case PlatformID.MacOSX:
            return false;
          // Every platform other than Unix or MacOSX counts as Windows.
          default:
            return true;
        }
      }
    }

    public static bool IsRunningOnMono {
      get { return Type.GetType("Mono.Runtime") != null; }
    }
  }
}
