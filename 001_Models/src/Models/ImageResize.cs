using System;
using System.Drawing;

namespace Models
{
    /// <summary>
    /// 输出图片参数
    /// </summary>
    public class ImageResize
    {
        public int Dpi { get; set; } = 300;
        /// <summary>
        /// 1 时旋转180度
        /// </summary>
        public int Rotate { get; set; }
        public bool IsKeepProportion { get; set; } = true;
        public bool IsTransparent { get; set; }
        /// <summary>
        /// 背景颜色，如 "#FFFFFF"
        /// </summary>
        public string ColorStr { get; set; } = "#FFFFFF";
        public Size Size1 { get; set; }
        /// <summary>
        /// 最大文件大小（KB），Int32.MinValue 表示不限制
        /// </summary>
        public int MaxFileSize { get; set; } = Int32.MinValue;
        public bool IsAutoAdjV { get; set; }

        /// <summary>
        /// 十六进制颜色转颜色，如 "#FF0000" 为红色
        /// </summary>
        public static Color ConvertHEXToRGB(string hex)
        {
            return ColorTranslator.FromHtml(hex);
        }
    }
}
