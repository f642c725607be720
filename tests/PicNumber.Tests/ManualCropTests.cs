using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Models;

using Xunit;

using static PicNumber.Tests.FrmMainTests;

namespace PicNumber.Tests
{
    /// <summary>
    /// The manual crop on the cut tab, through frmMain's own (private) handlers.
    /// </summary>
    public class ManualCropTests
    {
        [Fact(Skip = OpenCvRuntime.Missing)]
        public void ManualCrop_WheelPlacesAndZoomsLeftDragMovesRightDragTurnsResultShowsTheCut()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string dir = TempDir();
            string tif = Path.Combine(dir, "a.tif");
            // written by GDI+, which reads it in the program (a TIFF from Cv2.ImWrite was seen to end in a heap corruption here)
            using (var bmp = new Bitmap(600, 800))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(230, 230, 230));
                g.FillEllipse(Brushes.Gray, 40, 580, 520, 440);
                g.FillEllipse(Brushes.Gray, 190, 190, 220, 280);
                g.FillEllipse(Brushes.Black, 243, 298, 24, 24);
                g.FillEllipse(Brushes.Black, 333, 298, 24, 24);
                bmp.Save(tif, System.Drawing.Imaging.ImageFormat.Tiff);
            }
            using (var f = new frmMain())
            {
                f.GetType().GetField("DefaultParPath", All).SetValue(f, Path.Combine(dir, "p.json"));
                f.Show();
                var lv = Get<ListView>(f, "LvFileName");
                lv.Items.Add(new ListViewItem(new[] { tif, "" })).Selected = true;
                Call(f, "LvFileName_SelectedIndexChanged", lv, EventArgs.Empty);
                var tabSet = Get<TabControl>(f, "tabSet");
                tabSet.SelectedTab = Get<TabPage>(f, "tbpColor");
                tabSet.SelectedTab = Get<TabPage>(f, "tbpSetCut");
                var pcbSrc = Get<PictureBox>(f, "pcbSrc");
                var src = Get<Bitmap>(f, "manualSrc");
                float maxW = Get<GetImgResult>(f, "curCutResult").Rect.W;

                // a notch back places the frame at the pointer and shrinks it; the tick cuts it
                Call(f, "pcbSrc_ManualMouseWheel", pcbSrc, new MouseEventArgs(MouseButtons.None, 0, 140, 250, -120));
                Assert.Equal(new PointF(140, 250), Get<PointF>(f, "manualCenter"));
                Assert.Equal(maxW / 1.2f, Get<float>(f, "manualFrameW"), 1);
                Call(f, "manualWheelTimer_Tick", f, EventArgs.Empty);
                // a left drag moves it, a right drag from its right edge a quarter turn down turns the picture 30°
                Call(f, "pcbSrc_ManualMouseDown", pcbSrc, new MouseEventArgs(MouseButtons.Left, 1, 140, 250, 0));
                Call(f, "pcbSrc_ManualMouseMove", pcbSrc, new MouseEventArgs(MouseButtons.Left, 0, 150, 230, 0));
                Call(f, "pcbSrc_ManualMouseUp", pcbSrc, new MouseEventArgs(MouseButtons.Left, 1, 150, 230, 0));
                Assert.Equal(new PointF(150, 230), Get<PointF>(f, "manualCenter"));
                Call(f, "pcbSrc_ManualMouseDown", pcbSrc, new MouseEventArgs(MouseButtons.Right, 1, 190, 230, 0));
                Call(f, "pcbSrc_ManualMouseMove", pcbSrc, new MouseEventArgs(MouseButtons.Right, 0, 185, 250, 0));
                Call(f, "pcbSrc_ManualMouseUp", pcbSrc, new MouseEventArgs(MouseButtons.Right, 1, 185, 250, 0));
                float a = Get<float>(f, "manualAngle");
                Assert.Equal(29.74, a, 1);

                // both result boxes show the frame's size, centred on the source point under the frame centre
                float k = (float)src.Width / Get<System.Drawing.Size>(f, "preSize").Width;
                a *= (float)Math.PI / 180;
                float dx = (150 - pcbSrc.Width / 2f) * k, dy = (230 - pcbSrc.Height / 2f) * k;
                Color under = src.GetPixel((int)(src.Width / 2f + dx * Math.Cos(a) + dy * Math.Sin(a)), (int)(src.Height / 2f - dx * Math.Sin(a) + dy * Math.Cos(a)));
                float w = Get<float>(f, "manualFrameW");
                foreach (var cut in new[] { (Bitmap)Get<PictureBox>(f, "pcbResult").Image, Get<GetImgResult>(f, "curCutResult").CutBmp })
                {
                    Assert.Equal(new System.Drawing.Size((int)w, (int)(w * 0.70866144f)), cut.Size);
                    Assert.InRange(cut.GetPixel(cut.Width / 2, cut.Height / 2).G - under.G, -25, 25);
                }
            }
        }
    }
}
