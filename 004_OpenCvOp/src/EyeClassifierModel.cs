/*
 * Loads an optional eye cascade classifier from a fixed folder under the application base
 * directory, and keeps public width and height bounds beside it. A missing file or an empty
 * cascade never throws; it just leaves the classifier null, which IfInitModelComplete reports and
 * Dispose tolerates.
 */
using System;
using System.IO;

using OpenCvSharp;

namespace OpenCvOp
{
    /// <summary>
    /// 眼睛分类模型：程序目录下 @demo作品/eyeModel.xml 的级联分类器，及可处理的图片尺寸范围
    /// </summary>
    public class EyeClassifierModel : IDisposable
    {
        CascadeClassifier eyeCascade = null;

        #region 图片尺寸范围
        public int resizeHormalMinWidth = 100;
        public int resizeHormalMaxWidth = 10000;
        public int resizeHormalMinHeight = 100;
        public int resizeHormalMaxHeight = 10000;
        #endregion

        public EyeClassifierModel()
        {
            var tPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "@demo作品", "eyeModel.xml");
            if (File.Exists(tPath))
            {
                var tCascade = new CascadeClassifier(tPath);
                // An empty classifier is disposed at once, so only a usable one is ever kept.
                if (tCascade.Empty())
                {
                    tCascade.Dispose();
                }
                else
                {
                    eyeCascade = tCascade;
                }
            }
        }

        /// <summary>
        /// 模型是否已载入
        /// </summary>
        public bool IfInitModelComplete()
        {
            return eyeCascade != null;
        }

        public void Dispose()
        {
            eyeCascade?.Dispose();
            // Nulling the field makes a second Dispose harmless and makes IfInitModelComplete
            // report false afterward.
            eyeCascade = null;
        }
    }
}
