/*
 * A user control with a text box above a list box. Each entry added shows a string key in the
 * list, and its associated object is kept in a parallel list at the same position.
 */
namespace Ixronex.Common {
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class IndexControl : UserControl {
		private System.Windows.Forms.TextBox _text;
		private System.Windows.Forms.ListBox _list;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		IList _itemList;

		public IndexControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_itemList = new ArrayList();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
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
            this._text = new System.Windows.Forms.TextBox();
            this._list = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // _text
            // 
            this._text.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._text.Location = new System.Drawing.Point(0, 0);
            this._text.Name = "_text";
            this._text.Size = new System.Drawing.Size(144, 20);
            this._text.TabIndex = 0;
            this._text.Text = "";
            // 
            // _list
            // 
            this._list.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._list.Location = new System.Drawing.Point(0, 24);
            this._list.Name = "_list";
            this._list.Size = new System.Drawing.Size(144, 147);
            this._list.TabIndex = 1;
            // 
            // IndexControl
            // 
            this.Controls.Add(this._list);
            this.Controls.Add(this._text);
            this.Name = "IndexControl";
            this.Size = new System.Drawing.Size(150, 176);
            this.ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// Both lists grow together, so a key's index in the list box matches its object's index in
		/// _itemList as long as only this method adds to them.
		/// </summary>
		public void AddItem(string key, object item) {
			_list.Items.Add(key);
			_itemList.Add(item);
		}
	}
}
