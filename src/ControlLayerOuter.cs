using System;
using System.Windows.Forms;
using System.Drawing;

namespace Ixronex.Common {
    /// <summary>
    /// Abstract layer used to layout controls.  Layers are nested, with each 
    /// layer defining how its controls are laid out.
    /// </summary>
    internal abstract class ControlLayerOuter {
        /// <summary>
        /// The control container.
        /// </summary>
        private Control _container;
        /// <summary>
        /// The border size.  (The amount of white space between the 
        /// container and edge of the outer layer.)
        /// </summary>
        private int _borderSize;

        /// <summary>
        /// Create a control layer.
        /// </summary>
        /// <param name="container">The control container.</param>
        protected ControlLayerOuter(Control container) {
            // The layer holds the container for its whole life and subscribes to its Layout event;
            // nothing here unsubscribes, so the layer lives as long as the container.
            _container = container;
            // Each layer starts with an 8 pixel border; layers that must fill their container set
            // it to 0 in their own constructors.
            _borderSize = 8;
            _container.Layout += new LayoutEventHandler(Container_Layout);
        }
        /// <summary>
        /// Resize the layer.
        /// </summary>
        protected abstract void Resize();
        /// <summary>
        /// The control container.
        /// </summary>
        protected Control Container { get { return _container; } }
        /// <summary>
        /// The border size.
        /// </summary>
        public int BorderSize { get { return _borderSize; } set { _borderSize = value; } }
        /// <summary>
        /// The container's display rectangle.
        /// </summary>
        protected Rectangle DisplayRectangle { get { return Container.DisplayRectangle; } }
        /// <summary>
        /// The vertical scrollbar's width.
        /// </summary>
        protected int VerticalScrollBarWidth { get { return SystemInformation.VerticalScrollBarWidth; } }
        /// <summary>
        /// The horizontal scrollbar's height.
        /// </summary>
        protected int HorizontalScrollBarHeight { get { return SystemInformation.HorizontalScrollBarHeight; } }
        /// <summary>
        /// Event handler called when layout changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Container_Layout(object sender, LayoutEventArgs e) {
            // Each Layout event, raised for example on resize or when child controls change,
            // re-runs the subclass layout so positions track the container size.
            Resize();
        }
    }
    /// <summary>
    /// ControlLayerOuter that creates a grid of controls.
    /// </summary>
    internal class GridControlLayerOuter : ControlLayerOuter {

        #region Fields.
        /// <summary>
        /// The grid's row count.
        /// </summary>
        private int _rowCount;
        /// <summary>
        /// The grid's column count.
        /// </summary>
        private int _columnCount;
        #endregion

        #region Construction methods.
        /// <summary>
        /// Create a control layer in which controls are laid out within a grid.
        /// </summary>
        /// <param name="container">The control container.</param>
        /// <param name="rowCount">The number of rows defined within the grid.</param>
        /// <param name="columnCount">The number of columns defined within the grid.</param>
        internal GridControlLayerOuter(Control container, int rowCount, int columnCount)
            : base(container) {
            _rowCount = rowCount;
            _columnCount = columnCount;
            Resize();
        }
        #endregion

        #region Public methods.
        /// <summary>
        /// Resize the control layer.
        /// </summary>
        protected override void Resize() {
            // Each cell gets an equal share after subtracting a border on each side and between
            // cells: width 400 with 3 columns and border 8 gives (400 - 32) / 3 = 122. Zero rows
            // or columns divides by zero.
            int controlWidth = (DisplayRectangle.Width - (_columnCount + 1) * BorderSize) / _columnCount;
            int controlHeight = (DisplayRectangle.Height - (_rowCount + 1) * BorderSize) / _rowCount;
            int index = 0;
            int top = DisplayRectangle.Top + BorderSize;
            for (int row = 0; row < _rowCount; row++) {
                // Rows and columns both start a border inside the display rectangle.
                int left = DisplayRectangle.Left + BorderSize;
                for (int col = 0; col < _columnCount; col++) {
                    // Cells beyond the number of controls stay empty, and controls beyond the
                    // number of cells are not moved.
                    if (index < Container.Controls.Count) {
                        // Controls fill the grid row by row in the order they sit in the Controls
                        // collection.
                        Control control = Container.Controls[index];
                        control.Left = left;
                        control.Top = top;
                        control.Width = controlWidth;
                        control.Height = controlHeight;
                    }
                    index++;
                    left += controlWidth;
                    left += BorderSize;
                }
                top += controlHeight;
                top += BorderSize;
            }
        }
        #endregion
    }
    /// <summary>
    /// ControlLayerOuter that creates a (row size/column size) variable grid.
    /// </summary>
    internal class VariableGridControlLayerOuter : ControlLayerOuter {
        #region Fields.
        /// <summary>
        /// Holds the size of each row.
        /// </summary>
        private double[] _rowSizes;
        /// <summary>
        /// Holds the size of each column.
        /// </summary>
        private double[] _columnSizes;
        #endregion

        #region Construction methods.
        /// <summary>
        /// Create a control layer in which controls are laid out within a grid whose rows and 
        /// columns do not have to be the same size.
        /// </summary>
        /// <param name="container">The control container.</param>
        /// <param name="rowSizes">The size of each row.  (Each number is a seperate row.  A size of 0.25
        /// indicates that a row takes up 25% of the available (vertical) space.)</param>
        /// <param name="columnSizes">The size of each column.  (Each number is a seperate column.  A size 
        /// of 0.25 indicates that a column takes up 25% of the available (horizontal) space.)</param>
        internal VariableGridControlLayerOuter(Control container, double[] rowSizes, double[] columnSizes) : base(container) {
            _rowSizes = rowSizes;
            _columnSizes = columnSizes;

            Resize();
        }
        #endregion

        #region Public methods.
        /// <summary>
        /// Resize the variable grid layer.
        /// </summary>
        protected override void Resize() {
            // Sizes are fractions of the space left after the borders: width 400 with 2 columns
            // and border 8 gives 376, so a 0.25 column is 94 pixels wide.
            int totalWidth = DisplayRectangle.Width - (_columnSizes.Length + 1) * BorderSize;
            int totalHeight = DisplayRectangle.Height - (_rowSizes.Length + 1) * BorderSize;
            int index = 0;
            int top = DisplayRectangle.Top + BorderSize;
            for (int row = 0; row < _rowSizes.Length; row++) {
                int left = DisplayRectangle.Left + BorderSize;
                // Truncation to int can leave a few pixels unused at the right or bottom edge, and
                // fractions summing above 1 push cells past the container.
                int controlHeight = (int)(_rowSizes[row] * totalHeight);
                for (int col = 0; col < _columnSizes.Length; col++) {
                    int controlWidth = (int)(_columnSizes[col] * totalWidth);
                    if (index < Container.Controls.Count) {
                        Control control = Container.Controls[index];
                        control.Left = left;
                        control.Top = top;
                        control.Width = controlWidth;
                        control.Height = controlHeight;
                    }
                    index++;
                    left += controlWidth;
                    left += BorderSize;
                }
                top += controlHeight;
                top += BorderSize;
            }
        }
        #endregion
    }
    /// <summary>
    /// Create a seperator that can dynamically adjust as the control is resided.
    /// </summary>
    internal abstract class SplitterControlLayerOuter : ControlLayerOuter {
        #region Fields.
        /// <summary>
        /// The current split ratio (between 0 and 1).
        /// </summary>
        private double _split;
        /// <summary>
        /// The minimum split ratio.
        /// </summary>
        private double _minimumSplit;
        /// <summary>
        /// The maximum split ratio.
        /// </summary>
        private double _maximumSplit;
        /// <summary>
        /// The split container control that is used to divide two 
        /// controls.
        /// </summary>
        private SplitContainer _splitContainer;
        /// <summary>
        /// The first control.
        /// </summary>
        private Control _firstControl;
        /// <summary>
        /// The second control.
        /// </summary>
        private Control _secondControl;
        /// <summary>
        /// True if the control is resizing.
        /// </summary>
        private bool _resizing;
        #endregion

        #region Construction methods.
        /// <summary>
        /// Create a control layer that is a container for a SplitContainer control.
        /// </summary>
        /// <param name="container">A control container that contains two controls.</param>
        /// <param name="orientation">The split orientation.</param>
        /// <param name="initialSplit">The initial split ratio.</param>
        /// <param name="minimumSplit">The minimum split ratio.</param>
        /// <param name="maximumSplit">The maximum split ratio.</param>
        public SplitterControlLayerOuter(
            Control container,
            Orientation orientation,
            double initialSplit,
            double minimumSplit,
            double maximumSplit) : base(container) {

            // Split ratios are fractions of the primary length and are expected to lie between 0
            // and 1, with the minimum at or below the initial value and the maximum at or above
            // it.
            _split = initialSplit;
            _minimumSplit = minimumSplit;
            _maximumSplit = maximumSplit;

            // Get first control within the container.
            _firstControl = container.Controls[0];
            // The container must already hold at least two controls; the first two are taken in
            // collection order, and an index beyond the count throws.
            _firstControl.Dock = DockStyle.Fill;

            // Get second control within the container.
            _secondControl = container.Controls[1];
            _secondControl.Dock = DockStyle.Fill;

            // Clear the container.
            container.Controls.Clear();

            // Create split container containing the two controls.
            _splitContainer = new SplitContainer();
            // Setting the orientation before the sizes lets Resize read the matching dimension
            // through PrimaryLength.
            _splitContainer.Orientation = orientation;
            _splitContainer.TabStop = false;
            // The splitter bar is as wide as the border, so the gap between the two panes matches
            // the outer margins.
            _splitContainer.SplitterWidth = this.BorderSize;
            _splitContainer.Panel1.Controls.Add(_firstControl);
            _splitContainer.Panel2.Controls.Add(_secondControl);
            container.Controls.Add(_splitContainer);

            // Cleared before the first Resize so that only Resize itself marks splitter moves as
            // internal.
            _resizing = false;

            // Redraw the resized split container.
            Resize();

            // Get notified when the splitter is moved.
            _splitContainer.SplitterMoved += new SplitterEventHandler(SplitContainer_SplitterMoved);

            // Refresh the container.
            Container.Refresh();
        }
        #endregion

        #region Public methods.
        /// <summary>
        /// Get the primary length: the container's height for a horizontal split, otherwise its width.
        /// </summary>
        private int PrimaryLength {
            get {
                // A horizontal split stacks the panes one above the other, so the ratio applies to
                // height; a vertical split applies it to width.
                if (_splitContainer.Orientation == Orientation.Horizontal) {
                    return Container.DisplayRectangle.Height;
                }
                else {
                    return Container.DisplayRectangle.Width;
                }
            }
        }
        /// <summary>
        /// Redraw the outer layer.
        /// </summary>
        protected override void Resize() {
            // Layout can be raised while the base constructor subscribes and before the split
            // container exists, so Resize does nothing until it is created.
            if (_splitContainer != null) {
                // The flag marks splitter moves caused by this layout so the SplitterMoved handler
                // does not overwrite the stored ratio with a rounded value.
                _resizing = true;
                _splitContainer.Left = Container.DisplayRectangle.Left + BorderSize;
                _splitContainer.Top = Container.DisplayRectangle.Top + BorderSize;
                _splitContainer.Width = Container.DisplayRectangle.Width - 2 * BorderSize;
                _splitContainer.Height = Container.DisplayRectangle.Height - 2 * BorderSize;
                // Minimum sizes are fractions of the length less three borders: primary length
                // 500, border 8, minimum 0.2 gives (500 - 24) * 0.2 = 95.
                _splitContainer.Panel1MinSize = Math.Max(0, (int)(((double)PrimaryLength - 3 * BorderSize) * _minimumSplit));
                // The second pane's minimum is whatever lies beyond the maximum split: with
                // maximum 0.8 it is 500 - 380 = 120.
                _splitContainer.Panel2MinSize = Math.Max(0, PrimaryLength - (int)(((double)PrimaryLength - 3 * BorderSize) * _maximumSplit));
                // The distance uses the same reduced length as the limits and the handler below.
                _splitContainer.SplitterDistance = Math.Max(0, (int)((PrimaryLength - 3 * BorderSize) * _split));
                _resizing = false;
            }
        }
        /// <summary>
        /// Event handler called when the splitter is moved.
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void SplitContainer_SplitterMoved(object sender, SplitterEventArgs e) {
            if (!_resizing) {
                // Only moves made by the user update the ratio, so the chosen proportion is kept
                // when the container is later resized.
                _split = (double)_splitContainer.SplitterDistance / (double)(PrimaryLength - 3 * BorderSize);
            }
        }
        #endregion
    }
    /// <summary>
    /// Places the two controls side by side with a movable vertical splitter between them.
    /// </summary>
    internal class VerticalSplitterControlLayerOuter : SplitterControlLayerOuter {
        #region Public methods.
        /// <summary>
        /// Create a control layer that is a container for a SplitContainer control.
        /// The split container is used to separate two controls vertically.
        /// </summary>
        /// <param name="container">A container control that contains two controls.</param>
        /// <param name="initialSplit">The initial split ratio.</param>
        /// <param name="minimumSplit">The minimum split ratio.</param>
        /// <param name="maximumSplit">The maximum split ratio.</param>
        public VerticalSplitterControlLayerOuter(
            Control container, 
            double initialSplit,
            double minimumSplit,
            double maximumSplit) : base(container,
            Orientation.Vertical,
            initialSplit,
            minimumSplit, 
            maximumSplit) {
        }
        #endregion
    }
    /// <summary>
    /// Stacks the two controls one above the other with a movable horizontal splitter between them.
    /// </summary>
    internal class HorizontalSplitterControlLayerOuter : SplitterControlLayerOuter {
        #region Public methods.
        /// <summary>
        /// Create a control layer that is a container for a SplitContainer control.
        /// The split container is used to separate two controls horizontally.
        /// </summary>
        /// <param name="container">A container control that contains two controls.</param>
        /// <param name="initialSplit">The initial split ratio.</param>
        /// <param name="minimumSplit">The minimum split ratio.</param>
        /// <param name="maximumSplit">The maximum split ratio.</param>
        public HorizontalSplitterControlLayerOuter(
            Control container,
            double initialSplit,
            double minimumSplit,
            double maximumSplit) : base(container,
            Orientation.Horizontal,
            initialSplit,
            minimumSplit,
            maximumSplit) {
        }
        #endregion
    }
    /// <summary>
    /// Control layer that lays out controls using their natural height or width.
    /// </summary>
    internal class NaturalControlLayerOuter : ControlLayerOuter {
        #region Fields.
        /// <summary>
        /// True if controls are laid out vertically.
        /// </summary>
        private bool _vertical;
        /// <summary>
        /// Array of control sizes.
        /// </summary>
        private int[] _controlSizes;
        #endregion

        #region Construction methods.
        /// <summary>
        /// Create a control layer in which controls preserve their natural height or width.
        /// The last control that is added fills the remaining space within this layer.
        /// </summary>
        /// <param name="container">the container that controls are added to.</param>
        /// <param name="verticalLayout">True if controls should be laid out vertically; false otherwise.</param>
        /// <param name="controlSizes">The width or height of each control.  (The last control that is added
        /// uses whatever width or height is remaining.)</param>
        internal NaturalControlLayerOuter(Control container, bool verticalLayout, params int[] controlSizes) : base (container) {
            _vertical = verticalLayout;
            // One size is needed for every control except the last; fewer sizes than controls
            // minus one throws when indexed.
            _controlSizes = controlSizes;
            Resize();
        }
        #endregion

        #region Public methods.
        /// <summary>
        /// Redraw the control layer.
        /// </summary>
        protected override void Resize() {
            if (_vertical) {
                ResizeVertically();
            }
            else {
                ResizeHorizontally();
            }
        }
        /// <summary>
        /// Redraw the control layer when it's vertical.
        /// </summary>
        private void ResizeVertically() {
            int controlWidth = DisplayRectangle.Width - 2 * BorderSize;
            int top = DisplayRectangle.Top + BorderSize;
            for (int index = 0; index < Container.Controls.Count; index++) {
                // Each row starts a border inside the display rectangle's left.
                int left = DisplayRectangle.Left + BorderSize;
                Control control = Container.Controls[index];
                control.Left = left;
                control.Top = top;
                control.Width = controlWidth;
                // Every control but the last keeps its given height; the last takes what remains,
                // for example height 300, top 200 and border 8 gives 92, and it can go negative if
                // earlier sizes overfill.
                if (index < Container.Controls.Count - 1) {
                    control.Height = _controlSizes[index];
                }
                else {
                    control.Height = DisplayRectangle.Height - top - BorderSize;
                }
                // The next position is read back from the control, so a control that limits its
                // own height shifts the rows below it.
                top += control.Height;
                top += BorderSize;
            }
        }
        /// <summary>
        /// Redraw the control layer when it's horizontal.
        /// </summary>
        private void ResizeHorizontally() {
            int controlHeight = DisplayRectangle.Height - 2 * BorderSize;
            int left = DisplayRectangle.Left + BorderSize;
            for (int index = 0; index < Container.Controls.Count; index++) {
                // Each column starts a border inside the display rectangle's top.
                int top = DisplayRectangle.Top + BorderSize;
                Control control = Container.Controls[index];
                control.Left = left;
                control.Top = top;
                // Every control but the last keeps its given width; the last fills the remaining
                // width less a border.
                if (index < Container.Controls.Count - 1) {
                    control.Width = _controlSizes[index];
                }
                else {
                    control.Width = DisplayRectangle.Width - left - BorderSize;
                }
                control.Height = controlHeight;
                left += control.Width;
                left += BorderSize;
            }
        }
        #endregion
    }
    /// <summary>
    /// Control layer that uses a GroupBox control with a visible border.
    /// The GroupBox contains a single child control.
    /// </summary>
    internal class GroupBoxControlLayerOuter : ControlLayerOuter {
        /// <summary>
        /// The GroupBox.
        /// </summary>
        private GroupBox _groupBoxControl;
        /// <summary>
        /// The child control contained within the GroupBox.
        /// </summary>
        private Control _control;

        /// <summary>
        /// Create a control layer in which a control is contained within 
        /// a GroupBox.
        /// </summary>
        /// <param name="container">The control container.  This layer requires that a single control is already within the container.</param>
        /// <param name="text">The GroupBox label.</param>
        internal GroupBoxControlLayerOuter(Control container, string text)
            : base(container) {
            // No margin, so the group box fills its container completely.
            this.BorderSize = 0;

            // Only the first control is kept; clearing the container removes any others, and an
            // empty container throws.
            _control = container.Controls[0];
            container.Controls.Clear();

            _groupBoxControl = new GroupBox();
            _groupBoxControl.Text = text;
            _groupBoxControl.Controls.Add(_control);
            container.Controls.Add(_groupBoxControl);

            Resize();

            Container.Refresh();
        }
        /// <summary>
        /// Redrawn the layer.
        /// </summary>
        protected override void Resize() {
            // Layout can be raised while the base constructor subscribes and before the group box
            // exists, so Resize does nothing until it is created.
            if (_groupBoxControl != null) {
                _groupBoxControl.Left = Container.DisplayRectangle.Left + BorderSize;
                _groupBoxControl.Top = Container.DisplayRectangle.Top + BorderSize;
                _groupBoxControl.Width = Container.DisplayRectangle.Width - 2 * BorderSize;
                _groupBoxControl.Height = Container.DisplayRectangle.Height - 2 * BorderSize;

                // The child is fitted to the group box's display rectangle, the area inside the
                // frame and caption.
                _control.Left = _groupBoxControl.DisplayRectangle.Left;
                _control.Top = _groupBoxControl.DisplayRectangle.Top;
                _control.Width = _groupBoxControl.DisplayRectangle.Width;
                _control.Height = _groupBoxControl.DisplayRectangle.Height;
            }
        }
    }
    /// <summary>
    /// Control layer that contains a scroll bar.
    /// </summary>
    internal class ScrollBarControlLayerOuter : ControlLayerOuter {
        /// <summary>
        /// The scroll bar orientation.
        /// </summary>
        private System.Windows.Forms.Orientation _orientation;

        /// <summary>
        /// Create a control layer that contains a single scroll bar.
        /// </summary>
        /// <param name="container">The control container.  This layer requires that the container already has a scroll bar within it.</param>
        /// <param name="orientation">The scroll bar orientation.</param>
        internal ScrollBarControlLayerOuter(Control container, System.Windows.Forms.Orientation orientation)
            : base(container) {
            _orientation = orientation;
            // No margin, so the control and scroll bar sit flush against the container edges.
            this.BorderSize = 0;
            Resize();
        }
        /// <summary>
        /// Redraw the control layer.
        /// </summary>
        protected override void Resize() {
            if (_orientation == Orientation.Vertical) {
                ResizeVertically();
            } else {
                ResizeHorizontally();
            }
        }
        /// <summary>
        /// Redraw the control layer in a vertical orientation.
        /// </summary>
        private void ResizeVertically() {
            // The container must hold the content control first and the scroll bar second; fewer
            // than two controls throws.
            Control control = Container.Controls[0];
            Control scrollBarControl = Container.Controls[1];

            scrollBarControl.Left = this.DisplayRectangle.Right - BorderSize - VerticalScrollBarWidth;
            scrollBarControl.Top = this.DisplayRectangle.Top + BorderSize;
            scrollBarControl.Width = VerticalScrollBarWidth;
            scrollBarControl.Height = this.DisplayRectangle.Height - 2 * BorderSize;

            control.Left = this.DisplayRectangle.Left + BorderSize;
            control.Top = this.DisplayRectangle.Top + BorderSize;
            // Width leaves room for the scroll bar plus a border on each side and one between
            // them, all zero with the default border of 0 here.
            control.Width = this.DisplayRectangle.Width - 3 * BorderSize - VerticalScrollBarWidth;
            control.Height = this.DisplayRectangle.Height - 2 * BorderSize;
        }
        /// <summary>
        /// Redraw the control layer in a horizontal orientation.
        /// </summary>
        private void ResizeHorizontally() {
            Control control = Container.Controls[0];
            Control scrollBarControl = Container.Controls[1];

            scrollBarControl.Left = this.DisplayRectangle.Left + BorderSize;
            scrollBarControl.Top = this.DisplayRectangle.Bottom - BorderSize - HorizontalScrollBarHeight;
            scrollBarControl.Width = this.DisplayRectangle.Width - 2 * BorderSize;
            scrollBarControl.Height = HorizontalScrollBarHeight;

            control.Left = this.DisplayRectangle.Left + BorderSize;
            control.Top = this.DisplayRectangle.Top + BorderSize;
            control.Width = this.DisplayRectangle.Width - 2 * BorderSize;
            // Height leaves room for the scroll bar plus three borders, matching the vertical
            // case.
            control.Height = this.DisplayRectangle.Height - 3 * BorderSize - HorizontalScrollBarHeight;
        }
    }
    /// <summary>
    /// Control layer that divides available space into a fixed top portion, and a remaining bottom portion.
    /// </summary>
    internal class FixedTopControlLayerOuter : ControlLayerOuter {
        /// <summary>
        /// The fixed size of the top control.
        /// </summary>
        private int _fixedSize;

        /// <summary>
        /// Create a control layer that divides available space into a fixed top portion, and a remaining bottom portion.
        /// </summary>
        /// <param name="container">The control container.  This layer requires that two controls already exist within the container.
        /// The first control is placed within the fixed top portion, and the second is placed within the remaining bottom portion.</param>
        /// <param name="fixedSize">The fixed size of the top control.</param>
        internal FixedTopControlLayerOuter(Control container, int fixedSize)
            : base(container) {
            _fixedSize = fixedSize;
            Resize();
        }
        /// <summary>
        /// Redraw the control layer.
        /// </summary>
        protected override void Resize() {
            // Both fixed edge layers require at least two controls; the first is always the
            // content, the second its partner.
            Control firstControl = Container.Controls[0];
            Control secondControl = Container.Controls[1];

            firstControl.Left = this.DisplayRectangle.Left + BorderSize;
            firstControl.Top = this.DisplayRectangle.Top + BorderSize;
            firstControl.Width = this.DisplayRectangle.Width - 2 * BorderSize;
            firstControl.Height = _fixedSize;

            secondControl.Left = firstControl.Left;
            secondControl.Top = firstControl.Bottom + BorderSize;
            secondControl.Width = firstControl.Width;
            // The remaining height subtracts the fixed part and three borders: height 300, fixed
            // 50, border 8 gives 226.
            secondControl.Height = this.DisplayRectangle.Height - _fixedSize - 3 * BorderSize;
        }
    }
    /// <summary>
    /// Control layer that divides available space into a fixed bottom portion, and a remaining top portion.
    /// </summary>
    internal class FixedBottomControlLayerOuter : ControlLayerOuter {
        /// <summary>
        /// The fixed size of the bottom control.
        /// </summary>
        private int _fixedSize;

        /// <summary>
        /// Create a control layer that divides available space into a fixed bottom portion, and a remaining top portion.
        /// </summary>
        /// <param name="container">The control container.  This layer requires that two controls already exist within the container.
        /// The first control is placed within the remaining top portion, and the second is placed within the fixed bottom portion.</param>
        /// <param name="fixedSize">The fixed size of the bottom control.</param>
        internal FixedBottomControlLayerOuter(Control container, int fixedSize)
            : base(container) {
            _fixedSize = fixedSize;
            Resize();
        }
        /// <summary>
        /// Redraw the control layer.
        /// </summary>
        protected override void Resize() {
            Control firstControl = Container.Controls[0];
            Control secondControl = Container.Controls[1];

            secondControl.Left = this.DisplayRectangle.Left + BorderSize;
            // The bottom control is anchored up from the bottom edge, so it stays in place as the
            // height changes.
            secondControl.Top = this.DisplayRectangle.Bottom - BorderSize - _fixedSize;
            secondControl.Width = this.DisplayRectangle.Width - 2 * BorderSize;
            secondControl.Height = _fixedSize;

            firstControl.Left = secondControl.Left;
            firstControl.Top = this.DisplayRectangle.Top + BorderSize;
            firstControl.Width = secondControl.Width;
            firstControl.Height = this.DisplayRectangle.Height - _fixedSize - 3 * BorderSize;
        }
    }
    /// <summary>
    /// Control layer that divides available space into a fixed left portion, and a remaining right portion.
    /// </summary>
    internal class FixedLeftControlLayerOuter : ControlLayerOuter {
        /// <summary>
        /// The fixed size of the left control.
        /// </summary>
        private int _fixedSize;

        /// <summary>
        /// Create a control layer that divides available space into a fixed left portion, and a remaining right portion.
        /// </summary>
        /// <param name="container">The control container.  This layer requires that two controls already exist within the container.
        /// The first control is placed within the fixed left portion, and the second is placed within the remaining right portion.</param>
        /// <param name="fixedSize">The fixed size of the left control.</param>
        internal FixedLeftControlLayerOuter(Control container, int fixedSize)
            : base(container) {
            _fixedSize = fixedSize;
            Resize();
        }
        /// <summary>
        /// Redraw the control layer.
        /// </summary>
        protected override void Resize() {
            Control firstControl = Container.Controls[0];
            Control secondControl = Container.Controls[1];

            firstControl.Left = this.DisplayRectangle.Left + BorderSize;
            firstControl.Top = this.DisplayRectangle.Top + BorderSize;
            firstControl.Width = _fixedSize;
            firstControl.Height = this.DisplayRectangle.Height - 2 * BorderSize;

            secondControl.Left = firstControl.Right + BorderSize;
            secondControl.Top = firstControl.Top;
            // The remaining width subtracts the fixed part and three borders: width 400, fixed
            // 100, border 8 gives 276.
            secondControl.Width = this.DisplayRectangle.Width - _fixedSize - 3 * BorderSize;
            secondControl.Height = firstControl.Height;
        }
    }
    /// <summary>
    /// Control layer that divides available space into a fixed right portion, and a remaining left portion.
    /// </summary>
    internal class FixedRightControlLayerOuter : ControlLayerOuter {
        /// <summary>
        /// The fixed size of the right control.
        /// </summary>
        private int _fixedSize;

        /// <summary>
        /// Create a control layer that divides available space into a fixed right portion, and a remaining left portion.
        /// </summary>
        /// <param name="container">The control container.  This layer requires that two controls already exist within the container.
        /// The first control is placed within the remaining left portion, and the second is placed within the fixed right portion.</param>
        /// <param name="fixedSize">The fixed size of the right control.</param>
        internal FixedRightControlLayerOuter(Control container, int fixedSize)
            : base(container) {
            _fixedSize = fixedSize;
            Resize();
        }
        /// <summary>
        /// Redraw the control layer.
        /// </summary>
        protected override void Resize() {
            Control firstControl = Container.Controls[0];
            Control secondControl = Container.Controls[1];

            // The right control is anchored in from the right edge, so it stays in place as the
            // width changes.
            secondControl.Left = this.DisplayRectangle.Right - BorderSize - _fixedSize;
            secondControl.Top = this.DisplayRectangle.Top + BorderSize;
            secondControl.Width = _fixedSize;
            secondControl.Height = this.DisplayRectangle.Height - 2 * BorderSize;

            firstControl.Left = this.DisplayRectangle.Left + BorderSize;
            firstControl.Top = secondControl.Top;
            firstControl.Width = this.DisplayRectangle.Width - _fixedSize - 3 * BorderSize;
            firstControl.Height = secondControl.Height;
        }
    }
    /// <summary>
    /// Control layer in which all controls within the container share the same space.
    /// When a control is placed within the container, it is resized to fill the entire 
    /// container area.
    /// </summary>
    internal class SharedControlLayerOuter : ControlLayerOuter {
        /// <summary>
        /// Create a shared control layout, in which all controls within the same 
        /// container share the same space - that is, when a control is placed within the
        /// container, it is resized to fill the entire container area.
        /// </summary>
        /// <param name="container">The control container.</param>
        internal SharedControlLayerOuter(Control container)
            : base(container) {
            Resize();
        }
        /// <summary>
        /// Resize the control layer.
        /// </summary>
        protected override void Resize() {
            // Every control gets the full display rectangle, with no border, so they overlap and
            // visibility decides which one shows.
            foreach (Control control in Container.Controls) {
                control.Left = DisplayRectangle.Left;
                control.Top = DisplayRectangle.Top;
                control.Width = DisplayRectangle.Width;
                control.Height = DisplayRectangle.Height;
            }
        }
    }
}
