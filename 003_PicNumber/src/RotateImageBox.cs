/*
 * Control that draws one image rotated by an angle, optionally scaled to fit and centred.
 * SetImageWithRotate swaps in the image and requests a repaint, OnPaint does the drawing, and
 * Dispose frees whichever image is still held.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PicNumber
{
    /// <summary>
    /// 图片显示控件：按角度旋转显示一张图片，图片由本控件持有
    /// </summary>
    public class RotateImageBox : Control
    {
        #region 字段
        private Image image;
        private int rotateAngle;
        private bool isFit = true;
        private bool isCenter = true;
        #endregion

        #region 构造函数
        public RotateImageBox()
        {
            // User-painted and double-buffered, with a full repaint on every resize so the fit
            // scale is recomputed.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }
        #endregion

        #region 方法
        /// <summary>
        /// 显示图片并旋转
        /// </summary>
        /// <param name="img">要显示的图片，之后由本控件持有</param>
        /// <param name="isDisposeOld">是否释放上一张图片</param>
        /// <param name="angle">顺时针旋转角度</param>
        /// <param name="isFit">是否缩放到控件大小</param>
        /// <param name="isCenter">是否居中显示，否则靠左上</param>
        /// <param name="isRefresh">是否立即重绘</param>
        public void SetImageWithRotate(Image img, bool isDisposeOld, int angle, bool isFit, bool isCenter, bool isRefresh)
        {
            Image tOldImage = image;
            image = img;
            rotateAngle = angle;
            this.isFit = isFit;
            this.isCenter = isCenter;
            // The reference check stops a call that passes the current image again from disposing
            // the image it just stored.
            if (isDisposeOld && tOldImage != null && !ReferenceEquals(tOldImage, img))
            {
                tOldImage.Dispose();
            }
            if (isRefresh)
            {
                // Refresh paints at once, while Invalidate only queues a paint.
                Refresh();
            }
            else
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image == null)
            {
                return;
            }
            // 旋转后外接矩形的大小，例如 100×50 转 90 度为 50×100
            double tRadian = rotateAngle * Math.PI / 180d;
            float tCos = (float)Math.Abs(Math.Cos(tRadian));
            float tSin = (float)Math.Abs(Math.Sin(tRadian));
            float tRotW = image.Width * tCos + image.Height * tSin;
            float tRotH = image.Width * tSin + image.Height * tCos;
            // Fit uses the tighter axis. Example: a 100×50 image at 30° has bounds of about
            // 111.6×93.3, so in a 200×100 client the scale is Min(1.79, 1.07) = 1.07.
            float tScale = isFit ? Math.Min(ClientSize.Width / tRotW, ClientSize.Height / tRotH) : 1f;
            // When not centred, the centre sits at half the scaled bounds, so the rotated box
            // starts at the top-left corner.
            float tCenterX = isCenter ? ClientSize.Width / 2f : tRotW * tScale / 2f;
            float tCenterY = isCenter ? ClientSize.Height / 2f : tRotH * tScale / 2f;

            Graphics g = e.Graphics;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // Translate, then rotate, then scale, so the image drawn around (0,0) turns about its
            // own centre.
            g.TranslateTransform(tCenterX, tCenterY);
            g.RotateTransform(rotateAngle);
            g.ScaleTransform(tScale, tScale);
            g.DrawImage(image, -image.Width / 2f, -image.Height / 2f, image.Width, image.Height);
            g.ResetTransform();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && image != null)
            {
                image.Dispose();
                image = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
