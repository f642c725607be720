/*
 * Saves an image to disk at a given DPI. The image is copied into a new bitmap, optionally given
 * the source's EXIF items, and encoded into memory. The encoded bytes are then patched so that the
 * file header itself carries the DPI. Save drives these steps, SetFileDpi picks the patch by
 * format, and GetFormat picks the format from the extension when no codec is given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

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
        /// <param name="dotIndex">path 中 '.' 的位置（格式取自 path 自己的扩展名）</param>
        /// <param name="extLength">扩展名长度</param>
        /// <param name="dpi">保存的 DPI</param>
        /// <param name="copyExif">是否带上图片的 EXIF 信息</param>
        /// <param name="codec">编码器，给出时按它保存（不看扩展名）</param>
        /// <param name="encoderParams">编码参数，如 JPEG 质量</param>
        public static void Save(Image img, string path, int dotIndex, int extLength, int dpi, bool copyExif, ImageCodecInfo codec = null, EncoderParameters encoderParams = null)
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
                        try
                        {
                            tBmp.SetPropertyItem(item);
                        }
                        catch (Exception ex) when (ex is NotSupportedException || ex is ArgumentException)
                        {
                            // libgdiplus 不支持在内存位图上设置属性项
                            CommonWin32.Log("EXIF 属性项无法写入:" + item.Id.ToString("x") + " " + ex.Message);
                        }
                    }
                }
                // Built from codec.FormatID so that the Equals checks in SetFileDpi still match
                // when a codec is given.
                ImageFormat tFormat = codec != null ? new ImageFormat(codec.FormatID) : GetFormat(path);
                using (var ms = new MemoryStream())
                {
                    if (codec != null)
                        tBmp.Save(ms, codec, encoderParams);
                    else
                        tBmp.Save(ms, tFormat);
                    // 有的 GDI+ 实现（如 libgdiplus）不把分辨率写进文件，这里直接写入文件头
                    File.WriteAllBytes(path, SetFileDpi(ms.ToArray(), tFormat, dpi));
                }
            }
        }

        #endregion

        #region 写入分辨率
        /// <summary>
        /// 把 DPI 写进 JPEG（JFIF）、PNG（pHYs）、BMP（信息头）或 TIFF（第一个 IFD）文件的字节里
        /// </summary>
        private static byte[] SetFileDpi(byte[] data, ImageFormat format, int dpi)
        {
            if (format.Equals(ImageFormat.Jpeg))
            {
                // JFIF APP0：单位 1 = 每英寸，随后是 X、Y 密度（大端）
                byte[] tApp0 = { 0xFF, 0xE0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 1, (byte)(dpi >> 8), (byte)dpi, (byte)(dpi >> 8), (byte)dpi, 0, 0 };
                // The 2-byte SOI marker comes first, so an APP0 at data[2] lines up with tApp0[0].
                // Bytes 6..9 reading "JFIF" identify an existing header.
                bool hasJfif = data.Length > 11 && data[2] == 0xFF && data[3] == 0xE0 && data[6] == 'J' && data[7] == 'F' && data[8] == 'I' && data[9] == 'F';
                if (hasJfif)
                {
                    // Copies tApp0[11..15] (the unit and both 2-byte densities) onto the same
                    // fields of the existing APP0, shifted by the SOI. For example, 300 dpi writes
                    // 1, 0x01, 0x2C, 0x01, 0x2C. Only the low 16 bits of dpi are kept.
                    Array.Copy(tApp0, 11, data, 13, 5);
                    return data;
                }
                // Without a JFIF header, the whole 18-byte APP0 is inserted right after the SOI.
                return data.Take(2).Concat(tApp0).Concat(data.Skip(2)).ToArray();
            }
            // Pixels per metre for PNG and BMP. For example, 300 dpi gives Round(11811.02) =
            // 11811.
            int tPpm = (int)Math.Round(dpi / 0.0254);
            if (format.Equals(ImageFormat.Png))
            {
                // 去掉已有的 pHYs，在 IHDR 之后放入新的（每米像素数，单位 1 = 米）
                var tOut = new List<byte>(data.Take(33));
                // The pHYs data is 9 bytes: X and Y pixels per metre (big-endian), then unit 1.
                // The CRC covers the type and data but not the length.
                byte[] tChunk = new byte[] { (byte)'p', (byte)'H', (byte)'Y', (byte)'s' }.Concat(BigEndian(tPpm)).Concat(BigEndian(tPpm)).Concat(new byte[] { 1 }).ToArray();
                tOut.AddRange(BigEndian(9));
                tOut.AddRange(tChunk);
                tOut.AddRange(BigEndian((int)Crc32(tChunk)));
                // Walks the remaining chunks by their length fields, each taking length + 12
                // bytes. Every old pHYs is dropped so only the new one remains.
                for (int i = 33; i < data.Length;)
                {
                    int tLen = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                    if (Encoding.ASCII.GetString(data, i + 4, 4) != "pHYs")
                        tOut.AddRange(data.Skip(i).Take(tLen + 12));
                    i += tLen + 12;
                }
                return tOut.ToArray();
            }
            if (format.Equals(ImageFormat.Bmp))
            {
                // BITMAPINFOHEADER 的 biXPelsPerMeter、biYPelsPerMeter
                BitConverter.GetBytes(tPpm).CopyTo(data, 38);
                BitConverter.GetBytes(tPpm).CopyTo(data, 42);
                return data;
            }
            if (format.Equals(ImageFormat.Tiff))
                return SetTiffDpi(data, dpi);
            // GIF and any other format are returned unchanged.
            return data;
        }

        /// <summary>
        /// 在文件末尾写一个新的第一个 IFD：原有条目加上 XResolution、YResolution（dpi/1）和 ResolutionUnit（2 = 英寸）
        /// </summary>
        private static byte[] SetTiffDpi(byte[] data, int dpi)
        {
            // A header starting with 'I' is read as little-endian and anything else as big-endian.
            // The read and bytes helpers apply this order to every field.
            bool tLittle = data[0] == 'I';
            Func<int, int, uint> read = (pos, len) =>
            {
                uint v = 0;
                for (int k = 0; k < len; k++)
                    v |= (uint)data[pos + k] << (8 * (tLittle ? k : len - 1 - k));
                return v;
            };
            Func<uint, int, byte[]> bytes = (v, len) =>
                Enumerable.Range(0, len).Select(k => (byte)(v >> (8 * (tLittle ? k : len - 1 - k)))).ToArray();

            // The offset stored at byte 4 points to the first IFD. It holds a 2-byte count, then
            // that many 12-byte entries, then a 4-byte next-IFD offset.
            int tIfd = (int)read(4, 4);
            int tCount = (int)read(tIfd, 2);
            // Keyed and sorted by tag, so the rewritten IFD lists its entries in ascending order.
            // Any existing 282, 283 or 296 entry is replaced below.
            var tEntries = new SortedDictionary<uint, byte[]>();
            for (int k = 0; k < tCount; k++)
            {
                int tPos = tIfd + 2 + 12 * k;
                tEntries[read(tPos, 2)] = data.Skip(tPos).Take(12).ToArray();
            }
            uint tNext = read(tIfd + 2 + 12 * tCount, 4);

            // The original bytes stay whole, so offsets inside the old entries still point at
            // valid data. The old IFD simply becomes unreferenced.
            var tOut = new List<byte>(data);
            // Pads to an even length because IFD offsets must fall on a word boundary.
            if (tOut.Count % 2 == 1) tOut.Add(0);
            int tNewIfd = tOut.Count;
            // The 8-byte rational goes right after the new IFD. Example: a 1001-byte file padded
            // to 1002, with 10 other entries, gives 1002 + 2 + 12·13 + 4 = 1164.
            int tRational = tNewIfd + 2 + 12 * (tEntries.Count(e => e.Key != 282 && e.Key != 283 && e.Key != 296) + 3) + 4;
            // Type 5 with count 1. X and Y share the single dpi/1 value stored at tRational.
            tEntries[282] = bytes(282, 2).Concat(bytes(5, 2)).Concat(bytes(1, 4)).Concat(bytes((uint)tRational, 4)).ToArray();
            tEntries[283] = bytes(283, 2).Concat(bytes(5, 2)).Concat(bytes(1, 4)).Concat(bytes((uint)tRational, 4)).ToArray();
            // Type 3 with count 1. The value 2 is held inline and padded to 4 bytes.
            tEntries[296] = bytes(296, 2).Concat(bytes(3, 2)).Concat(bytes(1, 4)).Concat(bytes(2, 2)).Concat(new byte[2]).ToArray();

            tOut.AddRange(bytes((uint)tEntries.Count, 2));
            foreach (var e in tEntries.Values)
                tOut.AddRange(e);
            tOut.AddRange(bytes(tNext, 4));
            tOut.AddRange(bytes((uint)dpi, 4));
            tOut.AddRange(bytes(1, 4));
            var tResult = tOut.ToArray();
            // Points the header at the new IFD. The old next-IFD link is kept, so any later IFDs
            // stay reachable.
            bytes((uint)tNewIfd, 4).CopyTo(tResult, 4);
            return tResult;
        }

        private static byte[] BigEndian(int v)
        {
            return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        }

        /// <summary>
        /// PNG 块的 CRC32
        /// </summary>
        private static uint Crc32(byte[] bytes)
        {
            // Reflected CRC-32 with polynomial 0xEDB88320, an all-ones start and a final
            // inversion, as PNG chunks use.
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
        #endregion

        #region 格式
        /// <summary>
        /// 扩展名对应的图片格式，不认识的扩展名用 PNG
        /// </summary>
        private static ImageFormat GetFormat(string path)
        {
            // Matches the lower-cased extension, so ".JPG" maps to JPEG. A path with no extension
            // falls through to PNG.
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
