using Newtonsoft.Json;
using System.IO;

namespace Common
{
    /// <summary>
    /// JSON 参数文件的读写
    /// </summary>
    public class JsonHelper
    {
        #region 读取
        /// <summary>
        /// 从 JSON 文件读取对象
        /// </summary>
        /// <param name="path">JSON 文件路径</param>
        /// <returns>读取的对象，文件不存在时为新对象</returns>
        public T LoadJson<T>(string path) where T : new()
        {
            if (File.Exists(path) == false)
                return new T();

            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }
        #endregion

        #region 写入
        /// <summary>
        /// 把对象序列化为缩进的 JSON 文本
        /// </summary>
        /// <param name="obj">要序列化的对象</param>
        /// <returns>JSON 文本</returns>
        public string Serialize3(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }

        /// <summary>
        /// 还原保存时替换掉的冒号：'^' 换回 ':'
        /// </summary>
        /// <param name="str">文本</param>
        /// <returns>还原后的文本</returns>
        public static string ReplaceConvert(string str)
        {
            return str.Replace('^', ':');
        }
        #endregion
    }
}
