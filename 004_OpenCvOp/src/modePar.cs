using OpenCvSharp;

namespace FaceDetKpyDnn
{
    /// <summary>
    /// 按人脸计算裁剪框（mode0）的参数
    /// </summary>
    public class modePar
    {
        public Mat srcMat;
        public Rect srcRect;
        /// <summary>
        /// 裁剪框宽高比取此尺寸，空时取源图的宽高比
        /// </summary>
        public Size finalSize;
        public float handAngle;
        public float angle;
        public Rect faceRect;
        /// <summary>
        /// 头顶 Y
        /// </summary>
        public int headTopY;
        public int autoTypeIndex;
        /// <summary>
        /// 头顶留白（占头高的比例）
        /// </summary>
        public float toPicPros;
        /// <summary>
        /// 下巴以下留白（占头高的比例，另加 0.3）
        /// </summary>
        public float downPre;
        /// <summary>
        /// 头顶原有留白（占头高的比例）
        /// </summary>
        public float OrgHeadPre;
    }
}
