/*
 * Lays out rows of controls in a grid. Every row gets the same height and every control in a row
 * the same width, with BorderSize gaps around and between them. Rows alternate between BackColor
 * and BackColor2, and both AddRow and resizing recompute all positions.
 */
namespace Ixronex.Common {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;


	public class LayoutControl : UserControl {
		int _borderSize;
		Color _backColor2;
		IList _controlRows;
		
		public LayoutControl() {
			_borderSize = 5;
			_backColor2 = Color.Azure;
			_controlRows = new ArrayList();
		}

		public int BorderSize {
			get {
				return _borderSize;
			}
			// Changing this does not lay the controls out again; the new size applies on the next
			// resize or AddRow.
			set {
				_borderSize = value;
			}
		}

		public Color BackColor2 {
			get {
				return _backColor2;
			}
			set {
				_backColor2 = value;
			}
		}

		public void AddRow(params Control[] controls) {
			_controlRows.Add(controls);
			foreach (Control control in controls) {
				Controls.Add(control);
			}
            OnResize(EventArgs.Empty);
        }

		protected override void OnResize(EventArgs e) {
			int top = BorderSize;
			int rowHeight;

			if (_controlRows.Count == 0) {
				rowHeight = -1;
			} else {
				// Example: a height of 100 with three rows and border 5 gives (100 - 4 * 5) / 3 =
				// 26 per row, and integer division drops any remainder.
				rowHeight = (ClientRectangle.Height - (_controlRows.Count + 1) * BorderSize) / _controlRows.Count;
			}

			for (int i = 0; i < _controlRows.Count; i++) {
				Control[] controls = (Control[]) _controlRows[i];
				Color backColor = i % 2 == 0 ? BackColor: BackColor2;

				int left = BorderSize;
				// Example: a width of 200 with two controls and border 5 gives (200 - 15) / 2 =
				// 92, so the controls are placed at left 5 and left 102.
				int controlWidth = (ClientRectangle.Width - BorderSize * (controls.Length + 1)) / controls.Length;

				for (int j=0; j < controls.Length; j++) {
					Control control = controls[j];
					control.Left = left;
					control.Width = controlWidth;
					control.Top = top;
					control.Height = rowHeight;
					control.BackColor = backColor;
					control.Refresh();
					left += controlWidth;
					left += BorderSize;
				}
				top += rowHeight;
				top += BorderSize;
			}
			
			base.OnResize (e);
		}
	}
}
