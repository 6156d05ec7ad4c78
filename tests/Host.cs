using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zaltevo.EasyView.Controls.Tests
{
    /// <summary>
    /// What a host form does in the tests: wait for its paints, press the mouse, read the screen.
    /// </summary>
    internal static class Host
    {
        /// <summary>
        /// Lets the shown form finish its pending paints, which would wipe a marker drawn earlier.
        /// </summary>
        public static void Settle()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Places the cursor at (x, y) of the control and calls its OnMouseDown, OnMouseMove or
        /// OnMouseUp there, as the window system does.
        /// </summary>
        public static void Mouse(Control c, string handler, MouseButtons button, int x, int y)
        {
            Cursor.Position = c.PointToScreen(new Point(x, y));
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        /// <summary>
        /// The colour on the screen at (x, y) of the control.
        /// </summary>
        public static Color Pixel(Control c, int x, int y)
        {
            using (Bitmap aBitmap = new Bitmap(1, 1))
            using (Graphics aGraph = Graphics.FromImage(aBitmap))
            {
                aGraph.CopyFromScreen(c.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return aBitmap.GetPixel(0, 0);
            }
        }

        public static void AssertColor(Color expected, Color actual)
        {
            Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40,
                "expected " + expected + " on screen, found " + actual);
        }
    }
}
