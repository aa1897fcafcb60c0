/*
 * Event data that carries one status string.
 */
using System;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public class ViewerStatusEventArgs : EventArgs {
    public string Status { get; private set; }
    
    public ViewerStatusEventArgs(string status)
    {
      this.Status = status;
    }
  }
}
