/*
 * Holds FaceDetect's per-image face state and algorithm parameters, and computes the rectangles
 * derived from them: a head-and-shoulders crop in source coordinates, its mapping to display
 * coordinates, and clamped face ranges. CalHeadCutRect is the core. Calmode_1 and mode0 both call
 * it and then scale its result to a control size, and it writes the shared cutOverFlow field that
 * Calmode_1 copies out. The file also turns a segmentation output into an 8-bit mask, blends an
 * image with itself, and builds tone masks and a luminosity restore for color balance.
 */
using System;

using FaceDetDNN_net;

using FaceDetKpyDnn;

using Models;

using OpenCvSharp;

namespace OpenCvOp
{
    /// <summary>
    /// FaceDetect 的参数、人脸范围及裁剪框计算
    /// </summary>
    public partial class FaceDetect
    {
        #region 人脸与参数
        /// <summary>
        /// 当前图像的人脸框
        /// </summary>
        Rect faceRect;
        /// <summary>
        /// 含头顶的人脸框，可超出图像
        /// </summary>
        Rect? faceRectWithHead = null;
        /// <summary>
        /// 人脸向外扩 edge 后限定在图像内的显示范围
        /// </summary>
        Rect faceShowImgRange;
        /// <summary>
        /// 最近一次缩放显示的源图区域及控件尺寸
        /// </summary>
        Rect faceCutRectRange;
        /// <summary>
        /// Control size that mode0 uses when mapping crops to display coordinates. It stays zero
        /// until SetFaceCutRectRange runs, and a zero size makes SrcRectToShow return source
        /// coordinates unchanged.
        /// </summary>
        System.Drawing.Size faceCutShowSize;
        /// <summary>
        /// 最近一次裁剪框：3 正常，2 人头过大，1 已自动适应
        /// </summary>
        int cutOverFlow = 3;
        /// <summary>
        /// 裁去头顶留白
        /// </summary>
        bool isClipHead = false;

        readonly object locker = new object();

        /// <summary>
        /// 当前算法参数
        /// </summary>
        AlgPar NowPram { get; } = new AlgPar();

        /// <summary>
        /// 输出处理前通知当前算法参数，处理者的修改作用于本次处理
        /// </summary>
        public event Action<AlgPar> OnAlgSet;

        /// <summary>
        /// 头顶检测越界时通知（剩余行数、信息）
        /// </summary>
        public event Action<int, string> CountDowd;

        /// <summary>
        /// 眼睛分类模型及图片尺寸范围
        /// </summary>
        public EyeClassifierModel eyeClassifierModel = new EyeClassifierModel();

        /// <summary>
        /// 眼睛模型已载入
        /// </summary>
        public bool IsModelOk => eyeClassifierModel.IfInitModelComplete();

        /// <summary>
        /// 自动亮度上限变化：小于 9.9 时按上限设置自动亮度滑块（0.25..1.81），否则不自动调整
        /// </summary>
        void SelfiChange(float brightLimit)
        {
            // Example: brightLimit 4.95 gives 0.25 + 0.5 × 1.56 = 1.03, and 0 gives 0.25. Negative
            // limits count as 0, and 9.9 or more turns auto adjustment off with the slider at 0.
            NowPram.doAutoSlider = brightLimit < 9.9f;
            NowPram.AutoSlider = NowPram.doAutoSlider ? 0.25 + Math.Max(brightLimit, 0) / 9.9 * (1.81 - 0.25) : 0;
        }

        /// <summary>
        /// 从输出参数取自动色调强度及背景：replacePar.ReType 1 纯色，2 图片
        /// </summary>
        public void SetPubPar(outParStru outPar)
        {
            ChangeValue.autoAdjValue = outPar.GetColorAdjPar().AutoAdjValue;
            // Background fields are reset first, so a call without a replacement background clears
            // the previous choice. Only the solid-color branch touches RepBgPic.
            NowPram.bgRepPicPath = null;
            NowPram.IsTransparentBackground = false;
            var tRep = outPar.replacePar;
            if (!outPar.IsUseRepBg || tRep == null)
            {
                return;
            }
            NowPram.IsTransparentBackground = tRep.IsTransparent;
            if (tRep.ReType == 1)
            {
                RepBgPic?.Dispose();
                // A 1×1 Mat holds the color, and the Scalar is given B, G, R to match OpenCV's BGR
                // channel order.
                RepBgPic = new Mat(1, 1, MatType.CV_8UC3, new Scalar(tRep.B, tRep.G, tRep.R));
            }
            else if (tRep.ReType == 2)
            {
                NowPram.bgRepPicPath = tRep.RepBgPath;
            }
        }
        #endregion

        #region 人脸范围
        /// <summary>
        /// 记录缩放显示的源图区域（限定在图像内）及控件尺寸，mode0 按此尺寸换算显示坐标
        /// </summary>
        void SetFaceCutRectRange(Rect srcRect, OpenCvSharp.Size srcSize, System.Drawing.Size controlSize, float scal)
        {
            // Only the clamped source region is stored; the control size is what mode0 later
            // passes to SrcRectToShow.
            faceCutRectRange = ClampRectToBounds(srcRect, srcSize);
            faceCutShowSize = controlSize;
        }

        /// <summary>
        /// 记录人脸向外扩 edge 并限定在图像内的显示范围
        /// </summary>
        void softenFaceShowImgRange(Rect rect, OpenCvSharp.Size size, int edge)
        {
            // Example: face (100,100,50,50) with edge 20 becomes (80,80,90,90) before it is
            // clamped to the image.
            faceShowImgRange = ClampRectToBounds(new Rect(rect.X - edge, rect.Y - edge, rect.Width + edge * 2, rect.Height + edge * 2), size);
        }

        /// <summary>
        /// 头部框内去掉头顶及两侧后的脸部区域，限定在图像内
        /// </summary>
        Rect getSelfiTopRectByFace(OpenCvSharp.Size size, Rect headRect)
        {
            // Example: head (0,0,120,160) gives tEdge 20 and the rect (20,40,80,80). A quarter of
            // the height is dropped at the top, the middle half is kept, and a sixth is trimmed
            // from each side.
            var tEdge = headRect.Width / 6;
            return ClampRectToBounds(new Rect(headRect.X + tEdge, headRect.Y + headRect.Height / 4, headRect.Width - tEdge * 2, headRect.Height / 2), size);
        }
        #endregion

        #region 裁剪框
        /// <summary>
        /// 手动模式的裁剪框
        /// </summary>
        Rect GetCutRectByHand(OpenCvSharp.Size cutMatSize)
        {
            return NowPram.handModeSrcRect;
        }

        /// <summary>
        /// 按人脸计算头肩裁剪框（显示坐标），cutOverFlow 同 GetImgResult.CutOverFlow
        /// </summary>
        Rect Calmode_1(OpenCvSharp.Size cutMatSize, out int cutOverFlow, Rect faceRect, Rect faceRectWithHead, int headTopY, outParStru outPar)
        {
            // Percent values are divided by 100 here. The bottom margin is at least 0.12 unless
            // isShortHead is set, and the extra 0.26 head height above the top is dropped when the
            // head is clipped or short.
            var tRect = CalHeadCutRect(cutMatSize, faceRect, headTopY, outPar.smallYielPre / 100f,
                Math.Max(outPar.downPre / 100f, outPar.isShortHead ? 0f : 0.12f), isClipHead || outPar.isShortHead ? 0 : 0.26f, outPar.finalSize);
            // The out parameter shadows the field, so this.cutOverFlow reads what CalHeadCutRect
            // just stored.
            cutOverFlow = this.cutOverFlow;
            return SrcRectToShow(tRect, cutMatSize, outPar.srcShowPicControlRect.Size);
        }

        /// <summary>
        /// 按人脸计算头肩裁剪框（显示坐标，控件尺寸取最近一次缩放显示的）
        /// </summary>
        Rect mode0(modePar par)
        {
            // The source size comes from pubSrcMat, so that Mat must already hold the current
            // image.
            var tSrcSize = pubSrcMat.Size();
            var tRect = CalHeadCutRect(tSrcSize, par.faceRect, par.headTopY, par.toPicPros, par.downPre, par.OrgHeadPre, par.finalSize);
            return SrcRectToShow(tRect, tSrcSize, faceCutShowSize);
        }

        /// <summary>
        /// 头肩裁剪框（源图坐标）：头顶上留白 (headPre + topPre) 个头高，下巴下留 (0.3 + downPre) 个头高，
        /// 宽高比取 aspectSize（空时取源图），以人脸为中心。超出图像时缩小或移入图像，并记录 cutOverFlow
        /// </summary>
        Rect CalHeadCutRect(OpenCvSharp.Size srcSize, Rect face, int headTopY, float topPre, float downPre, float headPre, OpenCvSharp.Size aspectSize)
        {
            // Head height is the face bottom (chin) minus the head top. It is at least 1, so a
            // head top at or below the chin still gives a positive height.
            double tHeadH = Math.Max(face.Bottom - headTopY, 1);
            double tTop = headTopY - tHeadH * (headPre + topPre);
            // Example: face (100,200,100,100) has bottom 300; with headTopY 150, tHeadH is 150.
            // With headPre 0.26 and topPre 0.1, tTop = 150 − 54 = 96, and with downPre 0.12, tH =
            // 204 + 63 = 267. A 3:4 aspect then gives tW ≈ 200 and tX ≈ 50.
            double tH = face.Bottom - tTop + tHeadH * (0.3 + downPre);
            double tAspect = aspectSize.Width > 0 && aspectSize.Height > 0 ? (double)aspectSize.Width / aspectSize.Height : (double)srcSize.Width / srcSize.Height;
            double tW = tH * tAspect;
            double tX = face.X + face.Width / 2.0 - tW / 2;

            // Reset to 3 on every call; only the shrink or shift steps below lower it.
            cutOverFlow = 3;
            var tScal = Math.Min(1, Math.Min(srcSize.Width / tW, srcSize.Height / tH));
            if (tScal < 1)
            {
                // 框比图像大：按比例缩小，中心不变
                cutOverFlow = tH * tScal < tHeadH ? 2 : 1;
                // Shifting X by half the lost width keeps the horizontal center. The top edge is
                // not moved, so shrinking pulls the bottom up.
                tX += tW * (1 - tScal) / 2;
                tW *= tScal;
                tH *= tScal;
            }
            // The upper bounds are never negative, because the scale step has already made the box
            // fit inside the image.
            var tX1 = Clamp(tX, 0, srcSize.Width - tW);
            var tY1 = Clamp(tTop, 0, srcSize.Height - tH);
            // A shift of one pixel or more on an otherwise normal crop marks it as auto-fitted
            // (1); sub-pixel moves keep 3.
            if (cutOverFlow == 3 && (Math.Abs(tX1 - tX) >= 1 || Math.Abs(tY1 - tTop) >= 1))
            {
                cutOverFlow = 1;
            }
            // Casting truncates, so the rect can be up to a pixel smaller than the computed box.
            return new Rect((int)tX1, (int)tY1, (int)tW, (int)tH);
        }

        /// <summary>
        /// 源图坐标换算到显示坐标（图像拉伸到控件大小），与 GetCutRectByOutPar 的换算相反
        /// </summary>
        static Rect SrcRectToShow(Rect rect, OpenCvSharp.Size srcSize, System.Drawing.Size showSize)
        {
            // A missing control size, or one equal to the source size, returns the rect unchanged.
            if (showSize.Width <= 0 || showSize.Height <= 0 || (srcSize.Width == showSize.Width && srcSize.Height == showSize.Height))
            {
                return rect;
            }
            var tSx = (double)showSize.Width / srcSize.Width;
            var tSy = (double)showSize.Height / srcSize.Height;
            // Example: a 1000×800 source shown at 500×400 halves every value. X and Y round up,
            // while width and height truncate.
            return new Rect((int)Math.Ceiling(rect.X * tSx), (int)Math.Ceiling(rect.Y * tSy), (int)(rect.Width * tSx), (int)(rect.Height * tSy));
        }
        #endregion

        #region 分割与混合
        /// <summary>
        /// 分割网络输出（人物概率 0..1）转为 w×h 的 8 位蒙版（0..255）
        /// </summary>
        Mat postprocess(int w, int h, ref Mat output)
        {
            // For an N-dimensional blob, the last two dimensions are height and width; a 2-D Mat
            // uses its own rows and columns.
            int tRows = output.Dims > 2 ? output.Size(output.Dims - 2) : output.Rows;
            int tCols = output.Dims > 2 ? output.Size(output.Dims - 1) : output.Cols;
            // Wraps output's buffer without copying, so output must stay alive and hold contiguous
            // float data until ConvertTo has run.
            using var tProb = Mat.FromPixelData(tRows, tCols, MatType.CV_32FC1, output.Data);
            var tMask = new Mat();
            // Scaling by 255 with saturation maps probability 0.5 to about 128 and clips anything
            // outside 0..1.
            tProb.ConvertTo(tMask, MatType.CV_8U, 255.0);
            if (tRows != h || tCols != w)
            {
                // The mask is resized only when the network size differs from the requested w×h.
                Cv2.Resize(tMask, tMask, new OpenCvSharp.Size(w, h));
            }
            return tMask;
        }

        /// <summary>
        /// 按当前参数的图层混合方式（kali）将图片与自身混合：Screen 滤色变亮，Add 相加
        /// </summary>
        Mat AppKali(Mat src)
        {
            var tDst = new Mat();
            if (NowPram.kali == BlendOperation.Add)
            {
                // Add saturates at 255, so every channel value above 127 becomes 255.
                Cv2.Add(src, src, tDst);
            }
            else
            {
                // 255 - (255 - a)(255 - a) / 255
                using var tInv = new Mat();
                Cv2.BitwiseNot(src, tInv);
                Cv2.Multiply(tInv, tInv, tDst, 1.0 / 255);
                // Example: a = 128 gives an inverse of 127, then 127·127/255 ≈ 63, and inverting
                // again gives 192.
                Cv2.BitwiseNot(tDst, tDst);
            }
            return tDst;
        }
        #endregion

        #region 色彩平衡
        /// <summary>
        /// 色调权重蒙版（CV_32F，0..1）：tone 0 暗部 (1-l)²，1 中间调 4l(1-l)，2 高光 l²；gray 为 0..1024 的亮度
        /// </summary>
        static Mat ToneMask(Mat gray, int tone)
        {
            var tL = new Mat();
            // Dividing by 1024 maps the gray range onto 0..1. Example: l = 0.5 weighs shadows
            // 0.25, midtones 1.0 and highlights 0.25.
            gray.ConvertTo(tL, MatType.CV_32F, 1.0 / 1024);
            using var tInv = new Mat();
            Cv2.Subtract(new Scalar(1.0), tL, tInv);
            switch (tone)
            {
                case 0:
                    Cv2.Multiply(tInv, tInv, tL);
                    break;
                case 1:
                    Cv2.Multiply(tL, tInv, tL, 4);
                    break;
                // Any tone other than 0 or 1 is treated as highlights.
                default:
                    Cv2.Multiply(tL, tL, tL);
                    break;
            }
            return tL;
        }

        /// <summary>
        /// 保持原始亮度：结果的 Lab 亮度换回原图的
        /// </summary>
        static void KeepLuminosity(Mat result, Mat original)
        {
            using var tLab = new Mat();
            using var tOrgLab = new Mat();
            Cv2.CvtColor(result, tLab, ColorConversionCodes.BGR2Lab);
            Cv2.CvtColor(original, tOrgLab, ColorConversionCodes.BGR2Lab);
            // Copies channel 0 (L) of the original's Lab into the result's Lab, keeping a and b
            // from the adjusted image. Both images must be 3-channel BGR of the same size.
            Cv2.MixChannels(new[] { tOrgLab }, new[] { tLab }, new[] { 0, 0 });
            Cv2.CvtColor(tLab, result, ColorConversionCodes.Lab2BGR);
        }
        #endregion
    }
}
