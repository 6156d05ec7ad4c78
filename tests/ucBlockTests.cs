/*
 * Shows one block on a form and reads the screen. The test expects green where the block is
 * painted, a red marker line that MakerCreate draws and MarkerDispose removes, and blue at the
 * left edge once Gradient is on and the block has repainted.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Zaltevo.EasyView.Controls.Tests
{
    /// <summary>
    /// Job 9: a block on its own, on a shown form.
    /// </summary>
    public class ucBlockTests
    {
        [Fact]
        public void A_block_fills_and_takes_then_drops_a_marker()
        {
            using (Form aForm = new Form())
            {
                ucBlock aBlock = new ucBlock();
                aBlock.Colors = new Color[] { Color.Blue };
                aForm.Controls.Add(aBlock);
                aForm.Show();
                // Pixels are read from the screen, so pending paints must finish before any check.
                Host.Settle();
                Host.AssertColor(Color.Green, Host.Pixel(aBlock, 5, 20));

                aBlock.MakerCreate(new Pen(Color.Red), new Point(10, 0), new Point(10, aBlock.Height));
                Host.AssertColor(Color.Red, Host.Pixel(aBlock, 10, 20));
                aBlock.MarkerDispose();
                Host.AssertColor(Color.Green, Host.Pixel(aBlock, 10, 20));

                aBlock.Gradient = true;
                aBlock.Refresh();
                Host.AssertColor(Color.Blue, Host.Pixel(aBlock, 1, 20));
            }
        }
    }
}
