/*
 * Declares an assembly-level attribute, allowed once and not inherited, that keeps a distribution
 * page URL exactly as passed to its constructor.
 */
using System;

namespace Selraren.Applications.DirectoryAnalyzer {
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false, Inherited=false)]
  public class AssemblyDistributionPageAttribute : Attribute {
    public string Url { get; private set; }
    
    public AssemblyDistributionPageAttribute(string url)
    {
      this.Url = url;
    }
  }
}
