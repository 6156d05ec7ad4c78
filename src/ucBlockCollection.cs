using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zaltevo.EasyView.Controls
{
	/// <summary>
	/// The strip of time blocks under the time line: one ucBlock per TimeBlock, placed for the
	/// shown range.
	/// </summary>
	public class ucBlockCollection : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private TimeSpan m_MinTimeInterval;
		private TimeSpan m_MaxTimeInterval;
		private TimeBlock[] m_TimeIntervals = new TimeBlock[0];
		private bool m_Gradient = false;
		private int m_MarkerX = 0;

		#region Definations
		public delegate void delegateMouseDown(object sender, MouseEventArgs e);
		public event delegateMouseDown mouseDown;

		public delegate void delegateMouseMove(object sender, MouseEventArgs e);
		public event delegateMouseMove mouseMove;

		public delegate void delegateMouseUp(object sender, MouseEventArgs e);
		public event delegateMouseUp mouseUp;
		#endregion

		#region Propties
		/// <summary>
		/// Start of the shown range
		/// </summary>
		public TimeSpan MinTimeInterval
		{
			get { return m_MinTimeInterval; }
			set { m_MinTimeInterval = value; }
		}

		/// <summary>
		/// End of the shown range
		/// </summary>
		public TimeSpan MaxTimeInterval
		{
			get { return m_MaxTimeInterval; }
			set { m_MaxTimeInterval = value; }
		}

		/// <summary>
		/// Length of the shown range
		/// </summary>
		public TimeSpan TimeRange
		{
			get { return m_MaxTimeInterval - m_MinTimeInterval; }
		}

		/// <summary>
		/// The blocks shown; setting it replaces the block controls, one per TimeBlock.
		/// </summary>
		public TimeBlock[] TimeIntervals
		{
			get { return m_TimeIntervals; }
			set
			{
				m_TimeIntervals = value;
				for (int i = this.Controls.Count - 1; i >= 0; i--)
					this.Controls[i].Dispose();
				foreach (TimeBlock aTimeBlock in m_TimeIntervals)
				{
					ucBlock aBlock = new ucBlock();
					aBlock.Gradient = m_Gradient;
					aBlock.Tag = aTimeBlock;
					aBlock.MouseDown += new MouseEventHandler(this.aBlock_MouseDown);
					aBlock.MouseMove += new MouseEventHandler(this.aBlock_MouseMove);
					aBlock.MouseUp += new MouseEventHandler(this.aBlock_MouseUp);
					this.Controls.Add(aBlock);
				}
				RefreshControls();
			}
		}

		/// <summary>
		/// Gradient fill of the blocks, handed to every block
		/// </summary>
		public bool Gradient
		{
			get { return m_Gradient; }
			set
			{
				m_Gradient = value;
				foreach (ucBlock aBlock in this.Controls)
					aBlock.Gradient = value;
			}
		}

		/// <summary>
		/// Time of day at the marker line last drawn
		/// </summary>
		public TimeSpan Value
		{
			get { return new TimeSpan(m_MinTimeInterval.Ticks + m_MarkerX * TimeRange.Ticks / this.Width); }
		}
		#endregion

		public ucBlockCollection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Places each block for the shown range and the width, cut to the strip. A block
		/// outside the range is left with no width.
		/// </summary>
		public void RefreshControls()
		{
			long aRange = TimeRange.Ticks;
			// Nothing can be placed before a range is set (the designer's is 00:00 to 00:00).
			if (aRange <= 0)
				return;
			foreach (ucBlock aBlock in this.Controls)
			{
				TimeBlock aTimeBlock = (TimeBlock)aBlock.Tag;
				long aStart = aTimeBlock.StartTime.TimeOfDay.Ticks - m_MinTimeInterval.Ticks;
				long aEnd = aStart + aTimeBlock.Duration.TimeOfDay.Ticks;
				int aLeft = (int)(Math.Max(aStart, 0) * this.Width / aRange);
				int aRight = (int)(Math.Min(aEnd, aRange) * this.Width / aRange);
				aBlock.Bounds = new Rectangle(aLeft, 0, Math.Max(aRight - aLeft, 0), this.Height);
			}
		}

		/// <summary>
		/// Draws the marker line on the strip and on each block it crosses, and removes it from
		/// the blocks it no longer crosses.
		/// </summary>
		public void DrawLine(Pen MarkerPen, Point Start, Point End)
		{
			m_MarkerX = Start.X;
			Graphics aGraph = this.CreateGraphics();
			aGraph.DrawLine(MarkerPen, Start, End);
			aGraph.Dispose();
			foreach (ucBlock aBlock in this.Controls)
			{
				if (Start.X >= aBlock.Left && Start.X < aBlock.Right)
					aBlock.MakerCreate(MarkerPen, new Point(Start.X - aBlock.Left, Start.Y - aBlock.Top), new Point(End.X - aBlock.Left, End.Y - aBlock.Top));
				else
					aBlock.MarkerDispose();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			RefreshControls();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (mouseDown != null)
				mouseDown(this, e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (mouseMove != null)
				mouseMove(this, e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (mouseUp != null)
				mouseUp(this, e);
		}

		/// <summary>
		/// A block's mouse event in the strip's coordinates
		/// </summary>
		private MouseEventArgs ToStrip(object Block, MouseEventArgs e)
		{
			Control aBlock = (Control)Block;
			return new MouseEventArgs(e.Button, e.Clicks, e.X + aBlock.Left, e.Y + aBlock.Top, e.Delta);
		}

		private void aBlock_MouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(ToStrip(sender, e));
		}

		private void aBlock_MouseMove(object sender, MouseEventArgs e)
		{
			OnMouseMove(ToStrip(sender, e));
		}

		private void aBlock_MouseUp(object sender, MouseEventArgs e)
		{
			OnMouseUp(ToStrip(sender, e));
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "ucBlockCollection";
			this.Size = new System.Drawing.Size(349, 37);
		}
		#endregion
	}
}
