/*
 * A user control that shows a caption label, a read-only multiline text box and an "Edit..."
 * button in one row, and passes button clicks on to whatever handler is stored in EditClick.
 */
namespace Ixronex.Common {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class EditControl : UserControl {
        private Label _label;
		private System.Windows.Forms.TextBox _text;
		private System.Windows.Forms.Button _editButton;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This is a delegate field. It is called with this control as sender and empty arguments,
		/// and when it is null a click does nothing.
		/// </summary>
		public EventHandler EditClick;

		public EditControl() {
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )	{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this._label = new System.Windows.Forms.Label();
			this._text = new System.Windows.Forms.TextBox();
			this._editButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _label
			// 
			this._label.Location = new System.Drawing.Point(0, 0);
			this._label.Name = "_label";
			this._label.Size = new System.Drawing.Size(64, 16);
			this._label.TabIndex = 0;
			// 
			// _text
			// 
			this._text.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._text.Location = new System.Drawing.Point(72, 0);
			this._text.Multiline = true;
			this._text.Name = "_text";
			this._text.ReadOnly = true;
			this._text.Size = new System.Drawing.Size(136, 16);
			this._text.TabIndex = 1;
			this._text.Text = "";
			// 
			// _editButton
			// 
			this._editButton.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this._editButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._editButton.Location = new System.Drawing.Point(216, 0);
			this._editButton.Name = "_editButton";
			this._editButton.Size = new System.Drawing.Size(56, 20);
			this._editButton.TabIndex = 2;
			this._editButton.Text = "Edit...";
			this._editButton.Click += new System.EventHandler(this._editButton_Click);
			// 
			// EditControl
			// 
			this.Controls.Add(this._editButton);
			this.Controls.Add(this._text);
			this.Controls.Add(this._label);
			this.Name = "EditControl";
			this.Size = new System.Drawing.Size(272, 24);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Raises the click again with the whole control as sender rather than the button.
		/// </summary>
		private void _editButton_Click(object sender, EventArgs e) {
			if (EditClick != null) {
				EditClick(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Reads and writes the caption label's text directly.
		/// </summary>
		public string Label {
			get {
				return _label.Text;
			}
			set {
				_label.Text = value;
			}
		}
	}
}
