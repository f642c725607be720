/*
 * Static helpers for OpenCV images: a clipped crop copied into its own Mat, fitting an image size
 * into a control with the aspect ratio kept, rectangle conversion, and colour conversions between
 * BGR, HSV and a mapped grey level. Each Mat-returning method gives a new Mat that the caller must
 * dispose, and none of them writes to its input.
 */
using System;
using System.Drawing;

using OpenCvSharp;

namespace OpenCvOp
{
    /// <summary>
    /// OpenCV 图像的公共方法
    /// </summary>
    public static class OpenCvFuns
    {
        #region 区域与尺寸
        /// <summary>
        /// 取矩形区域的图像（矩形先限定在图像内），返回新的 Mat，区域为空时返回空 Mat
        /// </summary>
        public static Mat getMatByRect(Mat src, Rect rect)
        {
            var tRect = rect.Intersect(new Rect(0, 0, src.Width, src.Height));
            if (tRect.Width <= 0 || tRect.Height <= 0)
            {
                return new Mat();
            }
            // The ROI header shares src's pixels; Clone copies them so that the result stays valid
            // after src is disposed, while the header itself is released at once.
            using var tRoi = new Mat(src, tRect);
            return tRoi.Clone();
        }

        /// <summary>
        /// 图像按比例缩放后放入控件的尺寸，如 1200x1600 放入 600x600 为 450x600
        /// </summary>
        public static OpenCvSharp.Size FixSize(System.Drawing.Size controlSize, OpenCvSharp.Size srcSize)
        {
            if (srcSize.Width <= 0 || srcSize.Height <= 0)
            {
                return new OpenCvSharp.Size();
            }
            // The smaller ratio wins so both sides fit: control 300x100 and source 50x400 give
            // min(6, 0.25) = 0.25, so the result is 12x100, because Math.Round rounds 12.5 to the
            // even 12; Math.Max keeps each side at least 1 even when the control size is 0.
            var tScal = Math.Min((double)controlSize.Width / srcSize.Width, (double)controlSize.Height / srcSize.Height);
            return new OpenCvSharp.Size(Math.Max(1, (int)Math.Round(srcSize.Width * tScal)), Math.Max(1, (int)Math.Round(srcSize.Height * tScal)));
        }

        public static Rectangle Rect2Rectangle(Rect rect)
        {
            return new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        }
        #endregion

        #region 颜色空间
        /// <summary>
        /// BGR 图像转 HSV（8 位时 H 为 0..180）
        /// </summary>
        public static Mat RGB2HSV(Mat src)
        {
            var tDst = new Mat();
            Cv2.CvtColor(src, tDst, ColorConversionCodes.BGR2HSV);
            return tDst;
        }

        /// <summary>
        /// HSV 图像转回 BGR
        /// </summary>
        public static Mat HSV2BGR(Mat hsv)
        {
            var tDst = new Mat();
            Cv2.CvtColor(hsv, tDst, ColorConversionCodes.HSV2BGR);
            return tDst;
        }

        /// <summary>
        /// BGR 图像转灰度，每个灰度值再经 map 换算，结果为 CV_32SC1
        /// </summary>
        public static Mat RGB2GRAY(Mat src, Func<int, int> map)
        {
            using var tGray = new Mat();
            Cv2.CvtColor(src, tGray, ColorConversionCodes.BGR2GRAY);
            // A 256-entry int32 table lets map return values outside 0..255; LUT on the 8-bit grey
            // image then produces CV_32SC1, the depth of the table.
            using var tLut = new Mat(1, 256, MatType.CV_32SC1);
            for (int i = 0; i < 256; i++)
            {
                tLut.Set(0, i, map(i));
            }
            var tDst = new Mat();
            Cv2.LUT(tGray, tLut, tDst);
            return tDst;
        }
        #endregion
    }
}
