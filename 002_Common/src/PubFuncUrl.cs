using System.IO;

namespace Common
{
    /// <summary>
    /// 文件路径的公共方法
    /// </summary>
    public static class PubFuncUrl
    {
        #region 路径
        /// <summary>
        /// 处理后副本的路径：与源文件同目录，文件名加上前缀、后缀和 "_cut"，扩展名不变，
        /// 如 "D:\a\1.jpg" 加前缀 "p"、后缀 "s" 为 "D:\a\p1s_cut.jpg"，不会覆盖源文件
        /// </summary>
        /// <param name="fileName">源文件全名</param>
        /// <param name="before">文件名前缀</param>
        /// <param name="after">文件名后缀</param>
        /// <returns>处理后副本的路径</returns>
        public static string GetCutPicAfterPath(string fileName, string before, string after)
        {
            string tDir = Path.GetDirectoryName(fileName);
            string tName = before + Path.GetFileNameWithoutExtension(fileName) + after + "_cut" + Path.GetExtension(fileName);
            return string.IsNullOrEmpty(tDir) ? tName : Path.Combine(tDir, tName);
        }
        #endregion

        #region 文件属性
        /// <summary>
        /// 清除已有文件的只读等属性，使其可以被覆盖
        /// </summary>
        /// <param name="path">文件路径</param>
        public static void ResetFileProp(string path)
        {
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
            }
        }
        #endregion
    }
}
