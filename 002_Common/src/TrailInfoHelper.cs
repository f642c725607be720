/*
 * Keeps one static start time and logs it, and later logs the whole minutes elapsed since then.
 */
using System;

namespace Common
{
    /// <summary>
    /// 试用信息：记录本次启动的时间，启动和关闭时写日志问候
    /// </summary>
    public static class TrailInfoHelper
    {
        #region 试用信息
        /// <summary>
        /// 本次启动的时间
        /// </summary>
        private static DateTime startTime;

        /// <summary>
        /// 初始化试用信息
        /// </summary>
        public static void Init()
        {
            // Must run before SayHello and SayBye. Until it does, startTime holds DateTime's
            // default value, and SayBye would count minutes from year 1.
            startTime = DateTime.Now;
        }

        /// <summary>
        /// 启动时的问候
        /// </summary>
        public static void SayHello()
        {
            CommonWin32.Log("欢迎使用，启动时间：" + startTime.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// 关闭时的问候
        /// </summary>
        public static void SayBye()
        {
            CommonWin32.Log("再见，本次使用 " + (int)(DateTime.Now - startTime).TotalMinutes + " 分钟");
        }
        #endregion
    }
}
