/*
 * A block-shaped control that paints its own client area and can draw one straight marker line
 * over it. Painting, resizing and creating or removing the marker all call UpdateRectangle, which
 * draws through CreateGraphics rather than the paint event's Graphics. With Gradient set, a path
 * gradient blends from ForeColor at the centre to the Colors array at the edges; otherwise the
 * control is filled solid green. Changing Gradient or Colors does not redraw by itself; the next
 * paint, resize or marker call shows the change.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zaltevo.EasyView.Controls
{
	/// <summary>
	/// Summary description for ucBlock.
	/// </summary>
	public class ucBlock : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool m_Gradient = false;
        /// <summary>
        /// Defaults to a single opaque white, so the gradient always has at least one surround
        /// colour.
        /// </summary>
        private Color[] m_Colors = new Color[]{ Color.FromArgb(255, 255, 255, 255) };
		private BlockMarker m_BlockMarker = null;
		
		#region Propties

		public bool Gradient
		{
			get { return m_Gradient; }
			set { m_Gradient = value; }
		}

		public System.Drawing.Color[] Colors
		{
			get	{ return m_Colors; }
			set 
			{ 
				m_Colors = value; 
				// An empty array is replaced by one opaque white, keeping the same single-colour
				// default.
				if (m_Colors.Length == 0)
				{
					ArrayList aColorList = new ArrayList();
					aColorList.Add(Color.FromArgb(255, 255, 255, 255));
					m_Colors = (Color[])aColorList.ToArray(typeof(Color));
				}
			}
		}
		#endregion

		public ucBlock()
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

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
			UpdateRectangle();
        }

        protected override void OnResize(EventArgs e)
        {			
			base.OnResize (e);
            UpdateRectangle();
        }

		public void MakerCreate(Pen MarkerPen, Point Start, Point End)
		{
			// Replaces any earlier marker and redraws at once, so only one line is ever shown.
			m_BlockMarker = new BlockMarker(MarkerPen, Start, End);
			UpdateRectangle();
		}

		public void MarkerDispose()
		{
			m_BlockMarker = null;
			// The redraw refills the block, which erases the line that was drawn before.
			UpdateRectangle();
		}
        
        private void UpdateRectangle()
		{
			Rectangle aRect = this.ClientRectangle;
			// Skips painting when the client area has no width or height, for example while the
			// control is minimised.
			if (aRect.Width <= 0 || this.ClientRectangle.Height <= 0)
				return;
			try
			{
				if (m_Gradient)
				{
					System.Drawing.Drawing2D.GraphicsPath aPath = new System.Drawing.Drawing2D.GraphicsPath();
					Rectangle aRectangle = this.ClientRectangle;
					// The gradient area is inset one pixel on the left and right. A 48-pixel-wide
					// control gives X = 1 and width 46, and the width never drops below 1.
					aRectangle.Width = aRectangle.Width - 2;
					if (aRectangle.Width < 1)
						aRectangle.Width = 1;
					aRectangle.Location = new Point(aRectangle.X + 1, aRectangle.Y);
					aPath.AddRectangle(aRectangle);
	                            
					// Use path to make gradient self.
					System.Drawing.Drawing2D.PathGradientBrush aBrush = new System.Drawing.Drawing2D.PathGradientBrush(aPath);
					// Make the center the ForeColor property value.
					aBrush.CenterColor = Color.FromArgb(this.ForeColor.A, this.ForeColor.R, this.ForeColor.G, this.ForeColor.B);
					
					// A horizontal focus scale of zero collapses the centre-colour focus to a
					// vertical line.
					PointF aFocusPoint = new PointF(0.0f, aRectangle.Height);
					aBrush.FocusScales = aFocusPoint;
					//Set the surrounding color to the Colors property.
					aBrush.SurroundColors = m_Colors;
	                            
					//Get a graphics object for the block.
					Graphics aGraph = this.CreateGraphics();
					aGraph.FillRectangle(aBrush, aRectangle);
					
					// The marker is drawn after the fill so it stays on top.
					if (m_BlockMarker != null)
					{
						aGraph.DrawLine(m_BlockMarker.BlockPen, m_BlockMarker.Start, m_BlockMarker.End);
					}
	                                
					// Finish up.
					aGraph.Dispose();
					aBrush.Dispose();
					aPath.Dispose();
				}
				else
				{
					SolidBrush aBrush = new SolidBrush(Color.Green);
					Graphics aGraph = this.CreateGraphics();
					// The solid branch fills the whole control with green and ignores ForeColor
					// and Colors.
					aGraph.FillRectangle(aBrush, new Rectangle(0,0, this.Width, this.Height));
					aBrush.Dispose();
					if (m_BlockMarker != null)
					{
						aGraph.DrawLine(m_BlockMarker.BlockPen, m_BlockMarker.Start, m_BlockMarker.End);
					}
					aGraph.Dispose();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
            
		}
 

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.MediumSeaGreen;
			this.DockPadding.All = 2;
			this.Name = "ucBlock";
			this.Size = new System.Drawing.Size(48, 40);
		}
		#endregion
	}
}
