using System.Drawing;

namespace Ixronex.Common
{
	/// <summary>
	/// One timed effect; FancyDisplay passes a percent that starts at 0 and rises toward 1 as the
	/// action's time runs out.
	/// </summary>
	abstract class FancyAction
	{
		/// <param name="rectangle">Coordinates of the area where action should be drawn.</param>
		/// <param name="percent">Relative position in the time of this action for which it is being rendered.</param>
		public abstract void OnPaint(Graphics graphics, Rectangle rectangle, double percent);
	}
}
