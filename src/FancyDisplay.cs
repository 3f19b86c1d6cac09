/*
 * Plays a looping sequence of FancyAction animations, each shown for its own duration. AddAction
 * fills two parallel lists, actions and durations, that share indexes. A timer ticking eight times
 * a second counts down the current action's remaining time, moves to the next action once it runs
 * out, wrapping to the first, and invalidates the control. OnPaint turns the time used into a
 * fraction and has the current action draw on an off-screen bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace Ixronex.Common
{
	internal class FancyDisplay : UserControl
	{
		const int FramesPerSecond = 8;

		Timer _timer;
		private TimeSpan _timeRemaining = new TimeSpan();
		private int _currentIndex = -1;
		private IList<FancyAction> _actionList;
		private IList<TimeSpan> _timeList;

		public FancyDisplay()
		{
			_actionList = new List<FancyAction>();
			_timeList = new List<TimeSpan>();
			_timer = new Timer();
			_timer.Interval = 1000 / FramesPerSecond;
			_timer.Tick += new EventHandler(Timer_Tick);
			_timer.Enabled = true;
		}

		public void AddAction(FancyAction action, TimeSpan time)
		{
			_actionList.Add(action);
			_timeList.Add(time);
		}

		private FancyAction CurrentAction
		{
			get
			{
				// _currentIndex stays -1 until the first tick after an action is added.
				if (_actionList == null || _actionList.Count == 0 || _currentIndex == -1)
					return null;
				return _actionList[_currentIndex];
			}
		}

		private TimeSpan TimeRemaining
		{
			get
			{
				return _timeRemaining;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// While an action is current, OnPaint fills the whole area itself, so the background
			// is not painted twice.
			if (this.CurrentAction == null)
				base.OnPaintBackground(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.CurrentAction == null)
				return;

			Image image = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
			Graphics graphics = Graphics.FromImage(image);
			Rectangle actionRect = new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
			using (Brush backBrush = new SolidBrush(this.BackColor))
			{
				graphics.FillRectangle(backBrush, actionRect);
			}
			// Example: a 2 s action with 0.5 s left gives 1 - 0.5 / 2 = 0.75.
			double percent = 1.0 - ((double)this.TimeRemaining.Ticks / (double)_timeList[_currentIndex].Ticks);
			this.CurrentAction.OnPaint(graphics, actionRect, percent);
			e.Graphics.DrawImage(image, this.ClientRectangle.Left, this.ClientRectangle.Top);
			graphics.Dispose();
			image.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_timer.Dispose();
			base.Dispose(disposing);
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			if (_actionList.Count == 0)
				return;
			_timeRemaining -= new TimeSpan(TimeSpan.TicksPerSecond / FramesPerSecond);
			if (_timeRemaining.Ticks <= 0)
			{
				// _timeRemaining starts at zero, so the first tick with an action moves the index
				// from -1 to 0.
				_currentIndex++;
				if (_currentIndex >= _actionList.Count)
					_currentIndex = 0;
				_timeRemaining = _timeList[_currentIndex];
			}
			this.Invalidate();
		}
	}
}
