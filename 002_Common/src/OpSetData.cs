using System.Drawing;

namespace Common
{
    /// <summary>
    /// 处理过程中共用的数据
    /// </summary>
    public static class OpSetData
    {
        #region 输出
        /// <summary>
        /// 新目录输出模式下的输出目录，拼在文件名前面
        /// </summary>
        public static string OutPath2 = "";
        #endregion

        #region 图片
        /// <summary>
        /// 裁剪结果的缩略图
        /// </summary>
        public static Image ThumbCuttedImage;

        /// <summary>
        /// 当前的裁剪结果
        /// </summary>
        public static Image CurCuttedImage;

        /// <summary>
        /// 当前的源图片
        /// </summary>
        public static Image SrcImage;
        #endregion
    }
}
