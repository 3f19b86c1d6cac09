/*
 * Shows a modal prompt for one line of text and returns the button result together with the typed
 * text. A single form is created on first use and reused by every ShowString call. Each call
 * resets the form's caption, prompt, text and length limit before showing it. The shorter
 * overloads fill in an empty caption, empty initial text and a limit of 32767 characters.
 */
namespace Ixronex.Common {
    using System;
    using System.Windows.Forms;

    public class InputBox {
		public struct Result {
			public DialogResult DialogResult;
			public string Value;
		}

        /// <summary>
        /// The form that ShowString shows; its Label and TextBox are public so that ShowString can
        /// set them.
        /// </summary>
        class StringInputBox : Form {
            private const int border = 4;
            
            public Label Label;
            public TextBox TextBox;

            public StringInputBox() {
                MaximizeBox = false;
                MinimizeBox = false;
                ShowInTaskbar = false;

                var controlFactory = new ControlFactory(this);

                Label = controlFactory.CreateLabel(string.Empty);
                TextBox = controlFactory.CreateTextBox(false);
                TextBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);

                new VariableGridControlLayerOuter(this, new double[] {0.8, 0.2}, new double[] {1.0});
            }

            /// <summary>
            /// Pressing Enter in the text box accepts the input: the result becomes OK and the form
            /// is hidden, which ends the modal ShowDialog call.
            /// </summary>
            public void TextBox_KeyPress(object sender, KeyPressEventArgs e) {
                if (e.KeyChar == '\r') {
                    DialogResult = DialogResult.OK;
                    this.Hide();
                }
            }
        }

        static StringInputBox _stringInputBoxInstance;

        private InputBox() {
        }

        /// <summary>
        /// Creates the shared form lazily, and later calls return the same instance, so its state
        /// carries over between prompts until it is overwritten.
        /// </summary>
        static StringInputBox StringInputBoxInstance {
            get {
                if (_stringInputBoxInstance == null) {
                    _stringInputBoxInstance = new StringInputBox();
                }
                return _stringInputBoxInstance;
            }
        }

        public static Result ShowString(string prompt) {
            return ShowString(prompt, string.Empty);
        }

        public static Result ShowString(string prompt, string caption) {
            return ShowString(prompt, caption, string.Empty);
        }

        public static Result ShowString(string prompt, string caption, string initialInput) {
            return ShowString(prompt, caption, initialInput, 32767);
        }

        public static Result ShowString(string prompt, string caption, string initialInput, int maxInputLength) {
            if (prompt == null) {
                throw new ArgumentNullException("prompt");
            }
            
            if (caption == null) {
                throw new ArgumentNullException("caption");
            }
            
            // The form is shared, so every call overwrites all the settings left by the previous
            // call, its result included.
            StringInputBoxInstance.DialogResult = DialogResult.None;
            StringInputBoxInstance.Text = caption;
            StringInputBoxInstance.Label.Text = prompt;
            StringInputBoxInstance.TextBox.Text = initialInput;
            StringInputBoxInstance.TextBox.MaxLength = maxInputLength;

            DialogResult dialogResult = StringInputBoxInstance.ShowDialog();

            Result result;
            result.DialogResult = dialogResult;
            // The text is returned whatever the dialog result, so callers must check DialogResult
            // to tell acceptance from cancellation.
            result.Value = StringInputBoxInstance.TextBox.Text;
            return result;
        }
    }
}
