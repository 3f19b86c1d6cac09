/*
 * A text box in which character code 1 selects all the text, unless a KeyPress handler has already
 * handled the key.
 */
namespace Ixronex.Common {
    using System.Windows.Forms;

    public class TextBox43 : System.Windows.Forms.TextBox {
        protected override void OnKeyPress(KeyPressEventArgs e) {
            base.OnKeyPress(e);

            if (e.Handled) {
                return;
            }

            if (e.KeyChar == 1) {
                SelectAll();
                e.Handled = true;
            }
        }

    }
}
