using System;

using Models;

using OpenCvSharp;

namespace FaceDetDNN_net
{
    /// <summary>
    /// 当前算法参数：调色参数之外的手动亮度、背景替换、自动亮度及手动裁剪状态
    /// </summary>
    public class AlgPar : ColorAdjPar
    {
        /// <summary>
        /// 手动亮度偏移（-255..255），0 不调整
        /// </summary>
        public int Manual255 { get; set; } = 0;
        /// <summary>
        /// 手动对比度，负值时对比度为 1 + 值/300
        /// </summary>
        public float manualAdjJibian { get; set; } = 0;
        /// <summary>
        /// 替换背景的图片路径，空时不替换
        /// </summary>
        public string bgRepPicPath { get; set; }
        public bool IsTransparentBackground { get; set; } = false;
        /// <summary>
        /// 是否执行人脸自动色调
        /// </summary>
        public bool IsApplyAuto { get; set; } = false;
        public bool doAutoSlider { get; set; } = false;
        /// <summary>
        /// 自动亮度滑块（0.25..1.81），0 不调整
        /// </summary>
        public double AutoSlider { get; set; } = 0;

        #region 手动裁剪
        public bool handModeChanged { get; set; } = false;
        public Mat handModeSrcMat { get; set; }
        /// <summary>
        /// 手动裁剪框（显示坐标）
        /// </summary>
        public Rect handModeSrcRect { get; set; }
        public OpenCvSharp.Size handModeFinalSize { get; set; }
        #endregion
    }

    /// <summary>
    /// 算法运行中变化的公共值
    /// </summary>
    public static class ChangeValue
    {
        /// <summary>
        /// 自动色调强度，取自调色参数的 AutoAdjValue
        /// </summary>
        public static int autoAdjValue = 0;
    }
}
