/*
 * Carries the options read from the parameter file, the button and colour choices from the UI, and
 * the inputs for the face-crop step, all as public mutable fields of one partial class. Callers
 * read and write the fields directly. The two methods only hand back the shared colour-adjust
 * object and build a size text for display.
 */
using System.Drawing;

namespace Models
{
    /// <summary>
    /// 参数文件、界面按键及人脸裁剪算法使用的输出参数
    /// </summary>
    public partial class outParStru
    {
        #region 参数文件选项
        public int BiaoZhuKuangYouc = 1;
        public int QueRenKuangYouc = 1;
        public bool IsOutHe;
        public bool IsOutJson;
        public bool IsZhengfuBili;
        public bool IsQianmin;
        public bool IsGaoLiangKuang;
        public bool IsQuDiao;
        public float BallSize = 150;
        #endregion

        #region 用户交互参数
        public string BtnB;
        public string BtnCtrl;
        public string CbColour;
        public string BtnM;
        #endregion

        #region 裁剪算法参数
        /// <summary>
        /// 自动亮度上限，小于9.9时启用自动亮度
        /// </summary>
        public float BrightLimit = 10f;
        /// <summary>
        /// 源图显示控件区域
        /// </summary>
        public Rectangle srcShowPicControlRect;
        /// <summary>
        /// 输出图片尺寸（像素）
        /// </summary>
        public OpenCvSharp.Size finalSize;
        /// <summary>
        /// Created once with the instance. GetColorAdjPar returns this same object, so changes made
        /// through it change this instance.
        /// </summary>
        public ColorAdjPar colorAdjPar = new ColorAdjPar();
        /// <summary>
        /// 亮度调整百分比
        /// </summary>
        public int brightAdj;
        public int autoTypInt;
        public int handModeCode;
        /// <summary>
        /// 头顶留白百分比
        /// </summary>
        public int smallYielPre;
        /// <summary>
        /// 下方留白百分比
        /// </summary>
        public int downPre;
        public bool isShortHead;
        /// <summary>
        /// 裁剪框可移动的范围，空时不限制
        /// </summary>
        public Rectangle brangeBackRect;
        /// <summary>
        /// 是否允许裁剪框移出范围
        /// </summary>
        public bool dragPtRangeOut;

        public ColorAdjPar GetColorAdjPar()
        {
            return colorAdjPar;
        }

        /// <summary>
        /// 获取输出尺寸信息
        /// </summary>
        /// <param name="size">输出尺寸</param>
        /// <param name="faceRect">人脸区域</param>
        /// <returns>尺寸信息文本</returns>
        public string GetFinalSize(OpenCvSharp.Size size, Rectangle faceRect)
        {
            // Example: a size of 295×413 and a face rectangle of 120×150 give "输出:295x413
            // 人脸:120x150". Only the widths and heights are used, not the face position.
            return $"输出:{size.Width}x{size.Height} 人脸:{faceRect.Width}x{faceRect.Height}";
        }
        #endregion
    }
}
