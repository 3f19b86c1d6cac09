/*
 * A labelled text field. The label takes a fixed fraction of the width, 0.3 unless another is
 * given, and has a colon appended. The text box fills the rest after a 5-pixel gap, and every
 * resize recomputes both.
 */
namespace Ixronex.Common {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class StringControl : UserControl {
        Label _label;
        TextBox _textBox;
		double _labelWidth;

		public StringControl() : this("", "") {
		}

		public StringControl(string labelName) : this(labelName, "") {
		}

		public StringControl(string labelName, string text) : this(labelName, text, 0.3) {
		}

		public StringControl(string labelName, string text, double labelWidth) {
			
			_label = new System.Windows.Forms.Label();
			_label.Text = labelName + ":";
			_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_label.Name = "_label";
			_label.TabIndex = 0;
			
			_textBox = new System.Windows.Forms.TextBox();
			_textBox.Text = text;
			_textBox.Name = "_textBox";
			_textBox.TabIndex = 1;

			_labelWidth = labelWidth;
			
			// This runs before the size is set; setting Size below raises a resize that lays the
			// children out again at 252 by 35.
			OnResize(EventArgs.Empty);

            this.Name = "StringControl";
			this.Size = new System.Drawing.Size(252, 35);
			this.Controls.Add(_textBox);
			this.Controls.Add(_label);
        }

		public Label Label {
			get {
				return _label;
			}
		}

		public TextBox TextBox {
			get {
				return _textBox;
			}
		}

		public string Value {
			get {
				return _textBox.Text;
			}
			set {
				_textBox.Text = value;
			}
		}
		
		protected override void OnResize(EventArgs e) {
			_label.Left = 0;
			_label.Top = 0;
			// Example: a width of 252 with fraction 0.3 gives a label 75 wide (75.6 truncated),
			// and a text box at left 80 that is 172 wide.
			_label.Width = (int) (_labelWidth * ClientRectangle.Width);
			_label.Height = Height;

			_textBox.Left = _label.Right + 5;
			_textBox.Top = (Height - _textBox.Height) / 2;
			_textBox.Width = ClientRectangle.Width - _label.Width - 5;
			_textBox.Height = Height;

			_label.Refresh();
			_textBox.Refresh();

			base.OnResize (e);
		}
	}
}
