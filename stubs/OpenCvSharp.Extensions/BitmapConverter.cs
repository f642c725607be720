// Stand-in for the OpenCvSharp4.Extensions package (not served here): the two
// BitmapConverter extension methods the code calls, Bitmap -> Mat and Mat -> Bitmap.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions
{
    /// <summary>
    /// Bitmap 与 Mat 互转：24 位为 CV_8UC3（BGR），32 位为 CV_8UC4（BGRA），8 位索引为 CV_8UC1
    /// </summary>
    public static class BitmapConverter
    {
        public static Mat ToMat(this Bitmap src)
        {
            if (src == null) throw new ArgumentNullException(nameof(src));
            MatType tType;
            Bitmap tBmp = src;
            switch (src.PixelFormat)
            {
                case PixelFormat.Format24bppRgb: tType = MatType.CV_8UC3; break;
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb: tType = MatType.CV_8UC4; break;
                case PixelFormat.Format8bppIndexed: tType = MatType.CV_8UC1; break;
                // In this stub, pixel formats not listed are copied to a new 32-bit ARGB bitmap
                // and read as CV_8UC4, whereas OpenCvSharp's own converter throws for formats it
                // does not support.
                default:
                    // 其它格式先转为 32 位
                    tBmp = new Bitmap(src);
                    tType = MatType.CV_8UC4;
                    break;
            }
            var tData = tBmp.LockBits(new Rectangle(0, 0, tBmp.Width, tBmp.Height), ImageLockMode.ReadOnly, tBmp.PixelFormat);
            try
            {
                using var tHeader = Mat.FromPixelData(tBmp.Height, tBmp.Width, tType, tData.Scan0, tData.Stride);
                return tHeader.Clone();
            }
            finally
            {
                tBmp.UnlockBits(tData);
                if (tBmp != src) tBmp.Dispose();
            }
        }

        public static Bitmap ToBitmap(this Mat src)
        {
            if (src == null) throw new ArgumentNullException(nameof(src));
            PixelFormat tFormat;
            int tChannels = src.Channels();
            if (src.Depth() != MatType.CV_8U) throw new NotSupportedException("只支持 8 位图像");
            switch (tChannels)
            {
                case 1: tFormat = PixelFormat.Format8bppIndexed; break;
                case 3: tFormat = PixelFormat.Format24bppRgb; break;
                case 4: tFormat = PixelFormat.Format32bppArgb; break;
                default: throw new NotSupportedException("不支持的通道数:" + tChannels);
            }
            var tBmp = new Bitmap(src.Width, src.Height, tFormat);
            if (tChannels == 1)
            {
                var tPalette = tBmp.Palette;
                for (int i = 0; i < 256; i++) tPalette.Entries[i] = Color.FromArgb(i, i, i);
                tBmp.Palette = tPalette;
            }
            var tData = tBmp.LockBits(new Rectangle(0, 0, tBmp.Width, tBmp.Height), ImageLockMode.WriteOnly, tFormat);
            try
            {
                int tRowBytes = src.Width * tChannels;
                var tRow = new byte[tRowBytes];
                for (int y = 0; y < src.Height; y++)
                {
                    Marshal.Copy(src.Ptr(y), tRow, 0, tRowBytes);
                    Marshal.Copy(tRow, 0, tData.Scan0 + y * tData.Stride, tRowBytes);
                }
            }
            finally
            {
                tBmp.UnlockBits(tData);
            }
            return tBmp;
        }
    }
}
