/*
 * Turns a bitmap into the detection result shown by the interface. It runs face detection on a
 * 24-bit image, then crops with a default output parameter set sized to the preview. It fills
 * GetImgResult with the source, the crop rectangles, the crop image and two thumbnails. The
 * faceRect, faceRectWithHead and pubSrcMat fields are read after the detection call, so that call
 * must refresh them, and the method returns null when no face with a head box is present.
 */
using System.Drawing;
using System.Drawing.Imaging;

using Models;

using OpenCvSharp;

using static OpenCvOp.OpenCvFuns;

using Size = System.Drawing.Size;

namespace OpenCvOp
{
    /// <summary>
    /// FaceDetect 给界面的检测结果
    /// </summary>
    public partial class FaceDetect
    {
        #region 检测结果
        /// <summary>
        /// 检测人脸（可摆正），按预览尺寸裁剪头肩区域，并生成预览缩略图；未发现人脸时返回 null
        /// </summary>
        /// <param name="bmp">源图片</param>
        /// <param name="previewSize">预览控件尺寸</param>
        /// <param name="isCorrectionAngle">是否摆正人脸</param>
        public GetImgResult GetImgDetectResult(Bitmap bmp, Size previewSize, bool isCorrectionAngle)
        {
            GetImgResult tDnnResult;
            // Only 24-bit RGB goes straight to detection; other formats are first drawn onto a
            // 24-bit bitmap of the same size.
            if (bmp.PixelFormat == PixelFormat.Format24bppRgb)
            {
                tDnnResult = GetFaceDnnBySysImage(bmp, previewSize, isCorrectionAngle, false, 0);
            }
            else
            {
                // 检测用 24 位 BGR 图像
                using (var tBmp24 = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb))
                {
                    using (var g = Graphics.FromImage(tBmp24))
                    {
                        g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                    }
                    tDnnResult = GetFaceDnnBySysImage(tBmp24, previewSize, isCorrectionAngle, false, 0);
                }
            }
            // Without a face, the detection bitmap is disposed here because no result will own it.
            if (faceRect.Width <= 0 || faceRect.Height <= 0 || faceRectWithHead == null)
            {
                tDnnResult.handleBmp?.Dispose();
                return null;
            }

            var tOutPar = new outParStru();
            // Only the preview rectangle is set; every other output parameter keeps its default.
            tOutPar.srcShowPicControlRect = new Rectangle(0, 0, previewSize.Width, previewSize.Height);
            var tCutResult = GetImgByOutPar(tOutPar);
            var tSeInfor = "";
            // The crop rectangle is clamped to the source image, so CutRect and the thumbnail
            // frame stay inside it.
            var tCutRect = ClampRectToBounds(GetCutRectByOutPar(tOutPar, ref tSeInfor), pubSrcMat.Size());

            var tRst = new GetImgResult();
            tRst.orgSrc = pubSrcMat;
            tRst.smallest = pubSmallMat;
            tRst.faceRect = Rect2Rectangle(faceRect);
            tRst.faceWithHeadRect = faceRectWithHead;
            tRst.seInfor = tSeInfor;
            tRst.SrcImg = tDnnResult.handleBmp;
            // 没有分辨率信息的图片按 96 dpi
            tRst.SrcImgDpi = bmp.HorizontalResolution > 0 ? bmp.HorizontalResolution : 96;
            tRst.Rect = new CutRect { X = tCutRect.X, Y = tCutRect.Y, W = tCutRect.Width, H = tCutRect.Height };
            tRst.Rect1 = Rect2Rectangle(tCutRect);
            tRst.CutBmp = tCutResult.handleBmp;
            // CutBmp and CurBmp refer to the same bitmap instance.
            tRst.CurBmp = tCutResult.handleBmp;
            tRst.CutOverFlow = cutOverFlow;
            tRst.PreviewRotateBmpSrcSize = tRst.SrcImg.Size;
            tRst.Detect_UpWidth = faceRect.Width;
            tRst.Detect_UpHeight = faceRect.Height;

            // 缩略图：源图按比例放入预览尺寸
            var tThumbSize = FixSize(previewSize, pubSrcMat.Size());
            // Example: a 2000-pixel-wide source in a 500-wide thumbnail gives 0.25, so a crop at X
            // 400 is drawn at X 100. Height uses the same factor.
            var tScal = (float)tThumbSize.Width / tRst.SrcImg.Width;
            tRst.ThumbRect1 = new Rectangle((int)(tCutRect.X * tScal), (int)(tCutRect.Y * tScal), (int)(tCutRect.Width * tScal), (int)(tCutRect.Height * tScal));
            tRst.GrayBmp_ThumbPic = GetThumb(tRst.SrcImg, tThumbSize, Rectangle.Empty);
            tRst.GrayBmp_ThumbPicWithRec = GetThumb(tRst.SrcImg, tThumbSize, tRst.ThumbRect1);
            return tRst;
        }

        /// <summary>
        /// 缩略图，rect 非空时画出裁剪框
        /// </summary>
        static Bitmap GetThumb(Bitmap src, OpenCvSharp.Size size, Rectangle rect)
        {
            // The thumbnail is always 24-bit, with the source stretched to fill it. The red frame
            // is 2 pixels wide and drawn in thumbnail coordinates.
            var tThumb = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(tThumb))
            {
                g.DrawImage(src, new Rectangle(0, 0, size.Width, size.Height));
                if (!rect.IsEmpty)
                {
                    using var tPen = new Pen(Color.Red, 2);
                    g.DrawRectangle(tPen, rect);
                }
            }
            return tThumb;
        }
        #endregion
    }
}
