/*
 * Copies button, clicks, coordinates and wheel delta from an existing mouse event and attaches a
 * graph element.
 */
using System.Windows.Forms;
using Selraren.Applications.DirectoryAnalyzer.Graphing;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public class ViewerMouseEventArgs : MouseEventArgs {
    public IGraphElement Element { get; private set; }
    
    public ViewerMouseEventArgs(IGraphElement element, MouseEventArgs baseEvent)
      : base(baseEvent.Button, baseEvent.Clicks, baseEvent.X, baseEvent.Y, baseEvent.Delta)
    {
      Element = element;
    }
  }
}
