/*
 * Carries the outputs of an image cut and face detection step, holding System.Drawing images and
 * OpenCvSharp Mats together with rectangles, DPI and info strings. It has no logic and does not
 * implement IDisposable, so the images and Mats it references are released by whoever owns them.
 */
using System.Drawing;

namespace Models
{
    public class GetImgResult
    {
        public System.Drawing.Image CutResultImg { get; set; }
        public System.Drawing.Image SmallPreImg { get; set; }
        public Rectangle faceRect { get; set; }
        public string resultInfor { get; set; }
        public string SencondInfor { get; set; }

        public OpenCvSharp.Mat orgSrc { get; set; }
        public OpenCvSharp.Mat smallest { get; set; }
        public Bitmap handleBmp { get; set; }
        /// <summary>
        /// Nullable, unlike faceRect, so null can mark a result with no head rectangle.
        /// </summary>
        public OpenCvSharp.Rect? faceWithHeadRect { get; set; }
        public string seInfor;

        /// <summary>
        /// 源图中的裁剪区域
        /// </summary>
        public CutRect Rect { get; set; }
        public Rectangle Rect1 { get; set; }
        public Rectangle ThumbRect1 { get; set; }
        public Bitmap SrcImg { get; set; }
        public Bitmap CutBmp { get; set; }
        public Bitmap CurBmp { get; set; }
        public float SrcImgDpi { get; set; }
        /// <summary>
        /// 2 人头过大，3 检测正常，其它 已自动适应裁剪
        /// </summary>
        public int CutOverFlow { get; set; }
        public Image GrayBmp_ThumbPic { get; set; }
        public Image GrayBmp_ThumbPicWithRec { get; set; }
        public Size PreviewRotateBmpSrcSize { get; set; }
        public int Detect_UpWidth { get; set; }
        public int Detect_UpHeight { get; set; }
    }
}
