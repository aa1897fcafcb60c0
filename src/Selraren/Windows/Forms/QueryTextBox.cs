/*
 * Adds to the key-event text box clearing on Escape and selecting all text when it gets focus or
 * is clicked.
 */
using System;
using System.Windows.Forms;

namespace Selraren.Windows.Forms {
  public class QueryTextBox : EditTextBox {
    public bool AutoHighlight {
      get; set;
    }

    public QueryTextBox()
    {
      AutoHighlight = true;
    }

    protected override void OnCanceled(EventArgs e)
    {
      // Cleared before Canceled handlers run, so they see an empty box.
      this.Text = string.Empty;

      base.OnCanceled(e);
    }

    protected override void OnEnter(EventArgs e)
    {
      base.OnEnter(e);

      // An existing selection is kept; the whole text is selected only when nothing is selected.
      if (AutoHighlight)
        if (this.SelectionLength == 0)
          this.SelectAll();
    }

    protected override void OnClick(EventArgs e)
    {
      // Selection happens before base.OnClick, so Click handlers already see the text selected.
      if (AutoHighlight)
        if (this.SelectionLength == 0)
          this.SelectAll();

      base.OnClick(e);
    }
  }
}
