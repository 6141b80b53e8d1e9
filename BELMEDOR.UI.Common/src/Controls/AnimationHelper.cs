using System;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Helper class to animate the size of a specified control.
	/// </summary>
	public class AnimationHelper
	{
		private enum AnimationDirection
		{
			Collapse,
			Expand
		};

		// Animation increment or decrement values
		private int								valueInterval = 5;
		/// <summary>
		/// The timer period is in milliseconds. Each tick moves the width and height by
		/// ValueInterval pixels.
		/// </summary>
		private int								timerInterval = 1;

		// Target control, which is being animated
		private Control							targetControl;

		// Current width and height of the target control
		private int								currentWidth;
		private int								currentHeight;

		// Ending width and height of the target control
		private int								endingWidth;
		private int								endingHeight;


		// Time to control the animation
		private Timer							timer;

		// Direction for width and height animation
		private AnimationDirection				widthDirection;
		private AnimationDirection				heightDirection;

		#region Events

		public event EventHandler				AnimationStopped;

		#endregion

		public AnimationHelper()
		{			
			MyInitializeComponent();
		}

		public AnimationHelper(int timerInterval)
		{
			this.timerInterval = timerInterval;
			MyInitializeComponent();
		}

		private void MyInitializeComponent()
		{
			this.timer = new Timer();
			timer.Interval = timerInterval;

		}		

		public int TimerInterval
		{
			get{return timerInterval;}
			set
			{
				timerInterval = value;
				// The running timer is updated too, so a change takes effect during an animation.
				timer.Interval = value;
			}
		}

		public int ValueInterval
		{
			get{return valueInterval;}
			set{valueInterval = value;}
		}

		/// <summary>
		/// Method to start the animation of the control size with using values
		/// specified for width and height.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="endingWidth"></param>
		/// <param name="endingHeight"></param>
		public void StartAnimation(Control control, int endingWidth, int endingHeight)
		{
            // A zero target width or height is ignored, and the control keeps its size.
            if (endingWidth == 0 || endingHeight == 0)
                return;

			// Cache the values
			this.targetControl = control;
			this.endingWidth = endingWidth;
			this.endingHeight = endingHeight;

			this.currentWidth = control.Width;
			this.currentHeight = control.Height;			

			// Nothing starts when the control is already at the target size, so AnimationStopped
			// is not raised in that case.
			if((currentWidth == this.endingWidth) &&
				(currentHeight == this.endingHeight))
				return;
			

			// Calculate the animation direction
			widthDirection =  currentWidth > this.endingWidth? AnimationDirection.Collapse : AnimationDirection.Expand;
			heightDirection =  currentHeight > this.endingHeight? AnimationDirection.Collapse : AnimationDirection.Expand;



			// Prevent any other logic from engaging during the UI animation
			targetControl.SuspendLayout();

			// Start the timer to control the animation
			timer.Tick -= new EventHandler(timer_Tick);
			timer.Tick += new EventHandler(timer_Tick);

			// Child controls are hidden while the size changes. They are shown again when the
			// animation ends.
			MakeControlsVisible(false);

			timer.Start();
			
			// Force the panel to repaint
			targetControl.Invalidate();		
		}

  
		/// <summary>
		/// Timer's tick event handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timer_Tick(object sender, EventArgs e)
		{
			// Check width of the control and calculate
			// the necessary size and dimension based 
			// on the draw interval
			if(currentWidth != endingWidth)
			{
				currentWidth = ProcessValue(currentWidth, endingWidth, widthDirection);
				targetControl.Width = currentWidth;
			}

			// Check height of the control and calculate
			// the necessary size and dimension based 
			// on the draw interval
			if(currentHeight != endingHeight)
			{
				currentHeight = ProcessValue(currentHeight, endingHeight, heightDirection);
				targetControl.Height = currentHeight;
			}

			// Check if we have reach end of animation process
			if(currentWidth == endingWidth &&
				currentHeight == endingHeight)
			{
				MakeControlsVisible(true);

				// Force the target control to repaint
				targetControl.Invalidate();

				// Stop the timer
				timer.Stop();
				

				// Now we can perform the normal layout update
				targetControl.ResumeLayout();

				// Fire the event to inform the animation
				// has stopped
                if (AnimationStopped != null)
                    AnimationStopped(targetControl, new EventArgs());
			}

			
			// Force the target control to repaint
			targetControl.Invalidate();
		}

        private int ProcessValue(int currentValue, int endingValue, AnimationDirection direction)
        {
            // Each step is clamped at the target so the value never overshoots it. For example,
            // going from 100 to 88 in steps of 5 gives 95, 90, then 88.
            if (direction == AnimationDirection.Collapse)
            {
                currentValue -= valueInterval;
                currentValue = Math.Max(currentValue, endingValue);
            }
            else
            {
                currentValue += valueInterval;
                currentValue = Math.Min(currentValue, endingValue);
            }

            return currentValue;
        }

        /// <summary>
        /// Method to make all child controls visible.
        /// This is necessry to solve Second screen animation issue
        /// </summary>
        /// <param name="visibleFlag"></param>
        private void MakeControlsVisible(bool visibleFlag)
        {
            foreach (Control control in this.targetControl.Controls)
            {
                control.Visible = visibleFlag;
            }
        }
    }
}
