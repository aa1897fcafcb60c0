/*
 * Turns Enter and Escape key presses in a text box into Entered and Canceled events instead of the
 * default handling.
 */
using System;
using System.Windows.Forms;

namespace Selraren.Windows.Forms {
  public class EditTextBox : TextBox {
    private const int WM_KEYDOWN = 0x0100;

    protected override bool ProcessCmdKey(ref Message m, Keys keyData)
    {
      if (m.Msg == WM_KEYDOWN) {
        // Masking with KeyCode drops modifier keys, so Shift+Enter also raises Entered.
        switch (keyData & Keys.KeyCode) {
          case Keys.Return:
            OnEntered(EventArgs.Empty);
            // Returning true consumes the key so the box and the form do not handle it as well.
            return true;

          case Keys.Escape:
            OnCanceled(EventArgs.Empty);
            return true;
        }
      }

      return base.ProcessCmdKey(ref m, keyData);
    }

    public event EventHandler Entered;
    public event EventHandler Canceled;

    protected virtual void OnEntered(EventArgs e)
    {
      // A local copy so the handler list cannot turn null between the check and the call.
      var temp = Entered;
      if (temp != null)
        temp(this, e);
    }

    protected virtual void OnCanceled(EventArgs e)
    {
      var temp = Canceled;
      if (temp != null)
        temp(this, e);
    }
  }
}
