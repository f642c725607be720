/*
 * Plain data bag for the main window's settings. Defaults such as 25×35 mm and 295×413 px equal
 * the initial values set on the matching controls.
 */
using System.Collections.Generic;

namespace PicNumber
{
    /// <summary>
    /// 界面参数保存对象。属性名即控件名（SaveUi按名称查找控件取值，initUi按名称写回控件），
    /// 字段由SaveUi和initUi直接读写。
    /// </summary>
    public class ParSave
    {
        #region 按控件名保存的属性
        public string txtOutPath { get; set; } = "";
        public string txtNameBefore { get; set; } = "";
        public string txtNameAfter { get; set; } = "";
        public int numCmW { get; set; } = 25;
        public int numCmH { get; set; } = 35;
        public int numWidth { get; set; } = 295;
        public int numHeight { get; set; } = 413;
        public int numFacePer { get; set; } = 50;
        public float numHeadHeight { get; set; } = 20;
        public float numSideDis { get; set; } = 10;
        public bool ckbIsCorrectionAngle { get; set; } = true;
        public bool ckbTransparent { get; set; } = false;
        #endregion

        #region 直接读写的字段
        /// <summary>
        /// Colour slider values. The matching controls run from -100 to 100 and start at 0.
        /// </summary>
        public int kaliBarBrightness;
        public int kaliBarContrast;
        public int kaliBarCyanRed;
        public int kaliBarHueDelta;
        public int kaliBarMagentaGreen;
        public int kaliBarSaturationScale;
        public int kaliBarYellowBlue;

        /// <summary>
        /// One flag per radio button. rdoMode0Per and rdoOutPathNew start true, as their buttons
        /// do, so each group begins with one selection.
        /// </summary>
        public bool rdoMode0Per = true;
        public bool rdoMode1SideDis;
        public bool rdoOutPathSrcWrite;
        public bool rdoOutPathNew = true;
        public bool rdoOutPathSrcReName;

        /// <summary>
        /// Combo box indexes. For cmbFileType, index 0 is the "同源文件" entry, followed by jpg and
        /// png.
        /// </summary>
        public int cmbFileType;
        public int upCopSelectedIndex;
        public int cmbOutputLayout;
        /// <summary>
        /// 文件列表，每项为“路径 换行 状态”
        /// </summary>
        public List<string> pathStringList = new List<string>();
        #endregion
    }
}
