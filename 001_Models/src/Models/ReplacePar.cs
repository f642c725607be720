/*
 * Serializable background-replacement settings, where R, G and B supply the color case and
 * RepBgPath the image case selected by ReType.
 */
using System;

namespace Models
{
    [Serializable()]
    public class ReplacePar
    {
        public byte ReType { get; set; } = 0x00;//替换类别：0，没有替换，1，颜色，2，替换图像
        public byte KoutuMode { get; set; } = 0x10;
        public byte R { get; set; } = 0x00;
        public byte G { get; set; } = 0x00;
        public byte B { get; set; } = 0x00;

        /// <summary>
        /// Has no initializer, so it stays null until set.
        /// </summary>
        public string RepBgPath { get; set; }
        public bool IsTransparent { get; set; } = true;
    }
}
