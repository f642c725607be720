/*
 * Finds the first face in a photo, levels it by the angle between the eyes, and turns a chosen
 * region into a resized, tone-adjusted output picture, optionally with the background replaced.
 * InitCade loads the networks and face-mesh detector first. A GetFaceDnn* call then loads an image
 * into pubSrcMat, detects the face into faceRect and faceRectWithHead, rotates and detects again,
 * and keeps a display-sized crop in pubSmallMat. GetImgByOutPar and GetImgByManualPar read that
 * shared state, compute a cut rectangle and pass it through ApplyOutPostProcess, which chains
 * resizing, segmentation blending, brightness and face-anchored tone mapping, and AppKaliAdjPar.
 * The second half scores per-row channel means to find the top of a head.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Common;

using FaceDetDNN_net;

using FaceDetKpyDnn;

using Models;

using OpenCvSharp;
using OpenCvSharp.Dnn;
using OpenCvSharp.Extensions;

using static Common.CommonWin32;
using static OpenCvOp.OpenCvFuns;
using static Common.CommonFuns;

using Size = System.Drawing.Size;


namespace OpenCvOp
{
    public partial class FaceDetect : IDisposable
    {
        /// <summary>
        /// Set only after every network and the face-mesh detector load. It blocks a second
        /// InitCade and decides whether Dispose releases faceMeshNet.
        /// </summary>
        bool isInit = false;
        MediaPipeFaceMeshDetector faceMeshNet = new MediaPipeFaceMeshDetector();

        /// <summary>
        /// Loaded by InitCade and released in Dispose.
        /// </summary>
        Net dnnNet;
   
        /// <summary>
        /// Segmentation network read by GetSegmentationMask. Inference on it is serialized through
        /// the shared locker.
        /// </summary>
        Net RepNet;
        Net headTopNet;



        /// <summary>
        /// Full image currently being worked on; this instance owns it. Each load replaces and
        /// disposes the previous one. After GetFaceDnn it holds the levelled image, and both later
        /// output paths crop from it.
        /// </summary>
        Mat? pubSrcMat = null;

        /// <summary>
        /// Display-sized crop around the face, produced by GetSmallRectImg. GetImgByOutPar and
        /// GetFaceDnn results hand this same instance out as smallest.
        /// </summary>
        Mat? pubSmallMat = null;
        /// <summary>
        /// Scale factor from the last GetSmallRectImg call made through GetFaceDnnByPath or
        /// GetFaceDnn. It is 1 when the crop already fit the control.
        /// </summary>
        float SmallScal = 1;

        /// <summary>
        /// Crop made by GetImgByOutPar. Each call disposes and replaces it; ReleaseImageMats also
        /// frees it.
        /// </summary>
        Mat? cutMat = null;
        Mat? RepBgPic = null;
        GetImgResult pubResult;
        /// <summary>
        /// Pre-converted copy of the manual-crop bitmap, set by SetManualCache. GetImgByManualPar
        /// uses it instead of converting again, but only while its size matches the incoming
        /// bitmap.
        /// </summary>
        Mat? manualCacheMat = null;

        /// <summary>
        /// Takes the field by ref so the field itself is nulled after Dispose. A later call on the
        /// same field then does nothing instead of disposing twice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void DisposeMat(ref Mat? mat)
        {
            if (mat != null)
            {
                mat.Dispose();
                mat = null;
            }
        }

        /// <summary>
        /// Frees the three per-image buffers. A caller that wants to keep one of these Mats must
        /// first move it out of its field and set the field to null, as GetFaceDnn does with the
        /// unrotated source.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReleaseImageMats()
        {
            DisposeMat(ref pubSrcMat);
            DisposeMat(ref pubSmallMat);
            DisposeMat(ref cutMat);
        }

        /// <summary>
        /// Releases every image buffer, the cached manual Mat, the background picture and all three
        /// networks. faceMeshNet is released only when initialisation finished.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            ReleaseImageMats();

            
            manualCacheMat?.Dispose();
            manualCacheMat = null;
            RepBgPic?.Dispose();
            dnnNet?.Dispose();
            headTopNet?.Dispose();
            RepNet?.Dispose();
            if (isInit)
            {
                faceMeshNet.Dispose();
            }
        }


        /// <summary>
        /// Returns "" on success, the exception message on failure, or a fixed message on a
        /// repeated call, which loads nothing. isInit is set before SelfiChange and Log run, so an
        /// exception in either still resets it to false, although the networks are already loaded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string InitCade(outParStru outPar)
        {

            if (isInit) return "重复初始化";

            string rst = "";
            try
            {

                // Model paths are relative to the process working directory. A missing or
                // unreadable model surfaces as an exception caught below.
                dnnNet = CvDnn.ReadNet("models/_101_99_float32.onnx");

                headTopNet = CvDnn.ReadNet("models/head_top_105_8896.onnx");
                  RepNet = CvDnn.ReadNet("models/u2net_human_seg.onnx");
                faceMeshNet.Initialize();

                isInit = true;
                SelfiChange(outPar.BrightLimit);

                Log(outPar.BrightLimit.ToString());
            }
            catch (Exception ex)
            {
                // Marks initialisation as failed so a later InitCade call can try again.
                isInit = false;
                rst = ex.Message;
            }
            return rst;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UpRepPar(outParStru outPar)
        {
            return "";
        }

        /// <summary>
        /// 获取矩形区域的缩放图像
        /// </summary>
        /// <param name="src"></param>
        /// <param name="srcRect"></param>
        /// <param name="dstControSize"></param>
        /// <param name="scal"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Mat GetSmallRectImg(Mat src, Rect srcRect, Size dstControSize,
            out float scal)
        {

            // The crop's longer side decides the scale: landscape crops are compared by width,
            // portrait and square crops by height. Example: an 800x600 crop with a 400-wide
            // control gives scal 0.5 and a 400x300 result. A crop that already fits keeps scal at
            // exactly 1 and is returned unscaled.
            scal = 1f;
            var srcMat = getMatByRect(src, srcRect);
            if (srcMat.Height < srcMat.Width)
            {
                if (srcMat.Width > dstControSize.Width)
                {
                    scal = dstControSize.Width / (float)srcMat.Width;
                }
            }
            else
            {
                if (srcMat.Height > dstControSize.Height)
                {
                    scal = dstControSize.Height / (float)srcMat.Height;
                }
            }
            // Exact float comparison is sound here: scal is either the literal 1 or a ratio
            // computed only when the side is larger than the control, so it is below 1.
            if (scal == 1f)
            {
                SetFaceCutRectRange(srcRect, src.Size(), dstControSize, scal);
                return srcMat;
            }
            else
            {

                // The caller's source Mat becomes pubSrcMat, so the instance now owns it.
                pubSrcMat = src;
                SetFaceCutRectRange(srcRect, src.Size(), dstControSize, scal);

                // An empty target size makes Resize derive the output size from the two factors.
                // Cubic interpolation is used for the downscale.
                return srcMat.Resize(new OpenCvSharp.Size(), scal, scal, InterpolationFlags.Cubic);
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetImgResult GetFaceDnnBySysImage(Bitmap sysImg,
                 Size dstControSize, bool isRote, bool roateByHeadMid, float addAngle)
        {
            // Converts the control's bitmap into a new Mat that this instance then owns as
            // pubSrcMat.
            var src=sysImg.ToMat();
            GetImgResult rstForm = new GetImgResult();

            // Disposes the previous source before replacing it. rstForm.orgSrc and pubSrcMat then
            // point to the same Mat.
            pubSrcMat?.Dispose();
            pubSrcMat = src;
            rstForm.orgSrc = src;
            // 未发现人脸时不裁剪，返回的人脸框为空
            if (GetFaceRect(ref faceRect) != "")
            {
                // No face: the result carries only orgSrc, with no bitmap and no rectangles.
                return rstForm;
            }
            // Crops the detected face from the unrotated image. GetFaceDnn later rebuilds the crop
            // from the levelled image.
            var smallMat = GetSmallRectImg(src: src, srcRect: faceRect, dstControSize: dstControSize, scal: out var SmallScal);

            // GetFaceDnn replaces pubSmallMat with the crop of the levelled image.
            pubSmallMat?.Dispose();
            pubSmallMat = smallMat;

            // Rotation, second detection and the final crop all happen in GetFaceDnn, which reads
            // the pubSrcMat and faceRect just set.
            return GetFaceDnn(dstControSize, isRote, roateByHeadMid, addAngle);
        }
        /// <summary>
        /// 获取人脸区域并将人脸调整为水平方向
        /// </summary>
        /// <param name="picPath"></param>
        /// <param name="dstControSize"></param>
        /// <param name="isRote"></param>
        /// <param name="roateByHeadMid"></param>
        /// <param name="addAngle"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    
        public GetImgResult GetFaceDnnByPath(string picPath,
            Size dstControSize,
            bool isRote, bool roateByHeadMid, float addAngle)
        {
            // Same flow as GetFaceDnnBySysImage, except the image is read from disk as 3-channel
            // BGR.
            GetImgResult rstForm = new GetImgResult();
            // An unreadable path gives an empty Mat. GetFaceRect treats that as no face, so the
            // method returns early instead of throwing.
            var src = Cv2.ImRead(picPath, ImreadModes.Color);

            pubSrcMat?.Dispose();
            pubSrcMat = src;
            rstForm.orgSrc = src;
            // 未发现人脸（或图片无法读取）时不裁剪，返回的人脸框为空
            if (GetFaceRect(ref faceRect) != "")
            {
                return rstForm;
            }


            // Stores the scale in the SmallScal field, which GetFaceDnn overwrites after
            // levelling.
            var smallMat = GetSmallRectImg(src: src, srcRect: faceRect,
                dstControSize: dstControSize, scal: out SmallScal);

            pubSmallMat?.Dispose();
            pubSmallMat = smallMat;

            return GetFaceDnn(dstControSize, isRote, roateByHeadMid, addAngle);

        }


        /// <summary>
        /// 获取人脸区域
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string GetFaceRect(ref Rect rect)
        {
            // Returns "" on success and a message when no face is found (an empty image has
            // none). In that case rect is an empty Rect and faceRectWithHead is null.
            rect = new Rect();
            faceRectWithHead = null;


            // Only the first detection is used. If the detector returns several faces, the rest
            // are ignored.
            var faceRects = pubSrcMat.Empty() ? new List<Rect>() : faceMeshNet.DetectAndPredict(pubSrcMat);


            if (faceRects.Count == 0)
            {
                return "未发现人脸";
            }
            rect = faceRects[0];

            // A margin of a quarter of the face width grows the face box into a head box. Example:
            // a 200x240 face at (100,80) gives edge 50 and a head box at (50,15) sized 300x330.
            // The head box is not clamped, so it can extend past the image edges.
            var edge = (int)((float)rect.Width / 4);

            var headRect = rect;

            headRect.X -= edge;
            headRect.Width += edge * 2;
            headRect.Y -= (int)(edge * 1.3f);
            headRect.Height += (int)(edge * 1.8f);
            faceRectWithHead = headRect;

            // Passes the same margin and the full image size along with the face rectangle.
            softenFaceShowImgRange(rect, pubSrcMat.Size(), edge);

            return "";

        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        GetImgResult GetFaceDnn(Size dstControSize
        , bool isRote, bool roateByHeadMid, float addAngle)
        {

            // Rotates the whole source about the face centre by the eye angle plus addAngle. It
            // then detects again on the levelled image so faceRect and faceRectWithHead match it,
            // and builds the display crop from it.
            GetImgResult rst = new GetImgResult();
            Mat? dst = new Mat();
            if (isRote)
            {
                // Fills sita with the eye-line angle in degrees. A tilt under one degree or a
                // missing eye pair returns false and leaves the image unrotated.
                if (GetFaceMeshRoateAngle(faceRect: faceRect, roateByHeadMid, out var sita))
                {
                    // OpenCV treats a positive angle as counter-clockwise. GetXRadianByPd returns
                    // the angle that levels the eye line, so it is passed straight through.
                    var M = Cv2.GetRotationMatrix2D(new Point2f(faceRect.X + faceRect.Width / 2,
                        faceRect.Y + faceRect.Height / 2), sita + addAngle, 1);
                    // The canvas size is kept, so corners are clipped and uncovered areas repeat
                    // the edge pixels.
                    Cv2.WarpAffine(pubSrcMat, dst, M, pubSrcMat.Size(),
                        InterpolationFlags.Nearest, BorderTypes.Replicate);
                }

            }
            // dst stays empty when isRote is false or no tilt was reported; the unrotated image is
            // used instead.
            if (dst.Empty())
            {
                // Swaps in the unrotated image. The empty placeholder is disposed so it does not
                // leak.
                dst.Dispose();
                dst = pubSrcMat;
                // pubSrcMat is cleared before ReleaseImageMats runs below, so the unrotated
                // image just moved into dst is not disposed along with the other buffers.
                pubSrcMat = null;
            }

            // Frees the old crop, cutMat and, after a rotation, the unrotated source. dst is no
            // longer in any of these fields, so it survives.
            ReleaseImageMats();
            // Both fields briefly share dst. pubSmallMat is replaced by the new crop two steps
            // later.
            pubSrcMat= dst;
            pubSmallMat= dst;

            // The result string is ignored. If the levelled image shows no face, faceRect becomes
            // an empty Rect and faceRectWithHead becomes null, and the crop below uses that empty
            // Rect.
            GetFaceRect(ref faceRect);

           pubSmallMat= GetSmallRectImg(src: pubSrcMat, srcRect: faceRect,
                dstControSize: dstControSize, scal: out SmallScal);

            // The bitmap is a copy of the whole levelled image. The Mat stays owned by pubSrcMat.
            rst.handleBmp = dst.ToBitmap();
            // The result shares the pubSmallMat instance instead of copying it. A later load
            // disposes it.
            rst.smallest = pubSmallMat;

            rst.faceRect = Rect2Rectangle(faceRect);
            rst.faceWithHeadRect = faceRectWithHead;

            return rst;
        }
        /// <summary>
        /// The result is in degrees. The magnitude is atan of the absolute slope (0..90). The sign
        /// is negative when the line rises to the right and positive otherwise, in either order, so
        /// it is the angle that levels the line. Example: (100,200) and (200,150) give -26.57.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetXRadianByPd(PointD p1, PointD p2)
        {

            double xRadian = 0.0;//用来储存最终的倾斜角度（以X轴正方向为边与两点连线的夹角）

            // Equal X values give an infinite slope, so the magnitude becomes 90 degrees.
            // Identical points divide 0 by 0 and yield NaN, which fails the one-degree test in
            // GetFaceMeshRoateAngle.
            double mathKx =
                 (p1.Y - p2.Y) / (p1.X - p2.X);
            //两点连线的斜率

            double Radian = Math.Atan(Math.Abs(mathKx));

            xRadian = (Radian * 180) / (Math.PI);//转换为角度


            // Image Y grows downward. A negative product therefore means one point lies right of
            // and above the other on screen.
            var isUpRightTolDown = (p1.X - p2.X) * (p1.Y - p2.Y) < 0;
            var isUpRightWithXLine = isUpRightTolDown ? -1 : 1;
            //根据左侧点确定角度的正负

            if (xRadian > -0.0001f && xRadian < 0.0001f)
            {
                // Level points give 0, which the one-degree tilt test does not pass.
                xRadian = 0;
            }

            // xRadian is never negative at this point, so the sign flips only when the line rises
            // to the right.
            if (isUpRightWithXLine * xRadian < 0)
            {
                xRadian = -xRadian;
            }

            // Rounds through float before widening back to double, so the result carries float
            // precision.
            return (float)xRadian;

        }

        /// <summary>
        /// 判断脸是否倾斜及倾斜角度
        /// </summary>
        /// <param name="faceRect"></param>
        /// <param name="byHeadMid"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool GetFaceMeshRoateAngle(Rect faceRect, bool byHeadMid, out double angle)
        {
            // angle stays 0 on every path that returns false.
            angle = 0;


            // Reads the eye landmarks from the face-mesh detector's last detection. It returns
            // null when no eye pair is available.
            var pointf = faceMeshNet.GetFaceRoateAnigle(byHeadMid);

            if (pointf == null)
            {
                return false;
            }

            // The left eye comes first. Swapping the arguments gives the same result, because the
            // sign rule depends only on the product of the differences.
            angle = GetXRadianByPd(pointf.Value.L_Eye, pointf.Value.R_Eye);
            // Tilts under one degree are ignored. Example: -0.6 returns false and the image is not
            // rotated, while -1.2 returns true.
            if (Math.Abs(angle) >= 1f)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Bitmap转OpenCvSharp.Mat（低耗时版）
        /// </summary>
        /// <param name="bitmap">源Bitmap（需保持AutoDispose=false，控件持续持有）</param>
        /// <returns>转换为新内存的Mat（后续可释放Bitmap的Lock锁，但Bitmap不销毁）</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Mat ToMat(System.Drawing.Bitmap bitmap)
        {
            // Rejects null before touching the bitmap, so nothing gets locked.
            if (bitmap == null)
            {
                throw new ArgumentNullException(nameof(bitmap));
            }

            // 1. 获取Bitmap像素格式对应的OpenCV矩阵类型（不支持的格式在锁定之前抛出）
            PixelFormat pixelFormat = bitmap.PixelFormat;
            MatType matType = GetMatType(pixelFormat);

            // 2. 锁定Bitmap像素内存（仅在转换过程中锁定，转换后解锁，避免长期占用）
            var bmpData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                            ImageLockMode.ReadOnly,
                            pixelFormat);

            // 3. 以Bitmap的像素内存创建Mat头（不拷贝数据）
            Mat mat = Mat.FromPixelData(
                bitmap.Height,
                bitmap.Width,
                matType,                 // 映射像素格式
                bmpData.Scan0,           // Bitmap的像素内存地址
                bmpData.Stride           // 行跨度（避免错位）
            );

            // 4. 处理颜色通道顺序
            ConvertColorChannels(mat, pixelFormat);

            // 5. 拷贝像素数据，解除对Bitmap内存的依赖
            Mat rst = mat.Clone();
            // Disposes only the header that points at the locked bitmap memory. rst owns its own
            // copy of the pixels.
            mat.Dispose();

            // 6. 解锁Bitmap（必须！避免影响Bitmap正常绘制和释放）
            bitmap.UnlockBits(bmpData);

            // The caller owns the returned Mat. The bitmap is unlocked and left undisposed.
            return rst;
        }

        /// <summary>
        /// 将OpenCvSharp.Mat快速转换为System.Drawing.Bitmap
        /// </summary>
        /// <param name="mat">输入的OpenCV Mat对象（需确保非空）</param>
        /// <returns>转换后的System.Drawing.Bitmap实例，若转换失败返回null</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap MatToBitmapDirect(Mat mat)
        {
            // 1. 空值校验（避免空指针）
            if (mat == null || mat.Empty())
            {
                // Reports the problem through Log and returns null instead of throwing. Callers
                // such as GetImgByOutPar then store a null handleBmp.
                Log("MatToBitmapFast：* 输入Mat为空，无法转换 *");
                return null;
            }

            try
            {
                // 2. 将Mat编码为BMP格式的内存流
                using (MemoryStream bmpMemoryStream = new MemoryStream())
                {
                    // 直接使用BMP编码（无压缩，速度最快）
                    Cv2.ImEncode(".bmp", mat, out byte[] encodedData);
                    // Encodes the whole Mat, whatever its channel count, as an uncompressed BMP in
                    // memory. GDI+ then decodes it.
                    bmpMemoryStream.Write(encodedData, 0, encodedData.Length);

                    // 重置内存流读写位置（关键！避免Image读取为空）
                    bmpMemoryStream.Position = 0;

                    // 3. 从BMP内存流创建Bitmap（无磁盘IO，纯内存操作）
                    using (Image bmpImage = Image.FromStream(bmpMemoryStream))
                    {
                        // 复制一份Bitmap（避免内存流关闭后Bitmap失效）
                        Bitmap resultBitmap = new Bitmap(bmpImage);
                        // The new Bitmap copies the pixels out of the decoded image. It therefore
                        // stays valid after the image and the stream are disposed on return.
                        return resultBitmap;
                    }
                }
            }
            catch (Exception ex)
            {
                Log($"MatToBitmapFast异常：{ex.Message}");
                return null;
            }
        }
        /// <summary>
        /// 将System.Drawing.Imaging.PixelFormat转换为OpenCV MatType
        /// </summary>
        private static MatType GetMatType(System.Drawing.Imaging.PixelFormat pixelFormat)
        {
            // Both 32-bit formats use four bytes per pixel in memory, so both map to four
            // channels. For 8bppIndexed the palette indices are copied as gray levels; the palette
            // itself is not applied.
            switch (pixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                    return MatType.CV_8UC4; // 4通道（BGRA）
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                    return MatType.CV_8UC3; // 3通道（BGR）
                case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale:
                    return MatType.CV_16U; // 单通道16位灰度
                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                    return MatType.CV_8U; // 单通道8位灰度
                default:
                    throw new NotSupportedException($"暂不支持的PixelFormat：{pixelFormat}");
            }
        }


        /// <summary>
        /// 转换颜色通道顺序（Bitmap默认为BGRA/BGR，与OpenCV一致，此处兼容灰度图）
        /// </summary>
        private static void ConvertColorChannels(Mat mat, System.Drawing.Imaging.PixelFormat pixelFormat)
        {
            // 灰度图无需处理
            if (pixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed ||
                pixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppGrayScale)
            {
                // Colour formats fall through without change, because GDI+ already stores the
                // bytes in the BGR or BGRA order OpenCV expects.
                return;
            }
        }


        /// <summary>
        /// 获取裁剪或其他处理后的图片
        /// </summary>
        /// <param name="outPar"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetImgResult GetImgByOutPar(outParStru outPar)
        {

            // Requires an earlier successful detection: a null faceRectWithHead makes the .Value
            // access below throw InvalidOperationException.
            GetImgResult rstForm = new GetImgResult();

            // The result refers to the instance's own Mats rather than copies. They stay valid
            // only until the next image is loaded.
            rstForm.orgSrc = pubSrcMat;
            rstForm.smallest = pubSmallMat;
            rstForm.faceRect = Rect2Rectangle(faceRect);
            rstForm.faceWithHeadRect = faceRectWithHead;

            //保持裁剪边界在内部 以便后续检查及设置为框内检查
            var srcMat = GetSmallRectImg(rstForm.orgSrc, faceRectWithHead!.Value, dstControSize: outPar.srcShowPicControlRect.Size, out float scal);
            // The new crop replaces cutMat, and the old one is disposed.
            cutMat?.Dispose();
            cutMat = srcMat;
            // Converts the cut from control coordinates to source pixels and fills rstForm.seInfor
            // on the way.
            var cutRect = GetCutRectByOutPar(outPar, ref rstForm.seInfor);
            // Post-processing crops straight from the full source, not from the display crop made
            // above.
            var dstMat = ApplyOutPostProcess(pubSrcMat, cutRect, outPar, isFast: false);

            srcMat?.Dispose();

            // Converts through BMP encoding. A null Mat gives a null bitmap.
            rstForm.handleBmp = MatToBitmapDirect(dstMat);

            return rstForm;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Mat ApplyOutPostProcess(Mat cutMat, Rect cutRect, outParStru outPar, bool isFast)
        {
            // The cut is taken before any resize, so every later step works at the output size.
            var srcMat = getMatByRect(cutMat, cutRect);


            if (isFast)
            {
                // Resize with a target size and zero factors stretches to exactly finalSize, so
                // the aspect ratio can change. The fast path uses nearest neighbour and skips all
                // tonal work.
                srcMat = srcMat.Resize(outPar.finalSize, 0, 0, InterpolationFlags.Nearest);
                return srcMat;
            }

            // Runs before any of the adjustments below read NowPram.
            SetPubPar(outPar);

            srcMat = srcMat.Resize(outPar.finalSize, 0, 0, InterpolationFlags.Cubic);
            // Notifies any subscriber with the current parameters before they are applied.
            OnAlgSet?.Invoke(NowPram);

            // The background picture is read from disk on every call and released right after use.
            // ReplaceBg reads it from the RepBgPic field, so the field must be set before that
            // call.
            if (!string.IsNullOrEmpty(NowPram.bgRepPicPath))
            {
                RepBgPic = Cv2.ImRead(NowPram.bgRepPicPath, ImreadModes.Color);
                srcMat = ReplaceBg(srcMat, NowPram.IsTransparentBackground);
                RepBgPic?.Dispose();
                RepBgPic = null;
            }

            // Both the copy from GetColorAdjPar and outPar.colorAdjPar get the composite flag and
            // kaliFixed cleared.
            var pubPs = outPar.GetColorAdjPar();
            pubPs.isCompositeAdj = false;
            pubPs.kaliFixed = 0;

            outPar.colorAdjPar.isCompositeAdj = false;
            outPar.colorAdjPar.kaliFixed = 0;

            Mat? dstMat = null;

            // Precedence: a non-zero Manual255 is applied as an additive offset and wins over
            // manualAdjJibian. Example: 40 lifts a pixel of 100 to 140 and one of 230 to 255
            // through saturation. A negative manualAdjJibian is used only when Manual255 is 0.
            if (NowPram.Manual255 > 0)
            {
                dstMat = AdjustBrightnessContrast(srcMat, 1, NowPram.Manual255);

            }
            else if (NowPram.Manual255 < 0)
            {
                dstMat = AdjustBrightnessContrast(srcMat, 1, NowPram.Manual255);
            }
            else if (NowPram.manualAdjJibian < 0)
            {
                dstMat = AdjustBrightnessContrast(srcMat, 1f + NowPram.manualAdjJibian / 300, 0);
            }

            else
            {
                dstMat = srcMat.Clone();
            }


            // brightAdj is a percentage. Example: 20 gives a factor of 1.2, so 200 becomes 240 and
            // 220 saturates at 255. ConvertScaleAbs also takes absolute values before saturating.
            var just = 1f + (float)outPar.brightAdj / 100;

            dstMat = dstMat.ConvertScaleAbs(just, 0);

            srcMat.Dispose();

            // Any positive autoTypInt enables auto handling, but only type 1 runs the face tone
            // step below.
            NowPram.IsApplyAuto = outPar.autoTypInt > 0;
            if (NowPram.IsApplyAuto)
            {
                // The cutMat used here is the parameter, i.e. the full source passed in, not the
                // cutMat field.
                var autoFaceRect = getSelfiTopRectByFace(cutMat.Size(), faceRectWithHead!.Value);


                NowPram.doAutoSlider = false;
                NowPram.AutoSlider = 0;

                if (outPar.autoTypInt == 1)
                {
                    // Keeps the face box inside the output image. A box that lies fully outside
                    // ends up with zero width or height, and the tone step is skipped.
                    Rect safeFaceRect = ClampRectToBounds(autoFaceRect, dstMat.Size());
                    if (safeFaceRect.Width > 0 && safeFaceRect.Height > 0)
                    {
                        FaceToneStats faceToneStats;
                        // The region is a view sharing dstMat's pixels. It is disposed once the
                        // statistics are read.
                        using (Mat faceRegion = new Mat(dstMat, safeFaceRect))
                        {
                            faceToneStats = MeasureFaceToneStats(faceRegion);
                        }

                        using Mat faceMask = BuildFaceFeatherMask(dstMat.Size(), safeFaceRect);
                        // With a null subject mask the weight stays 1 over the whole image, so the
                        // tone curve reaches every pixel. The face mask has no effect on this
                        // path.
                        dstMat = ApplyDetailPreservingAutoTone(
                            dstMat,
                            null,
                            faceMask,
                            faceToneStats,
                            ChangeValue.autoAdjValue);
                    }
                }

            }



            srcMat?.Dispose();

            // NowPram also serves as the colour parameters for this final chain.
            dstMat = AppKaliAdjPar(dstMat, NowPram, outPar);

            return dstMat;

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Bitmap? GetPubSrcBitmap()
        {
            // Returns a new bitmap on every call, or null before any image is loaded.
            return pubSrcMat?.ToBitmap();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Rectangle GetManualCutRect(outParStru outPar)
        {
            // Returns an empty rectangle until a face and head box are known.
            if (pubSrcMat == null || faceRectWithHead == null) return Rectangle.Empty;
            var seInfor = outPar.GetFinalSize(
                FixSize(outPar.srcShowPicControlRect.Size, pubSrcMat.Size()),
                Rect2Rectangle(faceRect));
            // As a side effect, CalCutRectByMode3 also stores the fitted size in outPar.finalSize.
            // The rectangle is returned in the coordinates CalCutRectByMode3 produces, without the
            // control-to-source scaling done in GetCutRectByOutPar.
            var cutRect = CalCutRectByMode3(outPar, faceRectWithHead.Value.Y);
            return Rect2Rectangle(cutRect);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetManualCache(Bitmap cropSrc)
        {
            // Releases the previous cache before converting the new bitmap.
            manualCacheMat?.Dispose();
            manualCacheMat = cropSrc.ToMat();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClearManualCache()
        {
            manualCacheMat?.Dispose();
            manualCacheMat = null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Mat ToStandardMat(Bitmap src)
        {
            return src.ToMat();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetImgResult GetImgByManualPar(Bitmap src, RectangleF cropRect, float angleDeg, outParStru outPar, bool fast)
        {
            // An empty region means no offset is subtracted from the crop rectangle.
            return GetImgByManualPar(src, cropRect, angleDeg, outPar, fast, Rectangle.Empty);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetImgResult GetImgByManualPar(Bitmap src, RectangleF cropRect, float angleDeg, outParStru outPar, bool fast, Rectangle region)
        {
            // Only handleBmp is filled. The rectangles and shared Mats stay unset.
            GetImgResult rstForm = new GetImgResult();

            using Mat originalMat = ToStandardMat(src);
            // A cache converted from a bitmap of other dimensions is dropped, so it is only reused
            // for a bitmap of the same size.
            if (manualCacheMat != null && manualCacheMat.Size() != originalMat.Size())
            {
                manualCacheMat.Dispose();
                manualCacheMat = null;
            }
            // Uses the cache when one is present and non-empty, otherwise the freshly converted
            // Mat. Neither is disposed by the code below; the using statement frees originalMat.
            Mat srcMat = manualCacheMat != null && !manualCacheMat.Empty() ? manualCacheMat : originalMat;

            int originalW = originalMat.Cols;
            int originalH = originalMat.Rows;
            int sourceW = src.Width;
            int sourceH = src.Height;

            // Maps the region's origin from bitmap pixels to Mat pixels, multiplying before
            // dividing to keep integer precision. The two sizes normally match, so region (40,20)
            // gives an offset of (40,20).
            int originalX = originalW * region.X / sourceW;
            int originalY = originalH * region.Y / sourceH;

            // Moves the crop into region-relative coordinates and trims 5 pixels from its height.
            // Example: crop (100,50,300,400) with region offset (40,20) gives Rect(60,30,300,395).
            var cutRect = new Rect((int)cropRect.X - originalX, (int)cropRect.Y - originalY, (int)cropRect.Width, (int)cropRect.Height - 5);
            var srcForPost = srcMat;
            Mat? cleanupMat = null;
            bool rotated = false;

            Mat MatRotate = new Mat();
            // Rotates about the image centre, not the face, keeps the canvas size and fills
            // uncovered corners with white. Angles below 1e-4 degrees count as none.
            if (Math.Abs(angleDeg) > 1e-4)
            {
                int x = originalW;
                int y = originalH;

                Point2f center = new Point2f(x / 2.0f, y / 2.0f);
                Mat rotationMatrix = Cv2.GetRotationMatrix2D(center, angleDeg, 1.0);

                Cv2.WarpAffine(srcMat, MatRotate, rotationMatrix, new OpenCvSharp.Size(x, y), InterpolationFlags.Cubic, BorderTypes.Constant, new Scalar(255, 255, 255));
                rotationMatrix.Dispose();
                srcForPost = MatRotate;
                rotated = true;
            }

            // The rectangle is clamped to the image that will actually be cropped, rotated or not,
            // so getMatByRect only gets in-bounds areas.
            cutRect = ClampRectToBounds(cutRect, srcForPost.Size());
            // When rotated, the new Mat is the source for post-processing and must outlive it, so
            // its disposal is deferred to the finally block. Otherwise the unused empty Mat is
            // freed at once.
            if (rotated)
            {
                cleanupMat?.Dispose();
                cleanupMat = MatRotate;
            }
            else
            {
                MatRotate.Dispose();
            }

            try
            {
                // fast selects the nearest-neighbour path with no tonal adjustments.
                var dstMat = ApplyOutPostProcess(srcForPost, cutRect, outPar, isFast: fast);

                rstForm.handleBmp = MatToBitmapDirect(dstMat);
                return rstForm;
            }
            finally
            {
                // Runs after the bitmap is built, so the rotated Mat is freed even when
                // post-processing throws.
                cleanupMat?.Dispose();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double GetImageBrightness(Mat image)
        {
            // Works in place: the caller's Mat becomes a blurred single-channel image. The return
            // value is the mean gray level on a 0..255 scale.
            Cv2.CvtColor(image, image, ColorConversionCodes.BGR2GRAY);
            Cv2.GaussianBlur(image, image, new OpenCvSharp.Size(5, 5), 2, 2);

            return Cv2.Mean(image).Val0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Mat ReplaceBg(Mat personImg, bool isTranBg)
        {
            // 1. 加载图片
            if (personImg.Empty())
                throw new Exception("人物图片为空");
            // RepBgPic must already be loaded by the caller, as ApplyOutPostProcess does before
            // calling this.
            if (RepBgPic.Empty())
                throw new Exception("背景图片为空");
            // 2. 获取人物分割掩码

            using Mat personMask = GetSegmentationMask(personImg);

            // 3. 将背景调整为与人物图片相同的大小
            var finalSize = personImg.Size();
            // Stretches the background to the person image's exact size, without keeping its
            // aspect ratio.
            Mat resizedBg = RepBgPic.Resize(finalSize, interpolation: InterpolationFlags.Linear);

            // 4. 使用蒙版合成图像
            Mat resultImage = BlendWithBackground(personImg, resizedBg, personMask, isTranBg);

            // The blend writes to a new Mat, so the resized background can be freed here.
            resizedBg.Dispose();

            return resultImage;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Mat GetSegmentationMask(Mat image)
        {
            // 预处理输入图像
            int width = image.Cols;
            // The original size is kept so the mask can be scaled back to match the input.
            int height = image.Rows;

            // 缩放到模型输入尺寸
            using Mat resized = new Mat();
            // The network always receives 300x300, whatever the input's aspect ratio.
            Cv2.Resize(image, resized, new OpenCvSharp.Size(300, 300));
            Mat bk = null;
            try
            {
                // The shared lock keeps concurrent callers from interleaving SetInput and Forward
                // on the one network.
                lock (locker)
                {
                    // 设置输入图像
                    Mat blob = CvDnn.BlobFromImage(
                        resized, 1.0 / 255,
                        new OpenCvSharp.Size(300, 300), new Scalar(0, 0, 0, 0), false, false);
                    RepNet.SetInput(blob);

                    // 运行推理
                    Mat output = RepNet.Forward(); //mask
                    bk = postprocess(resized.Cols, resized.Rows, ref output);

                    bk = SmoothMask(bk);

                    // Scales the smoothed mask back to the input size in place, so it lines up
                    // pixel for pixel with the person image.
                    Cv2.Resize(bk, bk, new OpenCvSharp.Size(width, height));

                    blob.Dispose();
                    output.Dispose();
                }


                // The caller owns the returned single-channel mask. ReplaceBg frees it through its
                // using declaration.
                return bk;
            }
            catch (Exception ex)
            {
                // Frees any partial mask and rethrows with a prefixed message.
                bk?.Dispose();
                throw new Exception("GetSegmentationMask:" + ex.Message);
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Mat SmoothMask(Mat mask)
        {
            // 转换为float类型并归一化到[0,1]
            Mat floatMask = new Mat();
            // Moves the mask into float 0..1 so the blur yields fractional edge values; 200
            // becomes about 0.784.
            mask.ConvertTo(floatMask, MatType.CV_32F, 1.0 / 255.0);

            // 应用高斯模糊平滑蒙版
            Cv2.GaussianBlur(floatMask, floatMask, new OpenCvSharp.Size(5, 5), 0);

            // 转换回byte类型
            Mat result = new Mat();
            // Scales back to 0..255 with rounding and saturation, so the blurred edges become
            // intermediate gray levels.
            floatMask.ConvertTo(result, MatType.CV_8U, 255.0);


            floatMask.Dispose();

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Mat BlendWithBackground(Mat person, Mat background, Mat mask, bool IsTransparentBackground)
        {
            // Computes result = person * m + background * (1 - m) per pixel in float 0..1.
            // Example: mask 191 gives m about 0.749, and person 200 over background 40 gives about
            // 160.
            Mat maskfore = new Mat();

            mask.ConvertTo(maskfore, MatType.CV_32F, 1.0 / 255.0);

            Mat maskback = new Mat();

            if (IsTransparentBackground)
            {
                // Transparent mode gives the background a constant weight of 1/255, which
                // effectively leaves only person * m, darkening the masked-out area. The output
                // still has three channels and no alpha.
                maskback = new Mat(mask.Size(), MatType.CV_32F, new Scalar(1.0 / 255.0));

            }
            else
            {

                // Subtracts every mask value from the scalar 1.0 to get the background weight.
                Cv2.Subtract(1.0, maskfore, maskback);
            }


            // 扩展掩码到3通道
            Mat[] channels = new Mat[] { maskfore, maskfore, maskfore };
            // The 12x3 allocation is only a placeholder: Merge reallocates it to the mask size
            // with three channels. The person image must have three channels for the multiply
            // below.
            Mat colormaskfore = new Mat(12, 3, MatType.CV_32F);
            Cv2.Merge(channels, colormaskfore);

            channels = new Mat[] { maskback, maskback, maskback };
            Mat colormaskback = new Mat(12, 3, MatType.CV_32F);
            Cv2.Merge(channels, colormaskback);


            // 转换图像类型为float
            Mat personFloat = new Mat();
            // Both images are normalised to 0..1 to match the float masks.
            person.ConvertTo(personFloat, MatType.CV_32F, 1.0 / 255.0);

            Mat bgFloat = new Mat();
            background.ConvertTo(bgFloat, MatType.CV_32F, 1.0 / 255.0);

            // 合成前景和背景
            Mat foregroundPart = new Mat();
            Cv2.Multiply(personFloat, colormaskfore, foregroundPart);

            Mat backgroundPart = new Mat();
            Cv2.Multiply(bgFloat, colormaskback, backgroundPart);

            // 合并前景和背景
            Mat resultColor = new Mat();
            Cv2.Add(foregroundPart, backgroundPart, resultColor);

            // 转换回byte类型
            Mat result = new Mat();
            // Scales back to 0..255, rounding and saturating to 8-bit.
            resultColor.ConvertTo(result, MatType.CV_8U, 255.0);

            // 释放临时资源
            maskfore.Dispose();
            maskback.Dispose();
            colormaskfore.Dispose();
            colormaskback.Dispose();
            personFloat.Dispose();
            bgFloat.Dispose();
            foregroundPart.Dispose();
            backgroundPart.Dispose();

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Mat AppAutoColorAdj(Mat image, double gamma)
        {
            // Works on a clone, so the caller's image is untouched. The result is 1.3 times larger
            // in each dimension, e.g. 100x80 becomes 130x104.
            image = image.Clone();

            var size = image.Size();
            image = image.Resize(new OpenCvSharp.Size(size.Width * 1.3, size.Height * 1.3));
            // 1. 使用LAB颜色空间进行亮度-色度分离处理
            Cv2.CvtColor(image, image, ColorConversionCodes.BGR2Lab);

            // 2. 分离通道
            Mat[] lab = Cv2.Split(image);
            Mat L = lab[0];   // 亮度通道
            Mat A = lab[1];   // 绿-红通道
            Mat B = lab[2];   // 蓝-黄通道

            // 3. 计算亮度自适应曲线
            using (Mat gammaL = new Mat())
            {
                // 转换为float进行精确计算
                Mat floatL = new Mat();
                L.ConvertTo(floatL, MatType.CV_32F, 1.0 / 255.0);

                // 计算亮度均值
                double meanL = Cv2.Mean(floatL).Val0;
                // The mean L of 0.55 picks the curve. Below it the exponent is 0.85 + 0.4 * gamma;
                // above it 1.25 - 0.4 * gamma. With gamma 0, a value of 0.5 becomes about 0.555 on
                // the lifting curve and about 0.42 on the compressing one.
                double targetMean = 0.55; // 目标中灰度（经验值）

                // 确定调整参数
                double gammaVal = (meanL < targetMean) ?
                    0.85 + 0.4 * gamma : // 亮度不足时的提升曲线
                    1.25 - 0.4 * gamma; // 亮度过高时的压缩曲线

                // 应用伽马曲线调整
                for (int i = 0; i < floatL.Rows; i++)
                {
                    for (int j = 0; j < floatL.Cols; j++)
                    {
                        float val = floatL.At<float>(i, j);

                        //调整亮度
                        floatL.Set(i, j, (float)Math.Pow(val, gammaVal));
                    }
                }

                // 转换回byte类型
                floatL.ConvertTo(gammaL, MatType.CV_8U, 255.0);

                // 平滑处理避免噪点放大
                Cv2.GaussianBlur(gammaL, gammaL, new OpenCvSharp.Size(3, 3), 0.3);

                // 替换原始亮度通道
                gammaL.CopyTo(L);

                floatL.Dispose();
            }

            // 4. 合并通道并转换回BGR
            Mat[] mats = [L, A, B];
            Mat merged = new Mat();
            Cv2.Merge(mats, merged);
            Cv2.CvtColor(merged, merged, ColorConversionCodes.Lab2BGR);

            // The returned merged Mat is new, so the temporary clone can be freed.
            image.Dispose();

            return merged;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double SCurveAdjust(double x, double ratio)
        {
            // Maps 0.5 to 0.5 and spreads other values by tanh. With ratio 1, an input of 0 gives
            // about 0.0067. The output stays within 0.5 plus or minus 0.5 * ratio.
            return 0.5 + 0.5 * Math.Tanh(5.0 * (x - 0.5)) * ratio;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double Clamp(double val, double min, double max)
        {
            // The lower bound wins: if min is greater than max, the result is min.
            return Math.Max(min, Math.Min(max, val));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static byte ClampByte(double val)
        {
            // The final cast truncates, so 254.9 becomes 254.
            return (byte)Clamp(val, 0, 255);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double ReinhardToneMap(double x, double exposure, double whitePoint)
        {
            // Extended Reinhard curve. Example: x 1, exposure 1, whitePoint 2 gives 1 * 1.25 / 2 =
            // 0.625.
            x *= exposure;
            double whitePointSq = whitePoint * whitePoint;
            double numerator = x * (1.0 + (x / whitePointSq));
            double denominator = 1.0 + x;
            return Clamp(numerator / denominator, 0.0, 1.0);
        }

        // 分段平滑映射（增加渐变过渡）
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double InterpolateToneSegment(double value, double inputStart, double inputEnd, double outputStart, double outputEnd)
        {
            // A zero-width input range returns the segment start, avoiding division by zero.
            if (Math.Abs(inputEnd - inputStart) < 1e-6)
            {
                return outputStart;
            }

            double factor = (value - inputStart) / (inputEnd - inputStart);
            // 用归一化的对数函数替代 Pow(x, 2.2)：
            // 1. 避免物理指数在极低亮度下的过度提升
            // 2. F(0)=0, F(1)=1，单调递增，曲线平滑
            // 3. lambda 控制提升强度，数值越大暗部越亮
            const double lambda = 3.0;
            double normFactor = Math.Log(1.0 + lambda);
            // Normalised log response. A value halfway through the segment gives ln(2.5)/ln(4),
            // about 0.661, so it lands about two thirds of the way to outputEnd.
            double response = Math.Log(1.0 + lambda * factor) / normFactor;
            return outputStart + (outputEnd - outputStart) * Clamp(response, 0.0, 1.0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double MapToneByFaceAnchors(
            double value,
            double inputP10,
            double inputP50,
            double inputP90,
            double targetP10,
            double targetP50,
            double targetP90,
            double targetWhite)
        {
            // Four curve segments split at the face's 10th, 50th and 90th percentiles. Pure black
            // maps to 0.03, not 0. Example: inputP10 0.2 with targetP10 0.3 sends 0.1 to 0.03 +
            // 0.27 * 0.661, about 0.208.
            if (value <= inputP10)
            {
                return Clamp(InterpolateToneSegment(value, 0.0, inputP10, 0.03, targetP10), 0.0, 1.0);
            }

            if (value <= inputP50)
            {
                return Clamp(InterpolateToneSegment(value, inputP10, inputP50, targetP10, targetP50), 0.0, 1.0);
            }

            if (value <= inputP90)
            {
                return Clamp(InterpolateToneSegment(value, inputP50, inputP90, targetP50, targetP90), 0.0, 1.0);
            }

            return Clamp(InterpolateToneSegment(value, inputP90, 1.0, targetP90, targetWhite), 0.0, 1.0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double ACESToneMap(double x)
        {
            // ACES Filmic Curve
            const double a = 2.51, b = 0.03, c = 2.43, d = 0.59, e = 0.14;
            // Rational filmic curve: 0 gives 0 and 1 gives 2.54 / 3.16, about 0.804, before
            // clamping to 0..1.
            double result = (x * (a * x + b)) / (x * (c * x + d) + e);
            return Clamp(result, 0.0, 1.0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Rect ClampRectToBounds(Rect rect, OpenCvSharp.Size bounds)
        {
            // Intersects the rectangle with the image area. Example: Rect(-10,20,50,50) in a 30x60
            // image gives (0,20,30,40). A rectangle fully outside gets zero width or height, but
            // its X and Y can still lie outside the image.
            int left = Math.Max(rect.X, 0);
            int top = Math.Max(rect.Y, 0);
            int right = Math.Min(rect.X + rect.Width, bounds.Width);
            int bottom = Math.Min(rect.Y + rect.Height, bounds.Height);

            int width = Math.Max(right - left, 0);
            int height = Math.Max(bottom - top, 0);

            return new Rect(left, top, width, height);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Rect MapRectToOutput(Rect srcRect, Rect cutRect, OpenCvSharp.Size finalSize)
        {
            // A zero cut size counts as 1 to avoid division by zero.
            double worldCutWidth = cutRect.Width == 0 ? 1 : cutRect.Width;
            double worldCutHeight = cutRect.Height == 0 ? 1 : cutRect.Height;
            double scaleX = finalSize.Width / worldCutWidth;
            double scaleY = finalSize.Height / worldCutHeight;

            // Example: cut (100,100,200,300) and output 400x600 give scale 2, so source rect
            // (150,160,50,60) maps to (100,120,100,120) before clamping.
            int x = (int)((srcRect.X - cutRect.X) * scaleX);
            int y = (int)((srcRect.Y - cutRect.Y) * scaleY);
            int width = (int)(srcRect.Width * scaleX);
            int height = (int)(srcRect.Height * scaleY);

            return ClampRectToBounds(new Rect(x, y, width, height), finalSize);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double GetChannelPercentile(Mat channel, double percentile)
        {
            using Mat flat = channel.Reshape(1, (int)channel.Total());
            using var sorted = new Mat();
            Cv2.Sort(flat, sorted, SortFlags.EveryColumn | SortFlags.Ascending);

            // Nearest-rank index. Example: 101 pixels at 0.10 select index 10. The result is
            // scaled to 0..1.
            int index = (int)Clamp(Math.Round((sorted.Rows - 1) * percentile), 0, sorted.Rows - 1);
            return sorted.At<byte>(index, 0) / 255.0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FaceToneStats MeasureFaceToneStats(Mat faceRegion)
        {
            using Mat lab = new Mat();
            // Converts the face area to 8-bit Lab, where L is stretched to 0..255, so dividing by
            // 255 gives 0..1.
            Cv2.CvtColor(faceRegion, lab, ColorConversionCodes.BGR2Lab);

            Mat[] channels = Cv2.Split(lab);
            try
            {
                Scalar meanScalar = Cv2.Mean(channels[0]);
                // A and B means are divided by 255 as well, so neutral colour reads as about
                // 0.502. ContrastL is a fixed 0.55, not measured.
                return new FaceToneStats
                {
                    MeanL = meanScalar.Val0 / 255.0,
                    P10L = GetChannelPercentile(channels[0], 0.10),
                    P50L = GetChannelPercentile(channels[0], 0.50),
                    P90L = GetChannelPercentile(channels[0], 0.90),
                    MeanA = Cv2.Mean(channels[1]).Val0 / 255.0,
                    MeanB = Cv2.Mean(channels[2]).Val0 / 255.0,
                    ContrastL = 0.55
                };
            }
            finally
            {
                // Frees the split channels even when a percentile or mean throws.
                foreach (var channel in channels)
                {
                    channel.Dispose();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Mat BuildFaceFeatherMask(OpenCvSharp.Size finalSize, Rect faceRect)
        {
            // Pads the face box by a fifth on each side. Example: a 100x120 face gives padding 20
            // and 24, a 140x168 box and ellipse semi-axes 70 and 114.
            Mat faceMask = Mat.Zeros(finalSize, MatType.CV_8UC1);
            int paddingX = Math.Max(faceRect.Width / 5, 1);
            int paddingY = Math.Max(faceRect.Height / 5, 1);
            Rect expandedRect = new Rect(
                faceRect.X - paddingX,
                faceRect.Y - paddingY,
                faceRect.Width + paddingX * 2,
                faceRect.Height + paddingY * 2);
            expandedRect = ClampRectToBounds(expandedRect, finalSize);

            OpenCvSharp.Point center = new OpenCvSharp.Point(
                expandedRect.X + expandedRect.Width / 2,
                expandedRect.Y + expandedRect.Height / 2);
            // The vertical semi-axis is 0.68 of the full padded height, more than half, so the
            // ellipse reaches past the box above and below and is clipped by the image edges.
            OpenCvSharp.Size axes = new OpenCvSharp.Size(
                Math.Max(expandedRect.Width / 2, 1),
                Math.Max((int)(expandedRect.Height * 0.68), 1));
            Cv2.Ellipse(faceMask, center, axes, 0, 0, 360, Scalar.White, -1, LineTypes.AntiAlias);
            // A zero kernel size lets OpenCV derive it from sigma. Sigma is the shorter face side
            // over 18, at least 3; a 100-pixel face gives about 5.56.
            Cv2.GaussianBlur(faceMask, faceMask, new OpenCvSharp.Size(0, 0), Math.Max(Math.Min(faceRect.Width, faceRect.Height) / 18.0, 3));

            return faceMask;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Mat ApplyDetailPreservingAutoTone(Mat src, Mat subjectMask, Mat faceMask, FaceToneStats stats, int autoAdjValue)
        {
            // Empty or null input is returned as is, not copied.
            if (src == null || src.Empty())
            {
                return src;
            }

            using Mat labMat = new Mat();
            Cv2.CvtColor(src, labMat, ColorConversionCodes.BGR2Lab);

            Mat[] channels = Cv2.Split(labMat);
            try
            {
                using Mat lChannel = new Mat();
                using Mat compressed = new Mat();
                using Mat detailF = new Mat();
                // Works on L as float 0..1. A and B keep their 8-bit values and are merged back
                // unchanged.
                channels[0].ConvertTo(lChannel, MatType.CV_32F, 1.0 / 255.0);

                // 分离基础亮度层与细节层
                Cv2.BilateralFilter(lChannel, compressed, 9, 0.14, 5);
                Cv2.Subtract(lChannel, compressed, detailF);

                // Strength scales with the adjustment value and stays within 0.35..1. Example: 4
                // gives 0.5, 1 gives 0.35 and 8 or more gives 1.
                double autoStrength = Clamp(Math.Abs(autoAdjValue) / 8.0, 0.35, 1.0);

                // Darker faces get more lift. Example: strength 0.5 and median L 0.23 give 0.165 *
                // (0.62 + 0.38 * 0.5), about 0.134. A median at or above 0.32 keeps the 0.62
                // factor; one at or below 0.14 gets the full factor 1.
                double exposureLift =
                    (0.08 + 0.17 * autoStrength) *
                    (0.62 + 0.38 * Clamp((0.32 - stats.P50L) / 0.18, 0.0, 1.0));
                if (autoAdjValue < 0)
                {
                    exposureLift -= 0.06;
                }

                // 以人脸亮度分位点为锚点确定目标亮度
                double targetP10 = Clamp(stats.P10L + exposureLift * 0.6, 0.03, 0.6);
                double targetP50 = Clamp(stats.P50L + exposureLift, targetP10, 0.85);
                double targetP90 = Clamp(stats.P90L + exposureLift * 0.5, targetP50, 0.97);

                using Mat toneLut = new Mat(1, 256, MatType.CV_8UC1);
                // Precomputes the tone curve for all 256 levels so it can be applied with one LUT
                // call.
                for (int i = 0; i < 256; i++)
                {
                    double mapped = MapToneByFaceAnchors(i / 255.0, stats.P10L, stats.P50L, stats.P90L, targetP10, targetP50, targetP90, 1.0);
                    toneLut.Set(0, i, ClampByte(mapped * 255.0));
                }

                using Mat base8 = new Mat();
                using Mat toned8 = new Mat();
                using Mat toned = new Mat();
                // The base layer is quantised to 8 bits for the lookup, then brought back to float
                // 0..1.
                compressed.ConvertTo(base8, MatType.CV_8U, 255.0);
                Cv2.LUT(base8, toneLut, toned8);
                toned8.ConvertTo(toned, MatType.CV_32F, 1.0 / 255.0);

                // 叠加细节层，保留纹理
                double detailGain = 1.0 + 0.25 * autoStrength;
                // Restores the detail layer slightly boosted, e.g. by 1.125 at strength 0.5, so
                // texture survives the tone change.
                Cv2.AddWeighted(toned, 1.0, detailF, detailGain, 0, toned);

                // 按主体蒙版与人脸蒙版确定调整权重
                using Mat weight = new Mat(src.Size(), MatType.CV_32F, Scalar.All(1.0));
                if (subjectMask != null && !subjectMask.Empty())
                {
                    subjectMask.ConvertTo(weight, MatType.CV_32F, 1.0 / 255.0);
                    if (faceMask != null && !faceMask.Empty())
                    {
                        using Mat faceWeight = new Mat();
                        faceMask.ConvertTo(faceWeight, MatType.CV_32F, 1.0 / 255.0);
                        Cv2.Max(weight, faceWeight, weight);
                    }
                }

                using Mat diff = new Mat();
                // Blends as L + (toned - L) * weight. Weight 1 replaces L with the toned value; 0
                // leaves it untouched.
                Cv2.Subtract(toned, lChannel, diff);
                Cv2.Multiply(diff, weight, diff);
                Cv2.Add(lChannel, diff, lChannel);
                // Converting back to 8-bit saturates any value outside 0..1 before L is written
                // into the channel array.
                lChannel.ConvertTo(channels[0], MatType.CV_8U, 255.0);

                using Mat resultLab = new Mat();
                Cv2.Merge(channels, resultLab);

                // The caller owns the new BGR Mat. The input is left untouched.
                Mat resultBgr = new Mat();
                Cv2.CvtColor(resultLab, resultBgr, ColorConversionCodes.Lab2BGR);
                return resultBgr;
            }
            finally
            {
                foreach (var channel in channels)
                {
                    channel.Dispose();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Mat AppKaliAdjPar(Mat sMat, ColorAdjPar adjPar, outParStru outPar, bool isSkipAutoBright = false)
        {
            // Applies optional steps in a fixed order: whitening, brightness, saturation, the
            // kaliFixed/CLAHE step, then the AutoSlider step. Each runs only when its field is
            // set, and each works on the previous step's result.
            var rstMat = sMat;
            // 人物变白
            if (adjPar.Whites > 0)
            {
                var adjparListmp = new List<ColorAdjPar>();
                ColorAdjPar? adjparmp = new ColorAdjPar();
                adjparmp.kali = BlendOperation.Screen;
                adjparmp.comboSelectIndex = 1;
                adjparmp.brightnessAdj = 255 * 2 * adjPar.Whites;
                adjparListmp.Add(adjparmp);
                var rstMatmp = AppKali(sMat.Clone());

                // Whites 6 gives 3, so the mix below is a third of the screened image plus twice
                // the current image, saturated to 8-bit.
                var gamal = (byte)(1 + adjPar.Whites / 3);

                Cv2.Add(1.0 / gamal * rstMatmp, (gamal - 1) * rstMat, rstMatmp);


                rstMat = rstMatmp;
            }
            if (adjPar.brightnessAdj != 0)
            {
                var adjparList = new List<ColorAdjPar>();
                ColorAdjPar adjpar = new ColorAdjPar();
                adjpar.kali = BlendOperation.Screen;
                adjpar.comboSelectIndex = 3;
                adjpar.brightnessAdj = adjPar.brightnessAdj;
                adjparList.Add(adjpar);

                rstMat = AppKali(rstMat);
            }


            // Only saturation changes. The hue delta is 0 and the scale is 1 + Hueration.
            if (adjPar.Hueration > 0)
            {

                rstMat = AdjustHueSaturation2(rstMat, 0, 1 + adjPar.Hueration);
            }

            // Auto brightening runs whenever BrightLimit is below 9.9, unless the caller asks to
            // skip it.
            var isAutoBright = outPar.BrightLimit < 9.9f && !isSkipAutoBright;

            
            if (adjPar.kaliFixed > 0 || isAutoBright)
            {
                List<ColorAdjPar>? adjparList = new List<ColorAdjPar>();
                ColorAdjPar adjparmp = new ColorAdjPar();
                adjparmp.kali = BlendOperation.Add;
                adjparmp.comboSelectIndex = 0;
                adjparList.Add(adjparmp);

                // kaliFixed is divided by 5, e.g. 50 becomes 10. The lift is then blended 75/25
                // into rstMat in place.
                byte val = (byte)(adjPar.kaliFixed / 5);
                if (val > 0)
                {
                    adjparmp.brightnessAdj = val;
                    var matDst = AppKali(rstMat);

                    Cv2.AddWeighted(matDst, 0.75, rstMat, 0.25, 0, rstMat);


                }




                const double clipLimit = 1.41;
                // From here on the image becomes single-channel: gray when auto brightening is on,
                // otherwise only the blue channel. Later steps and the returned Mat therefore
                // carry one channel.
                using (CLAHE clahe = Cv2.CreateCLAHE(clipLimit: clipLimit, tileGridSize: new OpenCvSharp.Size(4, 4)))
                {

                    // Every element of the 5x5 kernel is non-zero, so dilation takes the brightest
                    // pixel in each 5x5 window.
                    var se = new Mat(new OpenCvSharp.Size(5, 5), MatType.CV_8UC1, Scalar.Gray); //膨胀结构元素尺寸
                    var src1 = new Mat();
                    Cv2.CvtColor(rstMat, src1, ColorConversionCodes.BGR2GRAY);
                    var img_near = new Mat();
                    Cv2.Dilate(src1, img_near, se); //图像膨胀运算，取邻域内最亮的像素
                    // CLAHE with clip limit 1.41 on a 4x4 tile grid equalises the dilated gray
                    // image into src1.
                    clahe.Apply(img_near, src1);

                    const double dstNOPMatWeight = 0.9;
                    const double src1MatWeight = 0.1;

                    // 1. 声明单通道灰度Mat变量
                    Mat singleChannelMat = new Mat();

                    if (isAutoBright)
                    {
                        // 2. 转换彩色图像为灰度图
                        Cv2.CvtColor(rstMat, singleChannelMat, ColorConversionCodes.BGR2GRAY);
                        
                    }
                    else
                    {
                        // 3. 提取源图像第1个通道（B通道）
                        Cv2.ExtractChannel(rstMat, singleChannelMat, 0);//B
                    }

                    // 4. 将单通道Mat赋值给原变量
                    rstMat = singleChannelMat;

                    var visableSmall = new Mat();
                    // Mixes 90% of the chosen channel with 10% of the equalised image.
                    Cv2.AddWeighted(rstMat, dstNOPMatWeight, src1, src1MatWeight, 0, visableSmall);

                    visableSmall.CopyTo(rstMat);


                }

            }

            // Maps AutoSlider linearly from 0.25..1.81 onto 0..255; e.g. 0.5 gives 40. Values
            // between 0.8 and 0.95 are pinned to 127, and anything above 0.99 to 255.
            if (NowPram.AutoSlider != 0)
            {
                // AutoSlider 为 0.25 / 1.81（过渡值）
                byte val = (byte)((NowPram.AutoSlider - 0.25) / (1.81 - 0.25) * 255);

                if (NowPram.AutoSlider > 0.8 && NowPram.AutoSlider < 0.95)
                {
                    val = 127;
                }
                else if (NowPram.AutoSlider > 0.99)
                {
                    val = 255;
                }

                List<ColorAdjPar>? adjparList = new List<ColorAdjPar>();
                ColorAdjPar adjparmp = new ColorAdjPar();
                adjparmp.kali = BlendOperation.Add;
                adjparmp.comboSelectIndex = 0;
                adjparList.Add(adjparmp);

                adjparmp.brightnessAdj = val;

                rstMat = AppKali(rstMat);

            }

            return rstMat;



        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Mat AdjustHueSaturation2(Mat src, int hueDelta = 0, double saturationScale = 1.0)
        {
            // 输入验证
            if (src == null || src.Empty())
            {
                // Throws for null or empty input instead of returning it.
                throw new ArgumentNullException(nameof(src));
            }

            // 转换BGR到HSV颜色空间
            Mat hsvImage = RGB2HSV(src);

            // 分离通道
            Mat[] hsvChannels = Cv2.Split(hsvImage);

            // Columns are split across up to four workers. Each reads and writes only its own
            // column in the split hue and saturation planes.
            var width = hsvImage.Cols;
            var height = hsvImage.Rows;

            // 并行处理像素
            Enumerable.Range(0, width).AsParallel().WithDegreeOfParallelism(4).WithMergeOptions(ParallelMergeOptions.AutoBuffered).ForAll(col =>
                        {
                            // Each task takes whole columns, so each pixel is written by one task only.
                            for (int row = 0; row < height; ++row)
                            {
                                // ===== 色调调整 =====
                                // 获取当前色相（OpenCV存储为半角度，换算为0-360°）
                                float currentHue = hsvChannels[0].At<byte>(row, col) * 2.0f;

                                // 处理负色偏
                                if (hueDelta < 0)
                                {
                                    // For negative shifts, 360 is added first so the sum never
                                    // goes below zero. Example: hue byte 10 (20°) with delta -30
                                    // gives 350°, stored as 175.
                                    currentHue += 360.0f; // 将负值映射到0-360范围
                                }

                                // 应用色调偏移并规范到[0, 180]
                                float adjustedHue = currentHue + hueDelta;
                                // Wraps past 360. Example: byte 170 (340°) with delta 40 gives
                                // 380, then 20°, stored as 10.
                                adjustedHue = adjustedHue % 360.0f;

                                hsvChannels[0].At<byte>(row, col) = (byte)(adjustedHue / 2.0f);

                                // ===== 饱和度调整 =====
                                // 获取当前饱和度并缩放
                                float currentSat = hsvChannels[1].At<byte>(row, col);
                                // Example scale 1.5: saturation 100 becomes 150 and 200 clamps to
                                // 255. The clamped value is rounded up before storing.
                                float adjustedSat = currentSat * (float)saturationScale;
                                adjustedSat = (float)Clamp(adjustedSat, 0, 255);

                                hsvChannels[1].At<byte>(row, col) = (byte)(Math.Ceiling(adjustedSat));
                            }
                        });


            // 合并修改后的通道并转换回BGR
            Cv2.Merge(hsvChannels, hsvImage);

            // Converts back to BGR into a new Mat. The intermediate HSV image is then freed.
            var rstMat = HSV2BGR(hsvImage);

            hsvImage.Dispose();

            return rstMat;
        }

        // 边缘保护掩模生成算法
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Scalar MakeScalar(int a, int b, int o)
        {
            //边缘保护权重

            double edgeWeight;
            if (o > 64)
            {
                edgeWeight = 1 - Sigmoid01((o - 64) / 64);
            }
            else
            {
                edgeWeight = o / 64;
            }


            double dBaseWeight = Sigmoid01(o);

            double dEdgeProtect = (edgeWeight * 0.85) + 0.15;

            double result = dBaseWeight * dEdgeProtect;

            result = Clamp(result, 0, 1);

            // The same clamped weight in 0..1 scales all three inputs.
            return new OpenCvSharp.Scalar(a * result, b * result, o * result);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Mat ApplyColorBalance(
            Mat src,
            (int ShadowsAdj, int MidtonesAdj, int HighlightsAdj) shadows,
            (int ShadowsAdj, int MidtonesAdj, int HighlightsAdj) midtones,
            (int ShadowsAdj, int MidtonesAdj, int HighlightsAdj) highlights,
            bool preserveLuminosity = true)
        {
            // 输入验证
            if (src == null || src.Empty())
            {
                throw new ArgumentNullException(nameof(src));
            }




            // 转换为BGR格式（如果不是的话）
            Mat bgrImage = new Mat();
            // Any channel count other than three is converted as BGRA, dropping alpha. A 3-channel
            // input is copied, so src is never modified.
            if (src.Channels() != 3)
            {
                Cv2.CvtColor(src, bgrImage, ColorConversionCodes.BGRA2BGR);
            }
            else
            {
                src.CopyTo(bgrImage);
            }

            // 分割通道
            Mat[] channels = bgrImage.Split();

            // 计算原始亮度
            Mat grayOriginal = RGB2GRAY(bgrImage, gray => (int)(gray * 1024.0 / 255));

            // 创建色调蒙版
            Mat shadowsMask = ToneMask(grayOriginal, 0);
            Mat midtonesMask = ToneMask(grayOriginal, 1);
            Mat highlightsMask = ToneMask(grayOriginal, 2);

            // 应用平衡调整：每个色调的三项依次为青-红、洋红-绿、黄-蓝，分别作用于 R、G、B 通道
            ApplyBalanceToChannel(ref channels[0], shadowsMask, shadows.HighlightsAdj, midtonesMask, midtones.HighlightsAdj, highlightsMask, highlights.HighlightsAdj);
            ApplyBalanceToChannel(ref channels[1], shadowsMask, shadows.MidtonesAdj, midtonesMask, midtones.MidtonesAdj, highlightsMask, highlights.MidtonesAdj);
            ApplyBalanceToChannel(ref channels[2], shadowsMask, shadows.ShadowsAdj, midtonesMask, midtones.ShadowsAdj, highlightsMask, highlights.ShadowsAdj);

            // 合并通道
            Mat result = new Mat();
            Cv2.Merge(channels, result);
            if (preserveLuminosity)
            {
                // Optionally restores the original image's luminosity on the merged result, using
                // the untouched copy.
                KeepLuminosity(result, bgrImage);
            }
            bgrImage.Dispose();

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ApplyBalanceToChannel(
             ref Mat channel,
             Mat shadowsMask,
             int shadowsValue,
             Mat midtonesMask,
             int midtonesValue,
             Mat highlightsMask,
             int highlightsValue)
        {
            // 创建调整矩阵

            Mat adjustment = new Mat();

            // 根据色调区域应用对应强度
            shadowsMask.ConvertTo(adjustment, MatType.CV_32F, shadowsValue);
            Cv2.ScaleAdd(midtonesMask, midtonesValue, adjustment, adjustment);
            Cv2.ScaleAdd(highlightsMask, highlightsValue, adjustment, adjustment);
            // Adds the offset to the 8-bit channel in place with saturation, so 250 + 20 stays at
            // 255. Fractional offsets are rounded.
            Cv2.Add(channel, adjustment, channel, null, MatType.CV_8U);

            adjustment.Dispose();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Mat AdjustBrightnessContrast(Mat src, double alpha = 1.0, double beta = 0.0)
        {
            // 输入验证
            if (src == null || src.Empty())
            {
                throw new ArgumentNullException(nameof(src));
            }

            // 执行亮度和对比度调整
            Mat dst = new Mat();
            // Saturates to 0..255 without taking the absolute value: with alpha 1 and beta -40, a
            // pixel of 30 becomes 0, 0 stays 0 and 200 becomes 160.
            src.ConvertTo(dst, -1, alpha, beta);

            // The caller owns the new Mat. src is never modified.
            return dst;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Rect GetCutRectByOutPar(outParStru outPar, ref string seInfor)
        {
            // Requires faceRectWithHead to be set; if it is null, the .Value access throws.
            Rect rect = CalCutRectByMode3(outPar, faceRectWithHead!.Value.Y);

            var pt = new PointD(rect.X, rect.Y);
            // The returned points are used as top-left, a point giving the right edge and a point
            // giving the bottom edge. The rectangle is rebuilt from them.
            var fpt = GetBakRectByrange(new System.Drawing.Size(rect.Width, rect.Height), outPar.brangeBackRect, outPar.dragPtRangeOut, pt);

            rect = new(fpt[0].X, fpt[0].Y, fpt[1].X - fpt[0].X, fpt[2].Y - fpt[0].Y);

            var cutMatSize = pubSrcMat.Size();

            // Fills the caller's seInfor from the output size and face rectangle.
            seInfor = outPar.GetFinalSize(outPar.finalSize, Rect2Rectangle(faceRect));
            // Scales from control coordinates to source pixels when the two sizes differ. Example:
            // a 500-wide control over a 2000-wide image gives 4, so X 50 becomes 200.
            if (cutMatSize.Width != outPar.srcShowPicControlRect.Width || cutMatSize.Height != outPar.srcShowPicControlRect.Height)
            {
                var scal1 = (float)cutMatSize.Width / outPar.srcShowPicControlRect.Width;
                var scal2 = (float)cutMatSize.Height / outPar.srcShowPicControlRect.Height;

                return new Rect((int)(rect.X * scal1), (int)(rect.Y * scal2), (int)(rect.Width * scal1), (int)(rect.Height * scal2));

            }

            return rect;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Rect CalCutRectByMode3(outParStru outPar, int headY)
        {

            // Fits the control's size to the source image and stores the result in
            // outPar.finalSize.
            var size = outPar.srcShowPicControlRect.Size;
            OpenCvSharp.Size finalSize = FixSize(size, pubSrcMat.Size());

            outPar.finalSize = finalSize;
            var headTopY = headY;
            // Raises the head-top line by a fifth of the face's Y. Example: head Y 100 and face Y
            // 150 give 70.
            headTopY -= (int)(faceRect.Y * 0.2);

            var seInfor = outPar.GetFinalSize(finalSize, Rect2Rectangle(faceRect));

            var cutMatSize = pubSrcMat.Size();

            OpenCvSharp.Rect rect;

            // A manual mode change takes precedence over handModeCode.
            if (NowPram.handModeChanged)
            {
                rect = GetCutRectByHand(cutMatSize);
            }
            else
            {

                switch (outPar.handModeCode)
                {
                    // Mode 0 builds mode0's parameters from the stored manual-mode values and the
                    // current face.
                    case 0:
                        {

                            var par = new modePar();

                            par.srcMat = NowPram.handModeSrcMat;
                            par.srcRect = NowPram.handModeSrcRect;
                            par.finalSize = NowPram.handModeFinalSize;
                            par.handAngle = 0;
                            par.angle = 0;
                            par.faceRect = faceRect;
                            par.headTopY = headY;
                            par.autoTypeIndex = outPar.autoTypInt;
                            par.toPicPros = outPar.smallYielPre / 100f;
                            // downPre is a percentage with a floor of 0.12 unless isShortHead is
                            // set. Example: 5 becomes 0.05, raised to 0.12.
                            par.downPre = Math.Max((float)outPar.downPre / 100, outPar.isShortHead ? 0f : 0.12f);
                            par.OrgHeadPre = isClipHead || outPar.isShortHead ? 0 : 0.26f;


                            rect = mode0(par);
                            break;
                        }

                    // Mode 3 and any other code take the same Calmode_1 path.
                    case 3:
                        rect = Calmode_1(cutMatSize, out _, faceRect, faceRectWithHead.Value, headTopY, outPar);
                        break;
                    default:
                        rect = Calmode_1(cutMatSize, out _, faceRect, faceRectWithHead.Value, headTopY, outPar);
                        break;
                }

            }
            return rect;

        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetHeadTop(OpenCvSharp.Mat matPar, byte headTopMode)
        {
            // Mode 2 compares brightness only. Every other value, including 1, uses the combined
            // three-channel score.
            switch (headTopMode)
            {
                case 2:
                   return GetHeadTopByBrightness(matPar);
                case 1:
                default:
                    return GetHeadTopByHsv(matPar);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetHeadTopByHsv(OpenCvSharp.Mat matPar)
        {
            Common.CommonWin32.Log("ddddddddddddddddddd");

            return GetHeadTopAdaptiveCore(matPar, false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetHeadTopByBrightness(OpenCvSharp.Mat matPar)
        {
            return GetHeadTopAdaptiveCore(matPar, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetHeadTopAdaptiveCore(OpenCvSharp.Mat matPar, bool brightnessOnly)
        {

            // Returns a head-top row within roughly the top fifth of the image, or 0 when none is
            // found. Empty input gives 0.
            if (matPar == null || matPar.Empty())
            {
                return 0;
            }

            const int gap = 5;
            const int shiftK = 3;
            // Example: height 600 gives searchDepth 120, yStart 5 and yMax 120.
            var searchDepth = (int)(matPar.Height / 5.0);
            int yStart = Math.Min(5, matPar.Height - gap);
            int yMax = Math.Min(searchDepth, matPar.Height - gap - shiftK);

            // Very short images cannot fit the comparison windows. Height 20 gives yMax 4, below
            // yStart 5, so the result is 0.
            if (yMax <= yStart)
            {
                return 0;
            }

            // Per-row means of the three stored channel values. Each parallel iteration writes
            // only its own row slot.
            double[] rowH = Enumerable.Repeat(0.0, matPar.Height).ToArray();
            double[] rowS = Enumerable.Repeat(0.0, matPar.Height).ToArray();
            double[] rowV = Enumerable.Repeat(0.0, matPar.Height).ToArray();

            Parallel.For(0, matPar.Height, row =>
            {
                long rowSumH = 0;
                long rowSumS = 0;
                long rowSumV = 0;
                for (int col = 0; col < matPar.Width; ++col)
                {
                    var p = matPar.At<OpenCvSharp.Vec3b>(row, col);
                    rowSumH += p.Item0;
                    rowSumS += p.Item1;
                    rowSumV += p.Item2;
                }

                rowH[row] = rowSumH / (double)matPar.Width;
                rowS[row] = rowSumS / (double)matPar.Width;
                rowV[row] = rowSumV / (double)matPar.Width;
            });

            // The smoothing window scales with image height and is kept odd between 3 and 5.
            // Example: height 600 gives 3, and height 1000 gives 5.
            int medSize = (int)((matPar.Height * 0.005833333333333334) + 0.00045);
            medSize = Math.Max(3, Math.Min(5, medSize));
            if ((medSize & 1) == 0)
            {
                medSize++;
            }

            int pad = medSize / 2;
            double[] smoothScore = new double[matPar.Height];

            // Rows outside the scanned range keep infinity, so the smoothScore check never rejects
            // them.
            for (int y = 0; y < matPar.Height; ++y)
            {
                smoothScore[y] = double.PositiveInfinity;
            }

            for (int y = gap + pad; y + gap + shiftK < matPar.Height - pad; ++y)
            {
                // Compares a window around y with a window gap rows lower. With medSize 3 (pad 1),
                // that is rows y-1..y against y+4..y+5.
                var aMed = RangeMean(rowH, rowS, rowV, y - pad, y - 1 + pad);
                var bMed = RangeMean(rowH, rowS, rowV, y + gap - pad, y + gap - 1 + pad);
                smoothScore[y] = LocalHsvScore(aMed, bMed, brightnessOnly);
            }

            const double t1 = 30.0;
            const double t2 = 12.0;
            int finalY = FindFirstConfirmedHeadTop(smoothScore, rowH, rowS, rowV, yStart, matPar.Height, gap, shiftK, t1, t2, brightnessOnly);
            // The classic per-pixel scan is used only when no row was confirmed within the top
            // fifth (yMax).
            return finalY != 0 && finalY <= yMax ? finalY : GetHeadTopByHsvClassic(matPar);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int FindFirstConfirmedHeadTop(
            double[] smoothScore,
            double[] rowH,
            double[] rowS,
            double[] rowV,
            int yStart,
            int rows,
            int gap,
            int shiftK,
            double t1,
            double t2,
            bool brightnessOnly)
        {
            // Needs three valid rows in a row and returns where the current candidate run began.
            // Example: if row 39 is only a candidate and rows 40 to 42 are valid, the third valid
            // row returns 39.
            const int requiredConsecutive = 3;
            int consecutive = 0;
            int candidateRun = -1;

            // The loop bound keeps the lowest window, which ends at y + gap + shiftK + 4, inside
            // the arrays.
            for (int y = yStart; y + gap + shiftK + 4 < rows; ++y)
            {
                // Compares row y with rows y+5..y+9 and with y+8..y+12.
                var A = RangeMean(rowH, rowS, rowV, y, y);
                var B1 = RangeMean(rowH, rowS, rowV, y + gap, y + gap + 4);
                var B2 = RangeMean(rowH, rowS, rowV, y + gap + shiftK, y + gap + shiftK + 4);

                double score = LocalHsvScore(A, B1, brightnessOnly);
                double score2 = LocalHsvScore(A, B2, brightnessOnly);
                // A candidate needs a strong contrast (30) with the near block and a weaker one
                // (12) with the block further down.
                bool isCandidate = score >= t1 && score2 >= t2;
                // A valid row also needs the smoothed score and a three-row against three-row
                // comparison to reach the strong threshold.
                bool isValid = isCandidate
                    && smoothScore[y] >= t1
                    && LocalHsvScore(RangeMean(rowH, rowS, rowV, y - 1, y + 1), RangeMean(rowH, rowS, rowV, y + gap - 1, y + gap + 1), brightnessOnly) >= t1;

                if (isCandidate)
                {
                    if (candidateRun < 0)
                    {
                        candidateRun = y;
                    }
                }
                else
                {
                    candidateRun = -1;
                }

                if (isValid)
                {
                    consecutive++;
                    if (consecutive == requiredConsecutive)
                    {
                        return candidateRun >= 0 ? candidateRun : y;
                    }
                }
                else
                {
                    consecutive = 0;
                }
            }

            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double LocalHsvScore(HsvRowMean A, HsvRowMean B, bool brightnessOnly)
        {
            if (brightnessOnly)
            {
                // The brightness-only mode scores the absolute difference of the third channel
                // means.
                return Math.Abs(A.V - B.V);
            }

            // Counts only drops from the upper to the lower region in the second and third values,
            // against six times the circular difference of the first. Example: A (100,40,200) and
            // B (110,30,150) give max(10, 50, 60) = 60.
            return Math.Max(Math.Max(A.S - B.S, A.V - B.V), 6.0 * CircularHueDiff(A.H, B.H));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private HsvRowMean RangeMean(double[] rowH, double[] rowS, double[] rowV, int a, int b)
        {
            double sumH = 0;
            double sumS = 0;
            double sumV = 0;
            // Both ends are inclusive, so a to b averages b - a + 1 rows.
            for (int k = a; k <= b; ++k)
            {
                sumH += rowH[k];
                sumS += rowS[k];
                sumV += rowV[k];
            }

            double denom = b - a + 1;
            return new HsvRowMean
            {
                H = sumH / denom,
                S = sumS / denom,
                V = sumV / denom
            };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetHeadTopByHsvClassic(OpenCvSharp.Mat matPar)
        {
            const int gap = 5;
            const int shiftK = 3;
            // Per-pixel scan over rows 5 to height/5 - 1 and columns 5 to width - 6. It returns
            // the first row that passes, or 0.
            var searchDepth = matPar.Height / 5;

            for (int i = 5; i < searchDepth; i++)
            {
                // Reports through CountDowd how far the lowest compared row overshoots the image,
                // then stops scanning.
                if (gap + i + shiftK > matPar.Height)
                {
                    CountDowd?.Invoke(matPar.Height - (gap + i + shiftK), @$"GetHeadTopByHsv威胁{matPar.Height}");
                    break;
                }

                for (int j = 5; j < matPar.Width - 5; j++)
                {
                    var p2 = matPar.At<OpenCvSharp.Vec3b>(i, j);
                    var p3 = matPar.At<OpenCvSharp.Vec3b>(gap + i, j);
                    var p4 = matPar.At<OpenCvSharp.Vec3b>(gap + i + shiftK, j);

                    // Skips a pixel when rows i and i+5 differ beyond 20, 10 or 5 in the three
                    // values. Only pixels whose region looks uniform go on to the boundary test.
                    if (Math.Abs(p2[0] - p3[0]) > 20 || Math.Abs(p2[1] - p3[1]) > 10 || Math.Abs(p2[2] - p3[2]) > 5)
                    {
                        continue;
                    }

                    // Counts the rows i..i+5 that resemble row i+5 in the first two values. Row
                    // i+5 itself is included and always counts.
                    int count = 0;
                    for (int k = 0; k < gap + 1; k++)
                    {
                        var p5 = matPar.At<OpenCvSharp.Vec3b>(i + k, j);
                        if (Math.Abs(p5[0] - p3[0]) < 20 && Math.Abs(p5[1] - p3[1]) < 14)
                        {
                            count++;
                        }
                    }

                    bool condition1 = Math.Abs(p3[0] - p4[0]) > 20;
                    bool condition2 = Math.Abs(p3[1] - p4[1]) > 14;
                    bool condition3 = Math.Abs(p3[2] - p4[2]) > 8;
                    bool condition4 = Math.Abs(p2[0] - p3[0]) > 45;
                    bool condition5 = Math.Abs(p2[1] - p3[1]) > 25;
                    bool condition6 = Math.Abs(p2[2] - p3[2]) > 15;

                    // Row i+5 must differ from row i+8 and at least three rows in the window must
                    // match. The first such row index is returned.
                    if ((condition1 || condition2 || condition3 || condition4 || condition5 || condition6) && count > 2)
                    {
                        return i;
                    }
                }
            }

            return 0;
        }

        // 色相环上的距离（OpenCV色相范围0-180）
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double CircularHueDiff(double h1, double h2)
        {
            // Distance on a 0..180 hue circle. Example: 5 and 175 are 10 apart, not 170.
            double diff = Math.Abs(h1 - h2);
            return Math.Min(diff, 180.0 - diff);
        }

        private class rectMode
        {
            public int id { get; set; }
            public int H { get; set; }
            public int W { get; set; }
            public int minY { get; set; }
        }

        /// <summary>
        /// Face lightness statistics on a 0..1 scale taken from 8-bit Lab.
        /// ApplyDetailPreservingAutoTone reads only the three percentiles.
        /// </summary>
        private struct FaceToneStats
        {
            public double MeanL;
            public double P10L;
            public double P50L;
            public double P90L;
            public double MeanA;
            public double MeanB;
            public double ContrastL;
        }

        /// <summary>
        /// Row averages of the three stored channel values. These methods read them as raw bytes,
        /// whatever colour space the Mat uses.
        /// </summary>
        private struct HsvRowMean
        {
            public double H;
            public double S;
            public double V;
        }

    }
}
