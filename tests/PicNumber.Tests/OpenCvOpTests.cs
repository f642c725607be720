/*
 * Integration tests for the OpenCV face pipeline, all run on a drawn portrait so that expected
 * positions can be worked out from the drawing. NewDetect builds the detector, and EyeAngle
 * measures tilt through the face-mesh detector. The tests call GetFaceDnnBySysImage before
 * GetImgByOutPar, and SetPubPar before ReplaceBg.
 */
using System;
using System.Drawing;
using System.Linq;

using Models;

using OpenCvOp;

using OpenCvSharp;
using OpenCvSharp.Extensions;

using Xunit;

using Size = System.Drawing.Size;

namespace PicNumber.Tests
{
    public class OpenCvOpTests
    {
        /// <summary>
        /// 600x800: light background, mid-grey head (centre 300,330) on shoulders, two dark eyes 90 px apart,
        /// the head turned by angle degrees (clockwise on screen)
        /// </summary>
        internal static Mat DrawFace(double angle = 0)
        {
            var m = new Mat(800, 600, MatType.CV_8UC3, Scalar.All(230));
            // The shoulders are centred on the bottom edge, so only their upper half shows, from y
            // 580 down. The upright head spans x 190 to 410 and y 190 to 470.
            Cv2.Ellipse(m, new OpenCvSharp.Point(300, 800), new OpenCvSharp.Size(260, 220), 0, 0, 360, Scalar.All(150), -1);
            Cv2.Ellipse(m, new RotatedRect(new Point2f(300, 330), new Size2f(220, 280), (float)angle), Scalar.All(150), -1);
            var r = angle * Math.PI / 180;
            foreach (var dx in new[] { -45, 45 })
            {
                // The eyes turn about (300, 310), not the head centre. For angle 12 the right eye
                // lands near (344, 319) and the left near (256, 301), so the right eye sits lower.
                var eye = new OpenCvSharp.Point(300 + dx * Math.Cos(r), 310 + dx * Math.Sin(r));
                Cv2.Ellipse(m, eye, new OpenCvSharp.Size(14, 10), angle, 0, 360, Scalar.All(30), -1);
            }
            return m;
        }

        static FaceDetect NewDetect()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var detect = new FaceDetect();
            Assert.Equal("", detect.InitCade(new outParStru()));
            return detect;
        }

        static double EyeAngle(Bitmap bmp)
        {
            using var mesh = new MediaPipeFaceMeshDetector();
            mesh.Initialize();
            using var mat = bmp.ToMat();
            Assert.NotEmpty(mesh.DetectAndPredict(mat));
            var eyes = mesh.GetFaceRoateAnigle(false).Value;
            // Image y grows downward, so a right eye lower than the left gives a positive angle,
            // the same sign DrawFace uses.
            return Math.Atan2(eyes.R_Eye.Y - eyes.L_Eye.Y, eyes.R_Eye.X - eyes.L_Eye.X) * 180 / Math.PI;
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void FaceDetect_FindsTheFaceWhereDrawn()
        {
            using var detect = NewDetect();
            using var bmp = DrawFace().ToBitmap();
            var rst = detect.GetFaceDnnBySysImage(bmp, new Size(300, 400), false, false, 0);
            // both eyes inside, the box around the head
            Assert.True(rst.faceRect.Contains(255, 310) && rst.faceRect.Contains(345, 310), rst.faceRect.ToString());
            // Against the head's 190 to 410 by 190 to 470, this allows a 10 px margin on three
            // sides and 30 px below.
            Assert.True(Rectangle.FromLTRB(180, 180, 420, 500).Contains(rst.faceRect), rst.faceRect.ToString());
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void FaceDetect_LevelsATiltedHeadEitherWay()
        {
            using var detect = NewDetect();
            foreach (var angle in new[] { 12.0, -12.0 })
            {
                using var bmp = DrawFace(angle).ToBitmap();
                // This first confirms that the mesh reads the drawn tilt to within 1.5 degrees.
                Assert.True(Math.Abs(EyeAngle(bmp) - angle) < 1.5, EyeAngle(bmp).ToString());
                // This call differs from the first test's call only in its third argument being
                // true, and the returned picture must come out level to within 1 degree.
                var rst = detect.GetFaceDnnBySysImage(bmp, new Size(300, 400), true, false, 0);
                Assert.True(Math.Abs(EyeAngle(rst.handleBmp)) < 1, angle + " " + EyeAngle(rst.handleBmp));
                // found again on the levelled picture, where the head is
                Assert.True(Math.Abs(rst.faceRect.X + rst.faceRect.Width / 2 - 300) < 30 && rst.faceRect.Width < 260, rst.faceRect.ToString());
            }
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void FaceDetect_CutsToTheOutputSizeAndReplacesTheBackground()
        {
            using var detect = NewDetect();
            using var bmp = DrawFace().ToBitmap();
            detect.GetFaceDnnBySysImage(bmp, new Size(300, 400), false, false, 0);
            var outPar = new outParStru { srcShowPicControlRect = new Rectangle(0, 0, 300, 400) };
            // The cut must match the control's 300 by 400 size and also the finalSize left in
            // outPar after the call.
            var cut = detect.GetImgByOutPar(outPar);
            Assert.Equal(new Size(300, 400), cut.handleBmp.Size);
            Assert.Equal(new Size(outPar.finalSize.Width, outPar.finalSize.Height), cut.handleBmp.Size);

            outPar.IsUseRepBg = true;
            outPar.replacePar = new ReplacePar { ReType = 1, R = 200, G = 20, B = 10, IsTransparent = false };
            detect.SetPubPar(outPar);
            using var src = DrawFace();
            using var dst = detect.ReplaceBg(src, false);
            // At takes the row first, so (20, 20) is background near the top-left corner. In BGR
            // order Item2 is red, expected near 200, with green and blue under 30.
            var bg = dst.At<Vec3b>(20, 20);
            Assert.True(Math.Abs(bg.Item2 - 200) < 10 && bg.Item1 < 30 && bg.Item0 < 30, bg.ToString());
            // Row 400, column 300 lies inside the head, whose grey 150 must survive.
            var head = dst.At<Vec3b>(400, 300);
            Assert.True(Math.Abs(head.Item0 - 150) < 10 && Math.Abs(head.Item2 - 150) < 10, head.ToString());
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void ColourCalls_ChangeWhatTheyNameAndDefaultsKeepThePicture()
        {
            using var src = new Mat(40, 40, MatType.CV_8UC3, new Scalar(60, 120, 180)); // orange-ish BGR
            using var bright = FaceDetect.AdjustBrightnessContrast(src, 1, 40);
            // With 1 and 40, each channel rises by 40: 60, 120, 180 become 100, 160, 220.
            Assert.Equal(new Vec3b(100, 160, 220), bright.At<Vec3b>(5, 5));
            using var black = new Mat(4, 4, MatType.CV_8UC3, Scalar.All(0));
            using var darker = FaceDetect.AdjustBrightnessContrast(black, 1, -40);
            Assert.Equal(new Vec3b(0, 0, 0), darker.At<Vec3b>(1, 1));

            using var hue = FaceDetect.AdjustHueSaturation2(src, 120, 1.0);
            var h = hue.At<Vec3b>(5, 5); // a 120° turn moves red towards green
            Assert.True(h.Item1 > h.Item2 && h.Item1 > h.Item0, h.ToString());
            using var grey = FaceDetect.AdjustHueSaturation2(src, 0, 0.005);
            var g = grey.At<Vec3b>(5, 5);
            Assert.True(Math.Abs(g.Item0 - g.Item2) < 4, g.ToString());

            var none = (0, 0, 0);
            // With all three tuples at zero the pixel is unchanged. Setting the middle tuple to
            // (40, 0, -40) must push red above 190 and blue below 50, while green stays exactly
            // 120.
            using var same = FaceDetect.ApplyColorBalance(src, none, none, none, false);
            Assert.Equal(src.At<Vec3b>(5, 5), same.At<Vec3b>(5, 5));
            using var redder = FaceDetect.ApplyColorBalance(src, none, (40, 0, -40), none, false);
            var c = redder.At<Vec3b>(5, 5);
            Assert.True(c.Item2 > 190 && c.Item0 < 50 && c.Item1 == 120, c.ToString());

            using var bmp = DrawFace(5).ToBitmap();
            using var adj = ImageColorAdjTest.Adj(bmp, new ColorAdjPar());
            using var a = bmp.ToMat();
            using var b = adj.ToMat();
            // A default ColorAdjPar must leave every pixel identical, so the L1 distance is
            // exactly 0.
            Assert.Equal(0, Cv2.Norm(a, b, NormTypes.L1));
            using var warmer = ImageColorAdjTest.Adj(bmp, new ColorAdjPar { Brightness = 20, CdmCyanRed = 30 });
            Assert.True(warmer.GetPixel(10, 10).R > bmp.GetPixel(10, 10).R);
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void MeshDetect_GivesItsPointsInsideTheFaceBox()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            using var mesh = new MediaPipeFaceMeshDetector();
            mesh.Initialize();
            using var mat = DrawFace();
            var box = mesh.DetectAndPredict(mat).Single();
            var pts = mesh.Detect(mat, box).Value;
            foreach (var p in pts.OlsonBox.Append(pts.Nose).Append(pts.Chin))
            {
                Assert.True(box.Contains(new OpenCvSharp.Point(p.X, p.Y)), p.ToString());
            }
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void GetImgDetectResult_CutsHeadAndShouldersOrGivesNullWithoutAFace()
        {
            using var detect = NewDetect();
            using var blank = new Mat(800, 600, MatType.CV_8UC3, Scalar.All(230));
            using var blankBmp = blank.ToBitmap();
            Assert.Null(detect.GetImgDetectResult(blankBmp, new Size(300, 400), true));

            using var bmp = DrawFace().ToBitmap();
            var rst = detect.GetImgDetectResult(bmp, new Size(300, 400), true);
            var cut = new Rectangle(rst.Rect.X, rst.Rect.Y, rst.Rect.W, rst.Rect.H);
            // For this portrait the test requires CutOverFlow to be 3 and Rect1 to equal the cut.
            Assert.True(3 == rst.CutOverFlow, cut + " " + rst.faceRect + rst.faceWithHeadRect);
            Assert.Equal(cut, rst.Rect1);
            // head and the shoulders' top inside the cut, the cut inside the picture
            Assert.True(cut.Contains(Rectangle.FromLTRB(200, 200, 400, 600)), cut.ToString());
            Assert.True(new Rectangle(System.Drawing.Point.Empty, rst.SrcImg.Size).Contains(cut));
            Assert.Equal(new Size(300, 400), rst.GrayBmp_ThumbPic.Size);
            // The 600 by 800 source halves to the 300 by 400 thumbnail, so the thumbnail rectangle
            // is the cut with every value halved by integer division.
            Assert.Equal(new Rectangle(cut.X / 2, cut.Y / 2, cut.Width / 2, cut.Height / 2), rst.ThumbRect1);
        }
    }
}
