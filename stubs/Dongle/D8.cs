// Stands in for the driver of the D8 USB dongle (a hardware key), which is not available here.
// Only the members the program calls: Handle, d8Find (looks for a dongle) and d8Close. Without the
// device and its driver no dongle is ever found, so the program runs as its no-dongle version.
using System;

namespace Common
{
    /// <summary>
    /// D8 加密狗驱动
    /// </summary>
    public class D8
    {
        /// <summary>
        /// 已打开的加密狗句柄，没有打开时为 IntPtr.Zero
        /// </summary>
        public IntPtr Handle { get; private set; } = IntPtr.Zero;

        /// <summary>
        /// 查找加密狗
        /// </summary>
        /// <returns>找到的加密狗设备路径，没有找到时为 ""</returns>
        public string d8Find()
        {
            // 没有加密狗驱动，找不到设备
            return "";
        }

        /// <summary>
        /// 关闭加密狗
        /// </summary>
        /// <param name="handle">加密狗句柄</param>
        public void d8Close(IntPtr handle)
        {
            Handle = IntPtr.Zero;
        }
    }
}
