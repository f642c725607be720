/*
 * Applies a fixed chain of color adjustments to a bitmap and returns a new bitmap, without
 * changing the input. Each step takes the current Mat and yields a new one, and Swap disposes the
 * old Mat so only one intermediate stays alive. Steps whose parameters are neutral are skipped.
 * The adjustments reuse FaceDetect's static helpers, except AutoLevel, which is local.
 */
using System.Drawing;

using Models;

using OpenCvSharp;
using OpenCvSharp.Extensions;

namespace OpenCvOp
{
    /// <summary>
    /// 按调色参数调整图片
    /// </summary>
    public static class ImageColorAdjTest
    {
        /// <summary>
        /// 依次调整亮度对比度、色相饱和度、三个色调的色彩平衡及自动色阶，参数为默认值的步骤跳过
        /// </summary>
        /// <param name="bmp">源图片</param>
        /// <param name="adj">调色参数</param>
        /// <returns>新图片</returns>
        public static Bitmap Adj(Bitmap bmp, ColorAdjPar adj)
        {
            Mat tMat = bmp.ToMat();
            if (tMat.Channels() == 4)
            {
                // Alpha is dropped because the later steps work on three-channel BGR.
                Cv2.CvtColor(tMat, tMat, ColorConversionCodes.BGRA2BGR);
            }
            if (adj.Brightness != 0 || adj.GetUseContrast != 1)
            {
                tMat = Swap(tMat, FaceDetect.AdjustBrightnessContrast(tMat, adj.GetUseContrast, adj.Brightness));
            }
            if (adj.HueDelta != 0 || adj.GetUseSaturationScale != 1)
            {
                tMat = Swap(tMat, FaceDetect.AdjustHueSaturation2(tMat, adj.HueDelta, adj.GetUseSaturationScale));
            }
            var tShadows = (adj.CdlCyanRed, adj.CdlMagentaGreen, adj.CdlYellowBlue);
            var tMidtones = (adj.CdmCyanRed, adj.CdmMagentaGreen, adj.CdmYellowBlue);
            var tHighlights = (adj.CdhCyanRed, adj.CdhMagentaGreen, adj.CdhYellowBlue);
            if (tShadows != (0, 0, 0) || tMidtones != (0, 0, 0) || tHighlights != (0, 0, 0))
            {
                tMat = Swap(tMat, FaceDetect.ApplyColorBalance(tMat, tShadows, tMidtones, tHighlights, adj.IsCdKeepLight));
            }
            if (adj.IsAutoBrightLever && adj.AutoAdjValue != 0)
            {
                tMat = Swap(tMat, AutoLevel(tMat, adj.AutoAdjValue));
            }
            var tRst = tMat.ToBitmap();
            tMat.Dispose();
            return tRst;
        }

        /// <summary>
        /// The step call is evaluated before Swap runs, so the old Mat is read first and freed only
        /// afterwards.
        /// </summary>
        static Mat Swap(Mat old, Mat now)
        {
            old.Dispose();
            return now;
        }

        /// <summary>
        /// 自动色阶：按灰度裁去两端各 value/10 % 的像素后，三个通道一起拉伸到 0..255（不偏色）
        /// </summary>
        static Mat AutoLevel(Mat src, int value)
        {
            // Example: value 5 clips 0.5% at each end. Values beyond ±100 cap at 10%, and the sign
            // is ignored.
            var tClip = System.Math.Min(System.Math.Abs(value), 100) / 1000.0;
            using var tGray = new Mat();
            using var tHist = new Mat();
            Cv2.CvtColor(src, tGray, ColorConversionCodes.BGR2GRAY);
            Cv2.CalcHist(new[] { tGray }, new[] { 0 }, null, tHist, 1, new[] { 256 }, new[] { new Rangef(0, 256) });
            double tTotal = tGray.Total(), tSum = 0;
            int tLow = 0, tHigh = 255;
            // tLow is the first gray level where the running count passes the clip share; tHigh is
            // found the same way from the top.
            for (int i = 0; i < 256; i++) { tSum += tHist.At<float>(i); if (tSum > tTotal * tClip) { tLow = i; break; } }
            tSum = 0;
            for (int i = 255; i >= 0; i--) { tSum += tHist.At<float>(i); if (tSum > tTotal * tClip) { tHigh = i; break; } }
            var tDst = new Mat();
            // Example: tLow 20 and tHigh 220 give scale 1.275 and offset −25.5, so 20 maps to 0
            // and 220 to 255. If tHigh ≤ tLow, the image is copied unchanged.
            src.ConvertTo(tDst, MatType.CV_8U, tHigh > tLow ? 255.0 / (tHigh - tLow) : 1, tHigh > tLow ? -tLow * 255.0 / (tHigh - tLow) : 0);
            return tDst;
        }
    }
}
