/*
 * Docks every given control to fill the panel, so all of them share the same whole area.
 */
namespace Ixronex.Common {
    using System.Windows.Forms;

    internal class SharePanel : UserControl {
		
        internal SharePanel(params Control[] controls) {
            foreach (Control control in controls) {
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }
	}
}
