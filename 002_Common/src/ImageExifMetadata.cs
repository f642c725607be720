using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Common
{
    /// <summary>
    /// 按 DPI 保存图片，可带上图片自己的 EXIF 信息
    /// </summary>
    public static class ImageExifMetadata
    {
        #region 保存
        /// <summary>
        /// 按路径的扩展名选择格式保存图片
        /// </summary>
        /// <param name="img">图片</param>
        /// <param name="path">保存路径</param>
        /// <param name="dotIndex">源文件名中 '.' 的位置（格式取自 path 自己的扩展名）</param>
        /// <param name="extLength">扩展名长度</param>
        /// <param name="dpi">保存的 DPI</param>
        /// <param name="copyExif">是否带上图片的 EXIF 信息</param>
        public static void Save(Image img, string path, int dotIndex, int extLength, int dpi, bool copyExif)
        {
            using (Bitmap tBmp = new Bitmap(img))
            {
                tBmp.SetResolution(dpi, dpi);
                if (copyExif)
                {
                    foreach (PropertyItem item in img.PropertyItems)
                    {
                        // 分辨率以 dpi 为准
                        if (item.Id == 0x011A || item.Id == 0x011B || item.Id == 0x0128)
                            continue;
                        tBmp.SetPropertyItem(item);
                    }
                }
                tBmp.Save(path, GetFormat(path));
            }
        }

        /// <summary>
        /// 扩展名对应的图片格式，不认识的扩展名用 PNG
        /// </summary>
        private static ImageFormat GetFormat(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    return ImageFormat.Jpeg;
                case ".bmp":
                case ".dib":
                    return ImageFormat.Bmp;
                case ".tif":
                case ".tiff":
                    return ImageFormat.Tiff;
                case ".gif":
                    return ImageFormat.Gif;
                default:
                    return ImageFormat.Png;
            }
        }
        #endregion
    }
}
