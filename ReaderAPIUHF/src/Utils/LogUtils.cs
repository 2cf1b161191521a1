/*
 * Writes debug lines tagged D: or E: only while a debugger is attached; Debug.WriteLine calls are
 * also removed from builds compiled without the DEBUG symbol.
 */
using System.Diagnostics;

namespace ReaderAPI.Utils
{
    /// <summary>
    /// 调试日志, 只有在调试时才输出
    /// </summary>
    public class LogUtils
    {
        public static bool isDebug()
        {
            return Debugger.IsAttached;
        }

        public static void d(string tag, string msg)
        {
            if (isDebug())
            {
                Debug.WriteLine(tag + " D: " + msg);
            }
        }

        public static void e(string tag, string msg)
        {
            if (isDebug())
            {
                Debug.WriteLine(tag + " E: " + msg);
            }
        }
    }
}
