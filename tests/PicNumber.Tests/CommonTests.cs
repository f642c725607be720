/*
 * xUnit checks for helpers in Common and Models: the option and UI-parameter files ParaOp writes
 * and reads back, the machine code from HardSingelCode, JSON save and load with the colon
 * substitution, the image size check and the manual-crop rotation round trip, and the DPI
 * ImageExifMetadata.Save writes. Each check works on temp files named by a fresh GUID so that runs
 * never share a file, and it deletes the files it created.
 */
using Common;
using Models;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace PicNumber.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// The GUID in N format is 32 hex digits with no dashes, so a second call yields a path
        /// that does not exist yet, which serves as the missing file.
        /// </summary>
        private static string TempFile(string ext) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);

        [Fact]
        public void ParaOp_WriteThenRead_MissingFileGivesDefaults_ReadsUiFile()
        {
            var op = new ParaOp();
            string path = TempFile(".txt");
            var o = new outParStru { BiaoZhuKuangYouc = 3, QueRenKuangYouc = 0, IsOutHe = true, IsOutJson = false, IsZhengfuBili = true, IsQianmin = true, IsGaoLiangKuang = false, IsQuDiao = true, BallSize = 220 };
            Assert.True(op.WriteOption(o, path));
            var r = op.ReadOption(path);
            Assert.Equal((3, 0, true, false, true, true, false, true, 220f),
                (r.BiaoZhuKuangYouc, r.QueRenKuangYouc, r.IsOutHe, r.IsOutJson, r.IsZhengfuBili, r.IsQianmin, r.IsGaoLiangKuang, r.IsQuDiao, r.BallSize));

            // This path was never written, so ReadOption falls back to its defaults: 1, 1, false
            // and 150.
            var d = op.ReadOption(TempFile(".txt"));
            Assert.Equal((1, 1, false, 150f), (d.BiaoZhuKuangYouc, d.QueRenKuangYouc, d.IsOutHe, d.BallSize));

            // Lines are trimmed and an empty line reads as null, which is why the third field
            // comes back null.
            File.WriteAllLines(path, new[] { " B ", "Ctrl", "", "M" });
            var u = op.ReadOutUiPar(path);
            Assert.Equal(("B", "Ctrl", null, "M"), (u.BtnB, u.BtnCtrl, u.CbColour, u.BtnM));

            // 行数不足（旧版本或未写完）：缺少的行取默认值
            File.WriteAllLines(path, new[] { "4", "True" });
            var p = op.ReadOption(path);
            Assert.Equal((4, 1, false, 150f), (p.BiaoZhuKuangYouc, p.QueRenKuangYouc, p.IsOutJson, p.BallSize));
            u = op.ReadOutUiPar(path);
            Assert.Equal(("4", "True", null, null), (u.BtnB, u.BtnCtrl, u.CbColour, u.BtnM));
            File.Delete(path);
        }

        [Fact]
        public void HardSingelCode_IsThisMachinesStableCode()
        {
            string v = HardSingelCode.Value();
            Assert.False(string.IsNullOrEmpty(v));
            // Value must return the same non-empty string on every call, and Value2 must match it,
            // so the code may not depend on time or random input.
            Assert.Equal(v, HardSingelCode.Value());
            Assert.Equal(v, HardSingelCode.Value2());
        }

        public class SavedText
        {
            public string txtOutPath { get; set; } = "";
        }

        [Fact]
        public void JsonHelper_ColonSurvivesSaveAndLoad()
        {
            // 同 SaveUi：':' 存为 '^'，序列化后经 ReplaceConvert 写入；同 initUi：读取后再经 ReplaceConvert
            var jp = new JsonHelper();
            string path = TempFile(".json");
            File.WriteAllText(path, JsonHelper.ReplaceConvert(jp.Serialize3(new SavedText { txtOutPath = "C:/out/".Replace(":", "^") })));
            Assert.Equal("C:/out/", JsonHelper.ReplaceConvert(jp.LoadJson<SavedText>(path).txtOutPath));
            // A missing file gives an object holding the property's default empty string rather
            // than null or an exception.
            Assert.Equal("", jp.LoadJson<SavedText>(TempFile(".json")).txtOutPath);
            File.Delete(path);
        }

        [Fact]
        public void ImgProcHelper_SizeCheckAndManualCropRotation()
        {
            // Both bounds are inclusive: 100x200 passes at the edges, while one pixel past them,
            // 301 wide or 49 high, fails.
            Assert.True(ImgProcHelper.IfYsImgSizeIsOk(new Size(100, 200), 100, 300, 50, 200));
            Assert.False(ImgProcHelper.IfYsImgSizeIsOk(new Size(301, 200), 100, 300, 50, 200));
            Assert.False(ImgProcHelper.IfYsImgSizeIsOk(new Size(100, 49), 100, 300, 50, 200));

            // 原图上一点在预览（Graphics.RotateTransform 转 angle）的外接画面里的位置作为 manualCenter，
            // RenderManualResult 的计算应把它转回原图上的同一点
            var src = new SizeF(400, 300);
            var p = new PointF(310, 80);
            foreach (float angle in new[] { 0f, 30f, -75f, 90f })
            {
                // Matrix calls prepend by default, so points are first shifted so that the source
                // centre is at the origin, then rotated by angle, then moved to the centre of the
                // rotated bounding size, the same mapping as the preview.
                SizeF rs = ImgProcHelper.GetCcwRotatedSize(src, angle);
                var m = new Matrix();
                m.Translate(rs.Width / 2, rs.Height / 2);
                m.Rotate(angle);
                m.Translate(-src.Width / 2, -src.Height / 2);
                var pts = new[] { p };
                m.TransformPoints(pts);
                PointF manualCenter = pts[0];

                // r is the offset from the preview centre to the chosen point; turning it back
                // through the rotation and subtracting it from the source centre must land on p to
                // two decimals.
                var r = new PointF(rs.Width / 2 - manualCenter.X, rs.Height / 2 - manualCenter.Y);
                r = ImgProcHelper.transftPointByAnti_Clockwise(r, rs, ImgProcHelper.GetRotatedPointByAngle(angle));
                var center = new PointF(src.Width / 2 - r.X, src.Height / 2 - r.Y);
                Assert.Equal(p.X, center.X, 2);
                Assert.Equal(p.Y, center.Y, 2);
            }
            // A quarter turn swaps the sides: 400x300 becomes 300x400.
            Assert.Equal(new SizeF(300, 400), ImgProcHelper.GetCcwRotatedSize(src, 90).ToSize());
        }

        [Fact]
        public void ImageExifMetadata_SavesGivenDpiInPathFormat()
        {
            using (var bmp = new Bitmap(40, 30))
            {
                foreach (var (ext, format) in new[] { (".jpg", ImageFormat.Jpeg), (".png", ImageFormat.Png), (".tif", ImageFormat.Tiff), (".bmp", ImageFormat.Bmp) })
                {
                    string path = TempFile(ext);
                    ImageExifMetadata.Save(bmp, path, 3, ext.Length, 300, true);
                    using (var back = ImgProcHelper.LoadBitmapFromFile(path))
                    {
                        Assert.Equal(format, back.RawFormat);
                        // libgdiplus 不读 BMP 的分辨率，BMP 直接看信息头的每米像素数
                        float dpi = format == ImageFormat.Bmp ? BitConverter.ToInt32(File.ReadAllBytes(path), 38) * 0.0254f : back.HorizontalResolution;
                        Assert.Equal(300f, dpi, 0);
                    }
                    File.Delete(path);
                }
            }
        }
    }
}
