/*
 * Small numeric and geometry helpers with no OpenCV types: a logistic function, and a clamp that
 * keeps a crop box inside an allowed range and returns its corners.
 */
using System;
using System.Drawing;

namespace Common
{
    /// <summary>
    /// 公共的计算方法（不含 OpenCV 类型）
    /// </summary>
    public static class CommonFuns
    {
        #region 数值
        /// <summary>
        /// S 形函数，结果在 0..1 之间，0 时为 0.5
        /// </summary>
        public static double Sigmoid01(double x)
        {
            // For a large negative x, Math.Exp(-x) becomes infinity and the result is 0. For x = 2
            // the result is about 0.881.
            return 1.0 / (1.0 + Math.Exp(-x));
        }
        #endregion

        #region 裁剪框范围
        /// <summary>
        /// 取裁剪框限定在范围内后的四个角点：左上、右上、右下、左下
        /// </summary>
        /// <param name="size">裁剪框大小</param>
        /// <param name="range">裁剪框可移动的范围，空时不限制</param>
        /// <param name="rangeOut">允许裁剪框移出范围</param>
        /// <param name="pt">裁剪框左上角</param>
        /// <returns>四个角点</returns>
        public static Point[] GetBakRectByrange(Size size, Rectangle range, bool rangeOut, PointD pt)
        {
            int tX = (int)pt.X;
            int tY = (int)pt.Y;
            // Example: range (0,0,100,100), size 40×40 and pt (80,-5) give tX = Max(Min(80,60),0)
            // = 60 and tY = Max(Min(-5,60),0) = 0. The corners are then (60,0), (100,0), (100,40)
            // and (60,40).
            if (!range.IsEmpty && !rangeOut)
            {
                // 先靠右下再靠左上，框比范围大时与范围左上对齐
                tX = Math.Max(Math.Min(tX, range.Right - size.Width), range.X);
                tY = Math.Max(Math.Min(tY, range.Bottom - size.Height), range.Y);
            }
            return new Point[]
            {
                new Point(tX, tY),
                new Point(tX + size.Width, tY),
                new Point(tX + size.Width, tY + size.Height),
                new Point(tX, tY + size.Height)
            };
        }
        #endregion
    }
}
