/*
 * Opens an 800 by 160 window with a time line docked to its top, holding three blocks of the day.
 * Each time set and time start the control reports is printed to standard output, with whether the
 * marker lies in a block and the control's Value. Once the form is shown, pending paints run first
 * and then the marker is put at 10:20.
 */
using System;
using System.Windows.Forms;
using Zaltevo.EasyView.Controls;

namespace Zaltevo.EasyView.Example
{
    /// <summary>
    /// A host form: a time line with three blocks, its events printed to standard output
    /// </summary>
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            Form form = new Form();
            form.Text = "ucTimeControl example";
            form.Width = 800;
            form.Height = 160;

            ucTimeControl timeControl = new ucTimeControl();
            timeControl.Dock = DockStyle.Top;
            timeControl.Height = 80;
            // Each block's start is its date's TimeOfDay and its length is the TimeOfDay of a date
            // after MinValue, so the second block runs from 09:30 to 14:45.
            timeControl.TimeIntervals = new TimeBlock[]
            {
                new TimeBlock(DateTime.Today.AddHours(2), DateTime.MinValue.AddHours(3)),
                new TimeBlock(DateTime.Today.AddHours(9.5), DateTime.MinValue.AddHours(5.25)),
                new TimeBlock(DateTime.Today.AddHours(18), DateTime.MinValue.AddHours(1))
            };
            timeControl.eventTimeSet += delegate(TimeSpan t)
            {
                Console.WriteLine("eventTimeSet {0} WithInTimeBlock={1} Value={2}", t, timeControl.WithInTimeBlock, timeControl.Value);
            };
            timeControl.eventTimeStart += delegate(TimeSpan t)
            {
                Console.WriteLine("eventTimeStart {0} WithInTimeBlock={1} Value={2}", t, timeControl.WithInTimeBlock, timeControl.Value);
            };
            form.Controls.Add(timeControl);

            // Marker drawing made before the first paint is wiped by it.
            form.Shown += delegate
            {
                Application.DoEvents();
                timeControl.SetTimeMarker = new TimeSpan(10, 20, 0);
            };
            Application.Run(form);
        }
    }
}
