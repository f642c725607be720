/*
 * Holds one set of settings as private fields, each exposed through a public get/set property with
 * no checks, so any value is stored unchanged, including null strings and negative or zero
 * numbers. The fields cover the text, font, colour and border, the file name and output path,
 * rectangle position and size, gaps, prefix and suffix text, start and count numbers, quality, and
 * flags for an extra file name, date and time. The class has no methods and no required order of
 * calls; it is marked serializable so the whole set can be saved and restored as one object.
 */
using System;
using System.Drawing;

namespace Models
{
    /// <summary>
    /// Serializable covers the private fields, so formatters such as BinaryFormatter record the
    /// backing field names, and renaming one breaks reading data saved before the rename.
    /// </summary>
    [Serializable]
    public class StrPar
    {
        private string strInforValue;
        /// <summary>
        /// Color is a struct, so both colours start as Color.Empty rather than null until assigned.
        /// </summary>
        private Color FontColorValue;
        private Color BorderColorValue;
        /// <summary>
        /// Border width starts at 0, as do all the int fields, and every bool starts false.
        /// </summary>
        private float BorderWideValue;
        private bool IsBorderValue;
        private string FontNameValue;

        /// <summary>
        /// String fields such as the file name and output path start as null, so code reading them
        /// must handle a value that was never set.
        /// </summary>
        private string FileNameValue;
        private string OutPathValue;

        private int FontSizeValue;
        private bool IsFontBoldValue;
        // 内容信息x
        private int RtXValue;
        // 内容信息y
        private int RtYValue;
        private int GapXValue;
        private int GapYValue;
        // 输出编号x
        private int excutXValue;
        // 输出编号y
        private int excutYValue;
        // 图片宽
        private int RtWValue;
        // 图片高
        private int RtHValue;

        // 前缀
        private string BerfoInforValue;
        // 后缀
        private string AfterInforValue;

        // 开始编排数
        private int StartIdValue;

        // 循环数量
        private int NumCountValue;
        // 结束前标记
        private string EndIdValue;

        // 图片质量
        private int QualityValue;

        // 额外的文件名
        private string ExFileNameValue;
        // 是否使用额外的文件名
        private bool IsUseExFileNameValue;

        /// <summary>
        /// 是否使用日期
        /// </summary>
        private bool IsUseDateValue;
        // 是否使用时间点
        private bool IsUseTimeValue;


        public string strInfor { get => strInforValue; set => strInforValue = value; }
        public Color FontColor { get => FontColorValue; set => FontColorValue = value; }
        public Color BorderColor { get => BorderColorValue; set => BorderColorValue = value; }
        public float BorderWide { get => BorderWideValue; set => BorderWideValue = value; }
        public bool IsBorder { get => IsBorderValue; set => IsBorderValue = value; }
        public string FontName { get => FontNameValue; set => FontNameValue = value; }
        public string FileName { get => FileNameValue; set => FileNameValue = value; }
        public string OutPath { get => OutPathValue; set => OutPathValue = value; }
        public int FontSize { get => FontSizeValue; set => FontSizeValue = value; }
        public bool IsFontBold { get => IsFontBoldValue; set => IsFontBoldValue = value; }
        /// <summary>
        /// The rectangle properties read and write the Rt-prefixed fields, so the public name and
        /// the backing field name differ.
        /// </summary>
        public int RectX { get => RtXValue; set => RtXValue = value; }
        public int RectY { get => RtYValue; set => RtYValue = value; }
        public int GapX { get => GapXValue; set => GapXValue = value; }
        public int GapY { get => GapYValue; set => GapYValue = value; }
        public int excutX { get => excutXValue; set => excutXValue = value; }
        public int excutY { get => excutYValue; set => excutYValue = value; }
        public int RectWidth { get => RtWValue; set => RtWValue = value; }
        public int RectHeight { get => RtHValue; set => RtHValue = value; }
        public string BerfoInfor { get => BerfoInforValue; set => BerfoInforValue = value; }
        public string AfterInfor { get => AfterInforValue; set => AfterInforValue = value; }
        /// <summary>
        /// 编号内容
        /// </summary>
        public int NumCount { get => NumCountValue; set => NumCountValue = value; }

        public int StartId { get => StartIdValue; set => StartIdValue = value; }
        public string EndId { get => EndIdValue; set => EndIdValue = value; }

        /// <summary>
        /// Quality is stored exactly as given; nothing here limits its range.
        /// </summary>
        public int Quality { get => QualityValue; set => QualityValue = value; }

        public string ExFileName { get => ExFileNameValue; set => ExFileNameValue = value; }

        /// <summary>
        /// 是否使用额外的文件名
        /// </summary>
        public bool IsUseExFileName { get => IsUseExFileNameValue; set => IsUseExFileNameValue = value; }

        /// <summary>
        /// 是否使用日期
        /// </summary>
        public bool IsUseDate { get => IsUseDateValue; set => IsUseDateValue = value; }
        /// <summary>
        /// Date and time use separate fields, so either flag can be set without the other.
        /// </summary>
        public bool IsUseTime { get => IsUseTimeValue; set => IsUseTimeValue = value; }
    }
}
