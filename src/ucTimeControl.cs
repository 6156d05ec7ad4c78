/*
 * Shows a time-of-day strip with a draggable marker: a transparent panel fills the upper area for
 * the marker line, tick marks and time label, and the block strip docked at the bottom shows the
 * time blocks and receives the same line. Pressing the left button over either part starts
 * marking, each move redraws the marker at the cursor and raises eventTimeSet with the time under
 * it, and releasing raises eventTimeStart. A right click switches between the whole day and the
 * hour around the marker. SetTimeMarker maps a time to a pixel, the reverse of the pixel-to-time
 * step in DrawMarker. Disabling the control greys its colours, and BlockMarker keeps its own copy
 * of a pen and two points.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Zaltevo.EasyView.Controls
{
    /// <summary>
    /// TimeControl defenition
    /// </summary>
    public class ucTimeControl : UserControl
    {

        /// <summary>
        /// Holds the visible time window (MinTimeInterval to MaxTimeInterval) that every
        /// pixel-to-time and time-to-pixel conversion in this class is scaled against.
        /// </summary>
        ucBlockCollection ucBlockCollection1;
        /// <summary>
        /// The three m_Default values are captured in Load and restored by EnabledChanged when the
        /// control is enabled again.
        /// </summary>
        private Color m_DefaultMarkerColor;
        private Color m_DefaultTickColor;
        private Color m_DefaultForeColor;
        private Color m_MarkerColor = Color.Red;
        private Color m_TickColor = Color.Blue;
        #region Private Fields
        private TimeSpan m_TimeAtMarker;
        private TimeSpan m_TimeInterval;//Equivalent to ucBlockCollection1.MaxTimeInterval.Ticks- ucBlockCollection1.MinTimeInterval
        /// <summary>
        /// True from a left-button press until the button is released or focus leaves; it gates
        /// mouse moves and blocks SetTimeMarker.
        /// </summary>
        private bool m_MarkEnable;
        private bool m_TimeZoom;
        private DashStyle m_MarkerDashStyle;
        private float m_MarkerWidth = 1;
        private bool m_ShowTimeAtMarker = true;
        private bool m_WithInTimeBlock;
        /// <summary>
        /// Set when a drag leaves the client area, so the first move back inside raises mouseEnter
        /// once.
        /// </summary>
        private bool m_MouseLeave;
        #endregion

        #region Definations
        /// <summary>
        /// TimeSet's delegate defination
        /// </summary>
        public delegate void delegateTimeSet(TimeSpan MarkTime);
        /// <summary>
        /// Delegate is fired when time control starts using
        /// </summary>
        public delegate void delegateTimeStart(TimeSpan StartTime);


        /// <summary>
        /// Fired when time marker is moving
        /// </summary>
        public event delegateTimeSet eventTimeSet;
        /// <summary>
        /// Fires when the time control usage starts
        /// </summary>
        public event delegateTimeSet eventTimeStart;


        /// <summary>
        /// mouseLeave and mouseEnter are raised only from ucTimeControl_MouseMove, so only while
        /// marking is on.
        /// </summary>
        public delegate void delegateMouseLeave(object sender,MouseEventArgs e);
        public event delegateMouseLeave mouseLeave;

        public delegate void delegateMouseEnter(object sender, MouseEventArgs e);
        public event delegateMouseEnter mouseEnter;
        #endregion

        #region Public Properties
        /// <summary>
        /// To show/hide time related to marker position
        /// </summary>
        public bool ShowTimeAtMarker
        {
            set { m_ShowTimeAtMarker = value; }
            get { return m_ShowTimeAtMarker; }
        }

        private Panel panelMarker;

        /// <summary>
        /// Sets time marker position giving time interval
        /// </summary>
        public TimeSpan SetTimeMarker
        {
            set
            {
                // While the user drags, a pushed time is dropped, so it cannot pull the marker
                // away from the cursor.
                if (m_MarkEnable == true)
                    return;

                m_TimeAtMarker = value;

                // A time outside the window moves the window to the whole hour that holds it, e.g.
                // 09:20 while 10:00 to 11:00 is shown gives 09:00 to 10:00.
                if (m_TimeAtMarker > ucBlockCollection1.MaxTimeInterval || m_TimeAtMarker < ucBlockCollection1.MinTimeInterval)
                {
                    //Adjust Timeline
                    MinTimeInterval = new TimeSpan(m_TimeAtMarker.Hours, 0, 0);
                    MaxTimeInterval = MinTimeInterval.Add(new TimeSpan(1, 0, 0));
                    ucBlockCollection1.RefreshControls();
                }
                TimeSpan tsDuration = new TimeSpan(value.Ticks - ucBlockCollection1.MinTimeInterval.Ticks);
                // Pixel position is elapsed ticks scaled to the strip width, e.g. 30 minutes into
                // a one-hour window on a 349 pixel strip gives x = 174. An empty range (before
                // Load it is 00:00 to 00:00) leaves no elapsed ticks, so the marker goes to x = 0.
                m_XPos = m_TimeInterval.Ticks == 0 ? 0 : tsDuration.Ticks * ucBlockCollection1.Width / m_TimeInterval.Ticks;

                // The time is passed as Ts, so DrawMarker keeps the exact value instead of the one
                // rounded back from the pixel.
                DrawMarker((int)m_XPos, m_TimeAtMarker);
            }
        }

        public TimeSpan TimeAtMarker {
            get { return m_TimeAtMarker; }
        }
        /// <summary>
        /// Dash style of the time marker
        /// </summary>
        public DashStyle MarkerDashed
        {
            // Dash style, colour and width are read each time DrawMarker builds its pen, so a
            // change shows at the next redraw, not at once.
            set { m_MarkerDashStyle = value; }
            get { return m_MarkerDashStyle; }
        }
        /// <summary>
        /// Marker Color
        /// </summary>
        public Color MarkerColor
        {
            set { m_MarkerColor = value; }
            get { return m_MarkerColor; }
        }

        /// <summary>
        /// Color of the tick marks
        /// </summary>
        public Color TickColor
        {
            set { m_TickColor = value; }
            get { return m_TickColor; }
        }

        /// <summary>
        /// Thickness of the line
        /// </summary>
        public float MarkerWidth
        {
            set { m_MarkerWidth = value; }
            get { return m_MarkerWidth; }
        }

        /// <summary>
        /// Minimum time limit to show
        /// </summary>
        public TimeSpan MinTimeInterval
        {
            set
            {
                // Both setters recompute the span from the two current bounds, so setting Min then
                // Max, or Max then Min, ends with the same m_TimeInterval.
                ucBlockCollection1.MinTimeInterval = value;
                m_TimeInterval = new TimeSpan(ucBlockCollection1.MaxTimeInterval.Ticks - ucBlockCollection1.MinTimeInterval.Ticks);
            }
            get
            {
                return ucBlockCollection1.MinTimeInterval;
            }
        }

        /// <summary>
        /// Maximum time limit to show
        /// </summary>
        public TimeSpan MaxTimeInterval
        {
            set
            {
                 ucBlockCollection1.MaxTimeInterval = value;
               m_TimeInterval = new TimeSpan(ucBlockCollection1.MaxTimeInterval.Ticks - ucBlockCollection1.MinTimeInterval.Ticks);
            }
            get
            {
                return ucBlockCollection1.MaxTimeInterval;
            }
        }

        public TimeSpan Value
        {
            // Read straight from the block strip; it is separate from TimeAtMarker.
            get { return ucBlockCollection1.Value; }
        }

        public TimeBlock[] TimeIntervals
        {
            set
            {
                ucBlockCollection1.TimeIntervals = value;
            }
            get
            {
                return ucBlockCollection1.TimeIntervals;
            }
        }

        public bool Gradient
        {
            set
            {
                ucBlockCollection1.Gradient = value;
            }
            get { return ucBlockCollection1.Gradient; }
        }

        public bool WithInTimeBlock
        {
            get
            {
                m_WithInTimeBlock = false;
                // Bounds are compared as times of day and are exclusive, so a marker exactly on a
                // block's start or end counts as outside.
                foreach (TimeBlock tb in TimeIntervals)
                {
                    if (m_TimeAtMarker > tb.StartTime.TimeOfDay && m_TimeAtMarker < tb.StartTime.Add(tb.Duration.TimeOfDay).TimeOfDay)
                    {
                        m_WithInTimeBlock = true;
                        break;
                    }
                }
                return m_WithInTimeBlock;
            }
        }
        public bool TimeZoom
        {
            set
            {
                m_TimeZoom = value;
                if (m_TimeZoom)
                {
                    //Zoom in

                    ucBlockCollection1.MinTimeInterval = new TimeSpan(m_TimeAtMarker.Hours, 0, 0);
                    // For a marker at 14:37:10 this gives a 14:00 to 15:00 window; the % 24 turns
                    // hour 23's upper bound into 00:00.
                    ucBlockCollection1.MaxTimeInterval = new TimeSpan((m_TimeAtMarker.Hours + 1) % 24, 0, 0);
                    
                    m_TimeInterval = new TimeSpan(ucBlockCollection1.MaxTimeInterval.Ticks - ucBlockCollection1.MinTimeInterval.Ticks);
                    ucBlockCollection1.RefreshControls();
                    // Re-placing the marker converts the same time into the new scale; it does
                    // nothing if a drag is in progress.
                    SetTimeMarker = m_TimeAtMarker;
                }
                else
                {
                    //Zoom out
                    ucBlockCollection1.MinTimeInterval = new TimeSpan(0, 0, 0);
                    // The whole-day window ends at 23:59:59, not at 24:00.
                    ucBlockCollection1.MaxTimeInterval = new TimeSpan(23, 59, 59);
                    m_TimeInterval = new TimeSpan(ucBlockCollection1.MaxTimeInterval.Ticks - ucBlockCollection1.MinTimeInterval.Ticks);

                    ucBlockCollection1.RefreshControls();
                    SetTimeMarker = m_TimeAtMarker;
                }
            }
            get
            {
                return m_TimeZoom;
            }
        }
        #endregion

        public ucTimeControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (m_ShowTimeAtMarker)
            {
                // The strip's height is a quarter of the control's when the label is shown and a
                // half otherwise, e.g. 16 or 32 pixels for a 64 pixel control.
                ucBlockCollection1.Location = new Point(0, this.Height / 2);
                ucBlockCollection1.Size = new Size(this.Width, this.Height / 4);
            }
            else
            {
                ucBlockCollection1.Location = new Point(0, this.Height / 2);
                ucBlockCollection1.Size = new Size(this.Width, this.Height / 2);
            }
        }

        #region Form User Control Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion
        private float m_XPos;
        private bool m_IsLoaded = false;
        /// <summary>
        /// Gets or sets the ActiveControl non-designer
        /// </summary>

        public new Control ActiveControl
        {
            get { return base.ActiveControl; }
            set
            {
                base.ActiveControl = value;
                // Enabled follows whether a child is active, and changing Enabled runs
                // EnabledChanged, which greys or restores the colours.
                if (value == null)
                    this.Enabled = false;
                else
                    this.Enabled = true;
            }
        }

        /// <summary>
        /// Initializes
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMarker = new System.Windows.Forms.Panel();
            this.ucBlockCollection1 = new Zaltevo.EasyView.Controls.ucBlockCollection();
            this.SuspendLayout();
            // 
            // panelMarker
            // 
            this.panelMarker.BackColor = System.Drawing.Color.Transparent;
            this.panelMarker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMarker.ForeColor = System.Drawing.Color.Transparent;
            this.panelMarker.Location = new System.Drawing.Point(0, 0);
            this.panelMarker.Name = "panelMarker";
            this.panelMarker.Size = new System.Drawing.Size(349, 27);
            this.panelMarker.TabIndex = 1;
            this.panelMarker.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelMarker_MouseMove);
            this.panelMarker.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelMarker_MouseDown);
            this.panelMarker.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelMarker_MouseUp);
            // 
            // ucBlockCollection1
            // 
            this.ucBlockCollection1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ucBlockCollection1.ForeColor = System.Drawing.Color.MediumSpringGreen;
            this.ucBlockCollection1.Gradient = true;
            this.ucBlockCollection1.Location = new System.Drawing.Point(0, 27);
            this.ucBlockCollection1.MaxTimeInterval = System.TimeSpan.Parse("00:00:00");
            this.ucBlockCollection1.MinTimeInterval = System.TimeSpan.Parse("00:00:00");
            this.ucBlockCollection1.Name = "ucBlockCollection1";
            this.ucBlockCollection1.Size = new System.Drawing.Size(349, 37);
            this.ucBlockCollection1.TabIndex = 0;
            this.ucBlockCollection1.TimeIntervals = new Zaltevo.EasyView.Controls.TimeBlock[0];
            this.ucBlockCollection1.mouseUp += new Zaltevo.EasyView.Controls.ucBlockCollection.delegateMouseUp(this.ucBlockCollection1_mouseUp);
            this.ucBlockCollection1.mouseDown += new Zaltevo.EasyView.Controls.ucBlockCollection.delegateMouseDown(this.ucBlockCollection1_mouseDown);
            this.ucBlockCollection1.mouseMove += new Zaltevo.EasyView.Controls.ucBlockCollection.delegateMouseMove(this.ucBlockCollection1_mouseMove);
            // 
            // ucTimeControl
            // 
            this.BackColor = System.Drawing.Color.Gray;
            this.Controls.Add(this.panelMarker);
            this.Controls.Add(this.ucBlockCollection1);
            this.MinimumSize = new System.Drawing.Size(20, 0);
            this.Name = "ucTimeControl";
            this.Size = new System.Drawing.Size(349, 64);
            this.Load += new System.EventHandler(this.ucTimeControl_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ucTimeControl_MouseMove);
            this.Leave += new System.EventHandler(this.ucTimeControl_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ucTimeControl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ucTimeControl_MouseUp);
            this.EnabledChanged += new System.EventHandler(this.ucTimeControl_EnabledChanged);
            this.ResumeLayout(false);
        }
        #region Private Methods
        /// <summary>
        /// Clean up procedure
        /// </summary>
        public void CleanUp()
        {
            // Removes the block strip's child controls only; nothing else in this control is
            // reset.
            ucBlockCollection1.Controls.Clear();
        }
        /// <summary>
        /// method to draw the tick marks at a given distribition on the time control
        /// </summary>
        /// <param name="Graph"></param>
        private void DrawTicks(Graphics Graph)
        {
            Pen pen = new Pen(m_TickColor);
            int Divisions = 0;
            // Six divisions mark ten-minute steps of a one-hour zoom window; 24 mark the hours of
            // the full day.
            if (m_TimeZoom)
                Divisions = 6;
            else
                Divisions = 24;

            for (int i = 1; i < Divisions; i++)
            {
                // Ticks sit only between the ends: for a 349 pixel wide control zoomed in, x = 58,
                // 116, 174, 232 and 290, each 4 pixels tall.
                int x = i * this.Width / Divisions;
                Graph.DrawLine(pen, x, 0, x, 3);
            }
            pen.Dispose();
        }

        /// <summary>
        /// method to draw the marker to show the streaming at particular time with the time mentioned besides time maker
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Ts"></param>
        private void DrawMarker(int X, object Ts)
        {
            Graphics Graph = panelMarker.CreateGraphics();
            try
            {
                // Lines drawn through CreateGraphics are not repainted, so the panel is refreshed
                // first to erase the previous marker and label.
                panelMarker.Refresh();//clear the region of graphics
                ucBlockCollection1.Invalidate(false);
                // Forcing the strip to repaint now erases its old marker line before the new one
                // is drawn on it below.
                ucBlockCollection1.Update();

                DrawTicks(Graph);//call for DrawTick
                SuspendLayout();
                Pen markerpen = new Pen(m_MarkerColor);
                markerpen.DashStyle = m_MarkerDashStyle;
                markerpen.Width = m_MarkerWidth;
                Graph.DrawLine(markerpen, X, 0, X, panelMarker.Height);
                // The same pen draws on the strip, so the marker runs through both the panel and
                // the block strip.
                ucBlockCollection1.DrawLine(markerpen, new Point(X, 0), new Point(X, ucBlockCollection1.Height));
                markerpen.Dispose();
                // Pixel to time: with X = 174, a 349 pixel strip and a one-hour TimeRange starting
                // at 10:00, 174/349 of an hour is about 29 min 54.8 s, giving 10:29:54.
                TimeSpan ts = new TimeSpan((X - ucBlockCollection1.Location.X) * ucBlockCollection1.TimeRange.Ticks / ucBlockCollection1.Width + ucBlockCollection1.MinTimeInterval.Ticks);
                // A computed time outside DateTime's tick range, such as a negative one left of
                // the strip, skips both the time update and the label.
                if (ts.Ticks >= DateTime.MinValue.Ticks && ts.Ticks < DateTime.MaxValue.Ticks)
                {
                    // A null Ts means the marker follows the mouse, so the time is taken from the
                    // pixel; otherwise m_TimeAtMarker already holds the time set by the caller.
                    if (Ts == null)
                        m_TimeAtMarker = ts;

                    DateTime dt = new DateTime(m_TimeAtMarker.Ticks);
                    if (m_ShowTimeAtMarker)
                    {
                        // The time is turned into a DateTime so it can be formatted as a 24-hour
                        // clock time.
                        string str = dt.ToString("HH:mm:ss");
                        SolidBrush br = new SolidBrush(this.ForeColor);
                        SizeF f = Graph.MeasureString(str, this.Font);
                        int xs;
                        // The label starts at the marker but is kept inside the control: with a
                        // 349 pixel width and a 50 pixel label, X = 320 puts it at 299, and X of 5
                        // or less puts it at 0.
                        if (X <= this.Width - ((int)f.Width) && X > 5)
                        {
                            xs = X;
                        }
                        else if (X <= 5)
                        {
                            xs = 0;
                        }
                        else
                        {
                            xs = this.Width - (int)f.Width;
                        }
                        Graph.DrawString(str, this.Font, br, xs, 0);
                        br.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The Graphics is disposed and layout resumed even when drawing throws.
                Graph.Dispose();
                ResumeLayout();
            }
        }
        /// <summary>
        /// This is the event handler to raise event to move marker along the mouse pointer location(X) if the control is enabled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucTimeControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_MarkEnable)
                return;
            // While the button is held, moves keep arriving after the cursor has left, so the
            // cursor position is checked against the client area and outside moves only raise
            // mouseLeave.
            if (!this.ClientRectangle.Contains(this.PointToClient(System.Windows.Forms.Cursor.Position)))
            {
                m_MouseLeave = true;
                if (mouseLeave != null)
                    mouseLeave.Invoke(sender, e);
                return;
            }
            // The first move back inside after a leave raises mouseEnter once.
            if (m_MouseLeave)
            {
                m_MouseLeave = false;
                if (mouseEnter != null)
                    mouseEnter.Invoke(sender, e);
            }
            // e.X is used as it is for all three senders, because the panel and the block strip
            // both span the full width from x = 0.
            DrawMarker(e.X, null);//invoke the procedure to draw the marker   
            m_XPos = e.X;

            // Raised after each drawn move with the time DrawMarker stored.
            if (eventTimeSet != null) eventTimeSet(m_TimeAtMarker);
        }
        /// <summary>
        /// Event handler to move marker along with out mouse button down if the control is enabled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucTimeControl_MouseDown(object sender, MouseEventArgs e)
        {
            // A left press turns marking on and draws the marker at the press point at once,
            // without waiting for a move.
            if (e.Button == MouseButtons.Left)
            {
                m_MarkEnable = true;
                ucTimeControl_MouseMove(sender, e);//invoke the event handler ucTimeCOntrol_MouseMove      
            }

            // A right press toggles the zoom the same way as the TimeZoom setter, centred on the
            // current marker time.
            if (e.Button == MouseButtons.Right)
            {
                if (m_TimeZoom)
                {
                    //Zoom out
                    ucBlockCollection1.MinTimeInterval = new TimeSpan(0, 0, 0);
                    ucBlockCollection1.MaxTimeInterval = new TimeSpan(23, 59, 59);
                    m_TimeInterval = new TimeSpan(ucBlockCollection1.MaxTimeInterval.Ticks - ucBlockCollection1.MinTimeInterval.Ticks);

                    // The flag is changed before SetTimeMarker, so DrawTicks during that redraw
                    // uses the new zoom's tick count.
                    m_TimeZoom = false;
                    ucBlockCollection1.RefreshControls();
                    SetTimeMarker = m_TimeAtMarker;
                }
                else
                {
                    //Zoom in
                    ucBlockCollection1.MinTimeInterval = new TimeSpan(m_TimeAtMarker.Hours, 0, 0);
                    // The zoom window is the whole hour holding the marker, e.g. 14:37:10 gives
                    // 14:00 to 15:00.
                    ucBlockCollection1.MaxTimeInterval = new TimeSpan((m_TimeAtMarker.Hours + 1) % 24, 0, 0);

                    m_TimeInterval = new TimeSpan(ucBlockCollection1.MaxTimeInterval.Ticks - ucBlockCollection1.MinTimeInterval.Ticks);
                    m_TimeZoom = true;
                    ucBlockCollection1.RefreshControls();
                    SetTimeMarker = m_TimeAtMarker;
                }
            }
        }


        private void ucBlockCollection1_mouseMove(object sender, MouseEventArgs e)
        {
            // Block strip events are passed on only while the control has an active child, which
            // the ActiveControl setter also ties to Enabled.
            if (ActiveControl != null)
                ucTimeControl_MouseMove(sender, e);
        }

        private void ucBlockCollection1_mouseDown(object sender, MouseEventArgs e)
        {
            if (ActiveControl != null)
                ucTimeControl_MouseDown(sender, e);
        }

        private void ucBlockCollection1_mouseUp(object sender, MouseEventArgs e)
        {
            if (ActiveControl != null)
                 ucTimeControl_MouseUp(sender, e);
        }

        /// <summary>
        /// Event handle for mouse button up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucTimeControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the left button ends the drag and reports the final marker time
                // through eventTimeStart.
                m_MarkEnable = false;
                if (eventTimeStart!=null) eventTimeStart(m_TimeAtMarker);
            }
        }

        /// <summary>
        /// Pick previously defined properties at loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucTimeControl_Load(object sender, System.EventArgs e)
        {
            // Colours set before Load become the enabled colours that EnabledChanged restores;
            // colours set after Load are replaced on the next enable.
            m_DefaultMarkerColor = m_MarkerColor;
            m_DefaultForeColor = this.ForeColor;
            m_DefaultTickColor = m_TickColor;

            // Every load starts zoomed out on the whole day, whatever window was set before.
            ucBlockCollection1.MinTimeInterval = new TimeSpan(0, 0, 0);
            ucBlockCollection1.MaxTimeInterval = new TimeSpan(23, 59, 59);
            m_TimeInterval = new TimeSpan(ucBlockCollection1.MaxTimeInterval.Ticks - ucBlockCollection1.MinTimeInterval.Ticks);
            ucBlockCollection1.RefreshControls();
            // From here on EnabledChanged may swap colours, since the defaults have been captured.
            m_IsLoaded = true;
        }


        private void ucTimeControl_Leave(object sender, System.EventArgs e)
        {
            // Losing focus ends marking, so later moves do not drag the marker without a button
            // press.
            m_MarkEnable = false;
        }

        private void panelMarker_MouseDown(object sender, MouseEventArgs e)
        {
            // The panel covers the upper area, so its mouse events are passed on unconditionally,
            // unlike those of the block strip.
            ucTimeControl_MouseDown(sender, e);
        }

        private void panelMarker_MouseMove(object sender, MouseEventArgs e)
        {
            ucTimeControl_MouseMove(sender, e);
        }

        private void panelMarker_MouseUp(object sender, MouseEventArgs e)
        {
            ucTimeControl_MouseUp(sender, e);
        }

        private void ucTimeControl_EnabledChanged(object sender, System.EventArgs e)
        {
            // Before Load the defaults are unset, so a change of Enabled then is ignored.
            if (!m_IsLoaded)
                return;
            if (this.Enabled)
            {
                m_MarkerColor = m_DefaultMarkerColor;
                this.ForeColor = m_DefaultForeColor;
                m_TickColor = m_DefaultTickColor;
            }
            else
            {
                // Disabled colours are fixed greys; they replace the marker, text and tick colours
                // until the control is enabled again.
                m_MarkerColor = Color.FromArgb(149, 149, 149);
                this.ForeColor = Color.FromArgb(200, 200, 200);
                m_TickColor = Color.FromArgb(149, 149, 149);
            }
        }
        #endregion
    }

    /// <summary>
    /// BlockMarker defenition
    /// </summary>
    public class BlockMarker
    {
        #region Private fields
        /// <summary>
        /// Pen for block creation
        /// </summary>
        private Pen m_BlockPen;
        /// <summary>
        /// Block starting Point
        /// </summary>
        private Point m_Start;
        /// <summary>
        /// Block ending Point
        /// </summary>
        private Point m_End;
        #endregion

        #region Internal Properties
        /// <summary>
        /// Return BlockPen
        /// </summary>
        internal Pen BlockPen
        {
            // Returns the marker's own pen, not a copy.
            get { return m_BlockPen; }
        }

        /// <summary>
        /// Return Block starting Point
        /// </summary>
        internal Point Start
        {
            get { return m_Start; }
        }

        /// <summary>
        /// Return To Block ending Point
        /// </summary>
        internal Point End
        {
            get { return m_End; }
        }
        #endregion

        /// <summary>
        /// BlockMarker constructor
        /// </summary>
        /// <param name="BlockPen">Pen for block creation</param>
        /// <param name="Start">Block starting Point</param>
        /// <param name="End">Block ending Point</param>
        public BlockMarker(Pen BlockPen, Point Start, Point End)
        {
            // A new pen is built from the given pen's colour, dash style and width, so the marker
            // keeps those even if the caller's pen is changed or disposed.
            m_BlockPen = new Pen(BlockPen.Color);
            m_BlockPen.DashStyle = BlockPen.DashStyle;
            m_BlockPen.Width = BlockPen.Width;
            // Point is a value type, so the marker's points do not change with the caller's
            // variables.
            m_Start = new Point(Start.X, Start.Y);
            m_End = new Point(End.X, End.Y);
        }
    }
}
