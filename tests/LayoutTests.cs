/*
 * Checks where each ControlLayerOuter type puts a container's children, building a fresh 400 by
 * 300 panel per case and constructing the layer on it, which lays the children out at once. The
 * grid, natural and fixed cases leave an 8-pixel margin on every side and 8 pixels between cells.
 * The shared and scroll bar cases use no margin. The group box and splitter layers move the
 * children into a control they add. The last two tests check that margins count from a container's
 * DisplayRectangle, and that a splitter keeps a position the user moved it to.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common;

public class LayoutTests
{
	/// <summary>A 400 by 300 panel holding count panels.</summary>
	private static Panel Container(int count)
	{
		Panel panel = new Panel();
		panel.Size = new Size(400, 300);
		for (int i = 0; i < count; i++)
		{
			panel.Controls.Add(new Panel());
		}
		return panel;
	}

	private static Rectangle[] Bounds(Control container)
	{
		return container.Controls.Cast<Control>().Select(c => c.Bounds).ToArray();
	}

	[Fact]
	public void EachLayerPlacesTheContainersControls()
	{
		Panel p = Container(4);
		new GridControlLayerOuter(p, 2, 2);
		// In a 2 by 2 grid each cell is (400 - 24) / 2 = 188 wide and (300 - 24) / 2 = 138 high,
		// so the fourth child starts at 8 + 188 + 8 = 204 and 8 + 138 + 8 = 154.
		Assert.Equal(new Rectangle(204, 154, 188, 138), p.Controls[3].Bounds);

		p = Container(2);
		new VariableGridControlLayerOuter(p, new[] { 0.25, 0.75 }, new[] { 1.0 });
		// The row fractions split the 276 free pixels into 69 and 207, so the second row starts at
		// 8 + 69 + 8 = 85. The single column takes the full 384.
		Assert.Equal(new[] { new Rectangle(8, 8, 384, 69), new Rectangle(8, 85, 384, 207) }, Bounds(p));

		p = Container(2);
		new NaturalControlLayerOuter(p, true, 40);
		// With true, the given 40 is the first child's height, and the second child fills the rest
		// from 8 + 40 + 8 = 56 down to the bottom margin, 236 high. With false the same happens
		// across, 60 wide.
		Assert.Equal(new[] { new Rectangle(8, 8, 384, 40), new Rectangle(8, 56, 384, 236) }, Bounds(p));
		p = Container(2);
		new NaturalControlLayerOuter(p, false, 60);
		Assert.Equal(new[] { new Rectangle(8, 8, 60, 284), new Rectangle(76, 8, 316, 284) }, Bounds(p));

		p = Container(2);
		new FixedTopControlLayerOuter(p, 50);
		// The fixed side gets exactly 50 or 100 pixels and the other child gets the rest; in the
		// bottom case the fixed child starts at 300 - 8 - 50 = 242.
		Assert.Equal(new[] { new Rectangle(8, 8, 384, 50), new Rectangle(8, 66, 384, 226) }, Bounds(p));
		p = Container(2);
		new FixedBottomControlLayerOuter(p, 50);
		Assert.Equal(new[] { new Rectangle(8, 8, 384, 226), new Rectangle(8, 242, 384, 50) }, Bounds(p));
		p = Container(2);
		new FixedLeftControlLayerOuter(p, 100);
		Assert.Equal(new[] { new Rectangle(8, 8, 100, 284), new Rectangle(116, 8, 276, 284) }, Bounds(p));
		p = Container(2);
		new FixedRightControlLayerOuter(p, 100);
		Assert.Equal(new[] { new Rectangle(8, 8, 276, 284), new Rectangle(292, 8, 100, 284) }, Bounds(p));

		p = Container(2);
		new SharedControlLayerOuter(p);
		// No margins here: each of the two children gets the whole container.
		Assert.Equal(new[] { new Rectangle(0, 0, 400, 300), new Rectangle(0, 0, 400, 300) }, Bounds(p));

		int bar = SystemInformation.VerticalScrollBarWidth;
		p = Container(2);
		new ScrollBarControlLayerOuter(p, Orientation.Vertical);
		// The bar's width comes from the system, so the expected bounds are computed from it, with
		// the bar on the right edge.
		Assert.Equal(new[] { new Rectangle(0, 0, 400 - bar, 300), new Rectangle(400 - bar, 0, bar, 300) }, Bounds(p));

		p = Container(1);
		Control child = p.Controls[0];
		new GroupBoxControlLayerOuter(p, "Group");
		GroupBox group = (GroupBox)p.Controls[0];
		Assert.Equal(new Rectangle(0, 0, 400, 300), group.Bounds);
		// The group box takes the original child as its own, replacing it in the container, and
		// sizes it to the box's DisplayRectangle.
		Assert.Same(group, child.Parent);
		Assert.Equal(group.DisplayRectangle, child.Bounds);

		foreach (bool vertical in new[] { true, false })
		{
			p = Container(2);
			Control first = p.Controls[0];
			if (vertical)
			{
				new VerticalSplitterControlLayerOuter(p, 0.25, 0.1, 0.9);
			}
			else
			{
				new HorizontalSplitterControlLayerOuter(p, 0.25, 0.1, 0.9);
			}
			// Single fails unless the container now holds only the SplitContainer, with the first
			// child moved into Panel1.
			SplitContainer split = (SplitContainer)p.Controls.Cast<Control>().Single();
			Assert.Same(split.Panel1, first.Parent);
			Assert.Equal(vertical ? Orientation.Vertical : Orientation.Horizontal, split.Orientation);
			// 94 and 69 are a quarter of 376 and 276, which are 400 and 300 less 24.
			Assert.Equal(vertical ? 94 : 69, split.SplitterDistance);
		}
	}

	[Fact]
	public void LayersStartInsideAContainersDisplayRectangle()
	{
		Form form = new Form();
		form.ClientSize = new Size(400, 300);
		GroupBox group = new ControlFactory(form).CreateGroupBox("Group");
		group.Size = new Size(300, 200);
		Rectangle display = group.DisplayRectangle;
		// Guards the test: with a zero origin, layouts that count from the display rectangle and
		// layouts that count from 0, 0 could not be told apart.
		Assert.NotEqual(Point.Empty, display.Location);
		Point inside = new Point(display.X + 8, display.Y + 8);

		group.Controls.Add(new Panel());
		new GridControlLayerOuter(group, 1, 1);
		// Each layer places its one child at the display rectangle's origin plus the 8-pixel
		// margin, not at 8, 8.
		Assert.Equal(inside, group.Controls[0].Location);
		new VariableGridControlLayerOuter(group, new[] { 1.0 }, new[] { 1.0 });
		Assert.Equal(inside, group.Controls[0].Location);
		new NaturalControlLayerOuter(group, true);
		Assert.Equal(inside, group.Controls[0].Location);
		new NaturalControlLayerOuter(group, false);
		Assert.Equal(inside, group.Controls[0].Location);
	}

	[Fact]
	public void SplitterKeepsWhereTheUserLeftItOnTheNextLayout()
	{
		Panel p = Container(2);
		VerticalSplitterControlLayerOuter layer = new VerticalSplitterControlLayerOuter(p, 0.25, 0.1, 0.9);
		SplitContainer split = (SplitContainer)p.Controls[0];
		split.SplitterDistance = 200;
		// The handler is called as a drag would raise it. The later Resize must leave 200 rather
		// than going back to the 0.25 fraction, which gave 94.
		Ui.Call(layer, "SplitContainer_SplitterMoved", split, new SplitterEventArgs(0, 0, 200, 0));
		Ui.Call(layer, "Resize");
		Assert.Equal(200, split.SplitterDistance);
	}
}
