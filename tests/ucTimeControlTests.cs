/*
 * Drives a time line on a real, shown form and checks it through its properties, the events it
 * raises and the colours on the screen. Each test gets its own form and control with blocks at
 * 02:00–05:00, 09:30–14:45 and 18:00–19:00, and the two lists collect every time set and time
 * start. Mouse input is replayed through Host, which moves the real cursor, and test
 * parallelisation is off for the assembly. Expected positions use the same ticks × width / range
 * sum that the strip uses to place its blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Zaltevo.EasyView.Controls.Tests
{
    /// <summary>
    /// The jobs of ucTimeControl, run on a shown host form with three blocks.
    /// </summary>
    public class ucTimeControlTests : IDisposable
    {
        /// <summary>
        /// The whole-day range ends one second before midnight; when not zoomed, the control's
        /// MaxTimeInterval is expected to equal it.
        /// </summary>
        private static readonly TimeSpan m_Day = new TimeSpan(23, 59, 59);
        private Form m_Form = new Form();
        private ucTimeControl m_Time = new ucTimeControl();
        private List<TimeSpan> m_TimeSet = new List<TimeSpan>();
        private List<TimeSpan> m_TimeStart = new List<TimeSpan>();

        public ucTimeControlTests()
        {
            m_Time.Dock = DockStyle.Top;
            m_Time.TimeIntervals = new TimeBlock[] { Block(2, 3), Block(9.5, 5.25), Block(18, 1) };
            m_Time.eventTimeSet += delegate(TimeSpan t) { m_TimeSet.Add(t); };
            m_Time.eventTimeStart += delegate(TimeSpan t) { m_TimeStart.Add(t); };
            m_Form.ClientSize = new Size(480, 100);
            m_Form.Controls.Add(m_Time);
            m_Form.Show();
            // Waits for the first paints so that they cannot wipe a marker drawn later in a test.
            Host.Settle();
        }

        public void Dispose()
        {
            // Disposing the form also disposes the control and its strip, so nothing carries over
            // to the next test.
            m_Form.Dispose();
        }

        private static TimeBlock Block(double startHour, double hours)
        {
            // Block(9.5, 5.25) starts at 09:30 and lasts 5 h 15 min, so it ends at 14:45.
            return new TimeBlock(DateTime.Today.AddHours(startHour), DateTime.MinValue.AddHours(hours));
        }

        private Panel PanelMarker
        {
            // Single throws unless the control holds exactly one panel, the one the tests read the
            // marker and ticks from.
            get { return m_Time.Controls.OfType<Panel>().Single(); }
        }

        private ucBlockCollection Strip
        {
            get { return m_Time.Controls.OfType<ucBlockCollection>().Single(); }
        }

        /// <summary>
        /// The x of a time on a strip showing the given range.
        /// </summary>
        private int X(TimeSpan time, TimeSpan min, TimeSpan range)
        {
            // Truncates the way the strip does. 10:20 on the whole day at a width of 480 gives
            // 37200 s × 480 / 86399 s ≈ 206.7, so 206.
            return (int)((time - min).Ticks * Strip.Width / range.Ticks);
        }

        /// <summary>
        /// The time is the one at x of the whole day, to a pixel.
        /// </summary>
        private void AssertTimeAt(int x, TimeSpan time)
        {
            // Allows one pixel either side. At a width of 480, x = 100 accepts 4.95 h to 5.05 h.
            Assert.InRange(time, At(24.0 * (x - 1) / Strip.Width), At(24.0 * (x + 1) / Strip.Width));
        }

        private static TimeSpan At(double hour)
        {
            return TimeSpan.FromHours(hour);
        }

        #region Job 1: blocks
        [Fact]
        public void Blocks_are_placed_at_their_time_of_day_once_the_form_is_up()
        {
            Assert.Equal(3, Strip.Controls.Count);
            // Start and end hour of each block, in the order the blocks were given.
            double[,] aExpected = { { 2, 5 }, { 9.5, 14.75 }, { 18, 19 } };
            for (int i = 0; i < 3; i++)
            {
                Control aBlock = Strip.Controls[i];
                // One pixel of slack either way covers the integer division.
                Assert.InRange(aBlock.Left, X(At(aExpected[i, 0]), TimeSpan.Zero, m_Day) - 1, X(At(aExpected[i, 0]), TimeSpan.Zero, m_Day) + 1);
                Assert.InRange(aBlock.Right, X(At(aExpected[i, 1]), TimeSpan.Zero, m_Day) - 1, X(At(aExpected[i, 1]), TimeSpan.Zero, m_Day) + 1);
                Assert.Equal(Strip.Height, aBlock.Height);
                // On screen the block covers the strip's grey.
                Assert.NotEqual(m_Time.BackColor.ToArgb(), Host.Pixel(aBlock, 2, aBlock.Height / 2).ToArgb());
            }
        }
        #endregion

        #region Job 2: marker from code
        [Fact]
        public void SetTimeMarker_draws_the_marker_and_jumps_to_the_hour_window()
        {
            TimeSpan aTime = new TimeSpan(10, 20, 0);
            m_Time.SetTimeMarker = aTime;
            int x = X(aTime, TimeSpan.Zero, m_Day);
            // TimeAtMarker keeps the exact time that was set, but Value is read back from the
            // marker's pixel. It may be off by a pixel, about 3 minutes at a width of 480 (86399 s
            // / 480 ≈ 180 s).
            Assert.Equal(aTime, m_Time.TimeAtMarker);
            Assert.InRange(m_Time.Value, aTime - TimeSpan.FromMinutes(5), aTime + TimeSpan.FromMinutes(5));
            // By default the marker is expected in red, both near the panel's bottom and across
            // the strip.
            Host.AssertColor(Color.Red, Host.Pixel(PanelMarker, x, PanelMarker.Height - 2));
            Host.AssertColor(Color.Red, Host.Pixel(Strip, x, Strip.Height / 2));

            // Outside the shown range: the view moves to the hour holding the time.
            m_Time.TimeZoom = true;
            // Zoom was turned on with the marker at 10:20, so the view is 10:00–11:00 and 14:37:10
            // lies outside it.
            m_Time.SetTimeMarker = new TimeSpan(14, 37, 10);
            Assert.Equal(new TimeSpan(14, 0, 0), m_Time.MinTimeInterval);
            Assert.Equal(new TimeSpan(15, 0, 0), m_Time.MaxTimeInterval);
            // Block 1 runs 09:30–14:45. Its start is before 14:00, so its left edge clamps to 0,
            // and its end falls 45 of 60 minutes in, three quarters of the width.
            Assert.Equal(0, Strip.Controls[1].Left);
            Assert.InRange(Strip.Controls[1].Width, Strip.Width * 3 / 4 - 1, Strip.Width * 3 / 4 + 1);
            // Block 0 (02:00–05:00) ends before the range, so both of its edges clamp and it gets
            // no width.
            Assert.Equal(0, Strip.Controls[0].Width);

            // Before Load the range is empty (00:00 to 00:00): midnight is taken at the start.
            using (ucTimeControl aUnloaded = new ucTimeControl())
            {
                aUnloaded.SetTimeMarker = TimeSpan.Zero;
                Assert.Equal(TimeSpan.Zero, aUnloaded.TimeAtMarker);
            }
        }
        #endregion

        #region Job 3: dragging
        [Fact]
        public void Dragging_the_marker_reports_each_move_and_the_release()
        {
            // The press at x 100 already reports a time set, the first of the three expected.
            Host.Mouse(PanelMarker, "OnMouseDown", MouseButtons.Left, 100, 10);
            Host.Mouse(PanelMarker, "OnMouseMove", MouseButtons.Left, 200, 10);
            TimeSpan aHeld = m_Time.TimeAtMarker;
            // While the button is held, the test expects a marker set from code to be ignored.
            m_Time.SetTimeMarker = At(5);
            Assert.Equal(aHeld, m_Time.TimeAtMarker);
            // Midnight, at the left edge, is a time like any other.
            Host.Mouse(PanelMarker, "OnMouseMove", MouseButtons.Left, 0, 10);
            Host.Mouse(PanelMarker, "OnMouseUp", MouseButtons.Left, 0, 10);

            // The press and the two moves give three time sets. The release adds no time set but
            // gives the only time start, at the release point.
            Assert.Equal(3, m_TimeSet.Count);
            AssertTimeAt(100, m_TimeSet[0]);
            AssertTimeAt(200, m_TimeSet[1]);
            Assert.Equal(TimeSpan.Zero, m_TimeSet[2]);
            Assert.Equal(new[] { TimeSpan.Zero }, m_TimeStart);

            // On a block: its point is taken in the strip's coordinates.
            Control aBlock = Strip.Controls[1];
            // A block's mouse events reach the strip's handlers, which add the block's Left and
            // Top before passing them on.
            Host.Mouse(aBlock, "OnMouseDown", MouseButtons.Left, 10, 5);
            Host.Mouse(aBlock, "OnMouseUp", MouseButtons.Left, 10, 5);
            AssertTimeAt(aBlock.Left + 10, m_TimeStart[1]);
            // The point lies inside block 1 (09:30–14:45).
            Assert.True(m_Time.WithInTimeBlock);
        }

        [Fact]
        public void Leaving_during_a_drag_raises_mouseLeave_and_one_mouseEnter_on_return()
        {
            int aLeave = 0, aEnter = 0;
            m_Time.mouseLeave += delegate { aLeave++; };
            m_Time.mouseEnter += delegate { aEnter++; };
            Host.Mouse(PanelMarker, "OnMouseDown", MouseButtons.Left, 100, 10);
            // This point is 50 pixels below the form's client area. The move is expected to raise
            // mouseLeave and to add no time set.
            Host.Mouse(PanelMarker, "OnMouseMove", MouseButtons.Left, 100, m_Form.ClientSize.Height + 50);
            Assert.Equal(1, aLeave);
            Assert.Single(m_TimeSet);
            Host.Mouse(PanelMarker, "OnMouseMove", MouseButtons.Left, 150, 10);
            Host.Mouse(PanelMarker, "OnMouseMove", MouseButtons.Left, 160, 10);
            // The two moves back inside raise mouseEnter only once, and each of them adds a time
            // set.
            Assert.Equal(1, aEnter);
            Assert.Equal(3, m_TimeSet.Count);
        }
        #endregion

        #region Job 4: zoom
        [Fact]
        public void Zoom_shows_the_marker_hour_or_the_whole_day()
        {
            m_Time.SetTimeMarker = new TimeSpan(10, 20, 0);
            m_Time.TimeZoom = true;
            // Zoom shows the hour that holds the marker, 10:00 to 11:00.
            Assert.Equal(At(10), m_Time.MinTimeInterval);
            Assert.Equal(At(11), m_Time.MaxTimeInterval);
            // Block 1 (09:30–14:45) spans the whole hour, so it fills the strip.
            Assert.Equal(new Rectangle(0, 0, Strip.Width, Strip.Height), Strip.Controls[1].Bounds);
            Assert.Equal(0, Strip.Controls[0].Width);
            m_Time.TimeZoom = false;
            Assert.Equal(TimeSpan.Zero, m_Time.MinTimeInterval);
            Assert.Equal(m_Day, m_Time.MaxTimeInterval);
            Assert.NotEqual(0, Strip.Controls[0].Width);

            // A right click toggles the same way.
            Host.Mouse(PanelMarker, "OnMouseDown", MouseButtons.Right, 10, 10);
            // A right click at any point flips the zoom; it does not move the marker.
            Assert.True(m_Time.TimeZoom);
            Assert.Equal(At(10), m_Time.MinTimeInterval);
            Host.Mouse(PanelMarker, "OnMouseDown", MouseButtons.Right, 10, 10);
            Assert.False(m_Time.TimeZoom);
            Assert.Equal(m_Day, m_Time.MaxTimeInterval);
        }

        [Fact]
        public void Zoom_by_right_click_draws_the_new_zoom_ticks()
        {
            m_Time.SetTimeMarker = new TimeSpan(10, 20, 0);
            // The first of 24 hour ticks; 6 ten-minute ticks have none there.
            int x = m_Time.Width / 24;
            Host.Mouse(PanelMarker, "OnMouseDown", MouseButtons.Right, 10, 10);
            // While zoomed, no tick lies at that x. Back on the whole day, the first hour tick is
            // there again.
            Assert.NotEqual(m_Time.TickColor.ToArgb(), Host.Pixel(PanelMarker, x, 1).ToArgb());
            Host.Mouse(PanelMarker, "OnMouseDown", MouseButtons.Right, 10, 10);
            Host.AssertColor(m_Time.TickColor, Host.Pixel(PanelMarker, x, 1));
        }

        [Fact]
        public void Zoom_draws_the_marker_on_the_blocks_placed_for_it()
        {
            TimeSpan aTime = new TimeSpan(10, 20, 0);
            m_Time.SetTimeMarker = aTime;
            m_Time.TimeZoom = true;
            // 10:20 is 20 of 60 minutes into the zoomed hour, a third of the strip's width: 160 at
            // a width of 480.
            Host.AssertColor(Color.Red, Host.Pixel(Strip, X(aTime, At(10), At(1)), Strip.Height / 2));
            Host.Mouse(PanelMarker, "OnMouseDown", MouseButtons.Right, 10, 10);
            // After unzooming, the marker is expected again at its whole-day position on the
            // replaced blocks.
            Host.AssertColor(Color.Red, Host.Pixel(Strip, X(aTime, TimeSpan.Zero, m_Day), Strip.Height / 2));
        }
        #endregion

        #region Job 5: marker in a block
        [Fact]
        public void WithInTimeBlock_is_true_strictly_inside_a_block()
        {
            // Against block 0 (02:00–05:00), both of its ends count as outside, 03:00 as inside,
            // and 06:00 lies past it.
            double[] aHours = { 2, 3, 5, 6 };
            bool[] aExpected = { false, true, false, false };
            for (int i = 0; i < aHours.Length; i++)
            {
                m_Time.SetTimeMarker = At(aHours[i]);
                Assert.Equal(aExpected[i], m_Time.WithInTimeBlock);
            }
        }
        #endregion

        #region Job 6: enable and disable
        [Fact]
        public void Disabling_greys_the_colours_and_enabling_restores_the_load_ones()
        {
            // Read before disabling, so they can be compared once the control is enabled again.
            Color aMarker = m_Time.MarkerColor, aTick = m_Time.TickColor, aFore = m_Time.ForeColor;
            m_Time.ActiveControl = null;
            Assert.False(m_Time.Enabled);
            // Marker and ticks turn one grey and the fore colour turns a lighter grey.
            Assert.Equal(Color.FromArgb(149, 149, 149), m_Time.MarkerColor);
            Assert.Equal(Color.FromArgb(149, 149, 149), m_Time.TickColor);
            Assert.Equal(Color.FromArgb(200, 200, 200), m_Time.ForeColor);
            m_Time.Enabled = true;
            Assert.Equal(aMarker, m_Time.MarkerColor);
            Assert.Equal(aTick, m_Time.TickColor);
            Assert.Equal(aFore, m_Time.ForeColor);
        }
        #endregion

        #region Job 7: style
        [Fact]
        public void Marker_ticks_and_blocks_are_drawn_in_the_style_set()
        {
            m_Time.MarkerColor = Color.Yellow;
            // A width of 3 is checked as the three pixels from x − 1 to x + 1.
            m_Time.MarkerWidth = 3;
            m_Time.TickColor = Color.Magenta;
            m_Time.Gradient = false;
            TimeSpan aTime = new TimeSpan(12, 0, 0);
            m_Time.SetTimeMarker = aTime;
            int x = X(aTime, TimeSpan.Zero, m_Day);
            // On the whole day, the first hour tick lies at x = width / 24.
            Host.AssertColor(Color.Magenta, Host.Pixel(PanelMarker, m_Time.Width / 24, 1));
            // As wide on a block as over the panel.
            for (int dx = -1; dx <= 1; dx++)
            {
                Host.AssertColor(Color.Yellow, Host.Pixel(PanelMarker, x + dx, PanelMarker.Height - 2));
                Host.AssertColor(Color.Yellow, Host.Pixel(Strip, x + dx, Strip.Height / 2));
            }
            // With Gradient off, the block shows green, as in the single-block test.
            Host.AssertColor(Color.Green, Host.Pixel(Strip.Controls[1], 5, Strip.Height / 2));
        }
        #endregion

        #region Job 8: clean up
        [Fact]
        public void CleanUp_leaves_no_blocks_on_the_strip()
        {
            // After CleanUp the strip is expected to hold no block controls at all.
            m_Time.CleanUp();
            Assert.Empty(Strip.Controls);
        }
        #endregion
    }
}
