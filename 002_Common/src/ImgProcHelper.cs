/*
 * Static GDI+ helpers for loading an image fully into memory, checking a size against inclusive
 * bounds, flipping and scaling bitmaps, and rotation geometry. The loader logs through
 * CommonWin32.Log and returns null on failure, so callers must check for null. FlipImg and
 * ResizeByMinSide return new bitmaps and leave the source unchanged. For rotation,
 * GetRotatedPointByAngle computes cos and sin once, transftPointByAnti_Clockwise uses that pair to
 * map an offset back, and GetCcwRotatedSize gives the bounding size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Common
{
    /// <summary>
    /// 图片处理的公共方法
    /// </summary>
    public static class ImgProcHelper
    {
        #region 读取与检查
        /// <summary>
        /// 从文件读取图片，读入内存后不占用文件（DPI 与 EXIF 保留）
        /// </summary>
        /// <param name="path">图片路径</param>
        /// <returns>图片，文件无法读取时为 null</returns>
        public static Bitmap LoadBitmapFromFile(string path)
        {
            // Reading all bytes first releases the file before decoding, so the source can later
            // be overwritten; a missing file, denied access or undecodable data all end in the
            // catch.
            try
            {
                // 内存流随图片一起存活，不能释放
                return (Bitmap)Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
            }
            catch (Exception ex)
            {
                // The failure is logged and reported as null rather than thrown.
                CommonWin32.Log("图片无法读取:" + path + " " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 检查图片尺寸是否在范围内（含边界）
        /// </summary>
        /// <returns>宽高都在范围内时为 true</returns>
        public static bool IfYsImgSizeIsOk(Size size, int minWidth, int maxWidth, int minHeight, int maxHeight)
        {
            // Both ends count: a width of 600 passes the range 600..800.
            return size.Width >= minWidth && size.Width <= maxWidth && size.Height >= minHeight && size.Height <= maxHeight;
        }
        #endregion

        #region 翻转与缩放
        /// <summary>
        /// 翻转图片
        /// </summary>
        /// <param name="bmp">源图片</param>
        /// <param name="flipX">左右翻转</param>
        /// <param name="flipY">上下翻转</param>
        /// <returns>翻转后的新图片，源图片为 null 时为 null</returns>
        public static Bitmap FlipImg(Bitmap bmp, bool flipX, bool flipY)
        {
            if (bmp == null)
                return null;

            // RotateFlip works in place, so the clone keeps the caller's bitmap intact; with
            // neither flag set an unchanged copy is returned.
            Bitmap tBmp = (Bitmap)bmp.Clone();
            if (flipX && flipY)
                tBmp.RotateFlip(RotateFlipType.RotateNoneFlipXY);
            else if (flipX)
                tBmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
            else if (flipY)
                tBmp.RotateFlip(RotateFlipType.RotateNoneFlipY);
            return tBmp;
        }

        /// <summary>
        /// 把源尺寸按比例缩放到刚好放进目标尺寸并居中
        /// </summary>
        /// <param name="src">源尺寸</param>
        /// <param name="dst">目标尺寸</param>
        /// <returns>目标内居中的矩形</returns>
        public static Rectangle GetFitRect(Size src, Size dst)
        {
            // The smaller ratio makes the whole source fit: 600x800 into 300x300 gives ratios 0.5
            // and 0.375, so 225x300 at x = 37, y = 0.
            double tScale = Math.Min((double)dst.Width / src.Width, (double)dst.Height / src.Height);
            int tW = (int)Math.Round(src.Width * tScale);
            int tH = (int)Math.Round(src.Height * tScale);
            return new Rectangle((dst.Width - tW) / 2, (dst.Height - tH) / 2, tW, tH);
        }

        /// <summary>
        /// 按比例缩放，使短边等于 minSide
        /// </summary>
        /// <param name="bmp">源图片</param>
        /// <param name="minSide">缩放后的短边长度</param>
        /// <returns>缩放后的新图片</returns>
        public static Bitmap ResizeByMinSide(Bitmap bmp, int minSide)
        {
            // Example: 600x800 with minSide 300 gives scale 0.5 and a 300x400 result; Math.Max
            // keeps each side at least one pixel for extreme aspect ratios.
            double tScale = (double)minSide / Math.Min(bmp.Width, bmp.Height);
            Bitmap tBmp = new Bitmap(Math.Max(1, (int)Math.Round(bmp.Width * tScale)), Math.Max(1, (int)Math.Round(bmp.Height * tScale)));
            using (Graphics g = Graphics.FromImage(tBmp))
            {
                // Bicubic interpolation with half-pixel offsets avoids blocky edges and a
                // half-pixel shift when scaling.
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(bmp, 0, 0, tBmp.Width, tBmp.Height);
            }
            return tBmp;
        }
        #endregion

        #region 旋转几何
        /// <summary>
        /// 尺寸旋转 angle 度后的外接尺寸
        /// </summary>
        /// <param name="size">尺寸</param>
        /// <param name="angle">角度（度）</param>
        /// <returns>外接矩形的尺寸</returns>
        public static SizeF GetCcwRotatedSize(SizeF size, float angle)
        {
            double tRad = angle * Math.PI / 180.0;
            // Absolute values make any quadrant give a positive size: 100x50 at 30° gives
            // 100·0.866+50·0.5 ≈ 111.6 by 50·0.866+100·0.5 ≈ 93.3.
            double tCos = Math.Abs(Math.Cos(tRad));
            double tSin = Math.Abs(Math.Sin(tRad));
            return new SizeF((float)(size.Width * tCos + size.Height * tSin), (float)(size.Width * tSin + size.Height * tCos));
        }

        /// <summary>
        /// 角度对应的 (cos, sin)
        /// </summary>
        /// <param name="angle">角度（度）</param>
        /// <returns>X 为 cos，Y 为 sin</returns>
        public static PointF GetRotatedPointByAngle(float angle)
        {
            double tRad = angle * Math.PI / 180.0;
            // Signs are kept here, unlike GetCcwRotatedSize, because the direction of the turn
            // matters.
            return new PointF((float)Math.Cos(tRad), (float)Math.Sin(tRad));
        }

        /// <summary>
        /// 把旋转后画面（外接尺寸为 size）中相对中心的偏移逆时针转回原图方向：
        /// Graphics.RotateTransform(angle) 在 y 向下的画面里是顺时针，这里转 -angle
        /// </summary>
        /// <param name="pt">相对旋转后画面中心的偏移，与 size 无关</param>
        /// <param name="size">旋转后画面的外接尺寸</param>
        /// <param name="cosSin">GetRotatedPointByAngle 的结果</param>
        /// <returns>原图方向上的偏移</returns>
        public static PointF transftPointByAnti_Clockwise(PointF pt, SizeF size, PointF cosSin)
        {
            // This is rotation by -angle; with angle 90 (cos 0, sin 1) the offset (10, 0) becomes
            // (0, -10).
            return new PointF(pt.X * cosSin.X + pt.Y * cosSin.Y, -pt.X * cosSin.Y + pt.Y * cosSin.X);
        }
        #endregion
    }
}
