using System.Diagnostics;

namespace Common
{
    /// <summary>
    /// 公共的系统调用
    /// </summary>
    public static class CommonWin32
    {
        #region 日志
        /// <summary>
        /// 写一行调试日志
        /// </summary>
        /// <param name="msg">日志内容</param>
        public static void Log(string msg)
        {
            Trace.WriteLine(msg);
        }
        #endregion
    }
}
