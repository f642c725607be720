/*
 * xUnit checks for custom WinForms controls and OutPathHelper: dragging kaliBarNew, the number of
 * cards layOutView draws for each layout type, and the paths OutPathHelper builds for each output
 * mode. The layout check renders the control off-screen with DrawToBitmap and counts separate
 * non-white regions with CountBlobs, so it checks the drawn shapes rather than any internal state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace PicNumber.Tests
{
    public class ControlsTests
    {
        /// <summary>The mouse calls are protected: a subclass presses and drags.</summary>
        private class DragBar : kaliBarNew
        {
            /// <summary>
            /// Press uses a click count of 1 and Drag a count of 0; y is fixed at 5, so only x and
            /// the button affect the value.
            /// </summary>
            public void Press(int x) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0)); }
            public void Drag(int x, MouseButtons b) { OnMouseMove(new MouseEventArgs(b, 0, x, 5, 0)); }
        }

        [Fact]
        public void KaliBarNew_DragSetsValueWithinMinMaxAndRaisesValueChanged()
        {
            using var bar = new DragBar { Size = new Size(200, 24) };
            int raised = 0;
            bar.ValueChanged += (s, e) => raised++;
            // On the 200-pixel bar, x = 150 yields 50, and x = 400 and x = -30 clamp to 100 and
            // -100; a drag that leaves the value unchanged, or one with the right button, raises
            // no ValueChanged.
            bar.Press(150);
            Assert.Equal((50, 1), (bar.Value, raised));
            bar.Drag(400, MouseButtons.Left);
            Assert.Equal((100, 2), (bar.Value, raised));
            bar.Drag(500, MouseButtons.Left);
            Assert.Equal((100, 2), (bar.Value, raised));
            bar.Drag(-30, MouseButtons.Left);
            Assert.Equal((-100, 3), (bar.Value, raised));
            bar.Drag(100, MouseButtons.Right);
            Assert.Equal((-100, 3), (bar.Value, raised));
        }

        [Fact]
        public void LayOutView_DrawsTheCardsOfEachLayout()
        {
            // Expected card counts, indexed by LayoutType 0..7; each layout gets a fresh white
            // 400x300 control so that earlier drawing cannot leak into the count.
            int[] cards = { 1, 9, 8, 10, 8, 4, 6, 16 };
            for (int t = 0; t < cards.Length; t++)
            {
                using var view = new layOutView { Size = new Size(400, 300), BackColor = Color.White, LayoutType = t };
                using var bmp = new Bitmap(400, 300);
                view.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 300));
                Assert.Equal(cards[t], CountBlobs(bmp));
            }
        }

        /// <summary>Counts the 4-connected regions of non-white pixels larger than 50 pixels.</summary>
        private static int CountBlobs(Bitmap bmp)
        {
            int w = bmp.Width, h = bmp.Height, count = 0;
            var ink = new bool[w, h];
            for (int x = 0; x < w; x++)
                for (int y = 0; y < h; y++)
                    ink[x, y] = bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb();
            // The flood fill uses an explicit stack and clears each pixel as it is pushed, so
            // every pixel is counted once and large regions cannot overflow the call stack.
            var stack = new Stack<Point>();
            for (int x = 0; x < w; x++)
                for (int y = 0; y < h; y++)
                {
                    if (!ink[x, y]) continue;
                    int size = 0;
                    ink[x, y] = false;
                    stack.Push(new Point(x, y));
                    while (stack.Count > 0)
                    {
                        Point p = stack.Pop();
                        size++;
                        foreach (var n in new[] { new Point(p.X + 1, p.Y), new Point(p.X - 1, p.Y), new Point(p.X, p.Y + 1), new Point(p.X, p.Y - 1) })
                            if (n.X >= 0 && n.Y >= 0 && n.X < w && n.Y < h && ink[n.X, n.Y]) { ink[n.X, n.Y] = false; stack.Push(n); }
                    }
                    // Regions of 50 pixels or fewer are not counted as cards.
                    if (size > 50) count++;
                }
            return count;
        }

        [Fact]
        public void OutPathHelper_BuildsThePathOfEachMode()
        {
            var par = new OutPathHelper { BeforeName = "a_", AfterName = "_z", OutPath = "D:/out/" };
            const string src = "C:\\pic\\x.y\\img.1.tif";
            // Only the last extension is stripped, so "img.1" remains, and the folder keeps its
            // trailing separator for both backslash and slash paths.
            Assert.Equal("img.1", par.GetMainFileName(src));
            Assert.Equal("C:\\pic\\x.y\\", par.GetPathByFullFileName(src));
            Assert.Equal("/home/u/", par.GetPathByFullFileName("/home/u/img.tif"));
            // The default OutMode returns the source unchanged; mode 1 joins OutPath, prefix,
            // name, suffix and the source extension, and mode 2 writes beside the source with
            // ExtName.
            Assert.Equal(src, par.GetNewOutPath(src));
            par.OutMode = 1;
            Assert.Equal("D:/out/a_img.1_z.tif", par.GetNewOutPath(src));
            par.OutMode = 2;
            par.ExtName = ".jpg";
            Assert.Equal("C:\\pic\\x.y\\a_img.1_z.jpg", par.GetNewOutPath(src));
            // With IsNeedUpExt false the source's .tif extension is kept even though ExtName is
            // .jpg.
            par.IsNeedUpExt = false;
            Assert.Equal("/home/u/a_img_z.tif", par.GetNewOutPath("/home/u/img.tif"));
        }
    }
}
