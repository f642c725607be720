/*
 * Stores output options as a plain text file with one value per line. ReadOption reads the lines
 * at fixed indices 0–8, and WriteOption writes them back in the same order. ReadOutUiPar reads a
 * separate four-line file of UI strings. Missing, blank or invalid lines leave defaults: the
 * object's own values, 1 for the widths, false for the flags and 150 for BallSize. CheckReadV
 * decides whether a line is worth converting.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;

namespace Common
{
    /// <summary>
    /// 输出参数管理类。
    /// </summary>
    public class ParaOp
    {

        /// <summary>
        /// 读取输出参数配置文件
        /// </summary>
        /// <string name="path">输出参数配置文件路径</string>
        /// <returns>输出参数对象</returns>
        public outParStru ReadOption(string path)
        {
            // A missing or empty file returns this default-constructed object unchanged.
            var outpars = new outParStru();

            if (File.Exists(path) == false)
                return outpars;

            var lines = File.ReadAllLines(path);
            if (lines == null || lines.Length <= 0)
                return outpars;
            // A file with fewer lines (an older version or a partial write) reads the missing
            // lines as blank ones.
            lines = lines.Concat(Enumerable.Repeat("", 9 - Math.Min(9, lines.Length))).ToArray();

            if (string.IsNullOrEmpty(lines[0].Trim()) == false)
            {
                // A non-negative integer is used as given, for example "4" gives 4. A negative or
                // non-numeric value such as "-3" or "abc" gives 1.
                int iPenWidth = this.CheckReadV(lines[0], true) ? Convert.ToInt32(lines[0]) : 1;
                outpars.BiaoZhuKuangYouc = iPenWidth;
            }

            if (string.IsNullOrEmpty(lines[1].Trim()) == false)
            {
                int iPenWidth = this.CheckReadV(lines[1], true) ? Convert.ToInt32(lines[1]) : 1;
                outpars.QueRenKuangYouc = iPenWidth;
            }

            // A non-blank flag line is converted with Convert.ToBoolean, which accepts only "True"
            // or "False" in any case and throws on other text such as "yes". A blank line gives
            // false.
            outpars.IsOutHe = this.CheckReadV(lines[2], false) ? Convert.ToBoolean(lines[2]) : false;

            outpars.IsOutJson = this.CheckReadV(lines[3], false) ? Convert.ToBoolean(lines[3]) : false;

            outpars.IsZhengfuBili = this.CheckReadV(lines[4], false) ? Convert.ToBoolean(lines[4]) : false;

            outpars.IsQianmin = this.CheckReadV(lines[5], false) ? Convert.ToBoolean(lines[5]) : false;

            outpars.IsGaoLiangKuang = this.CheckReadV(lines[6], false) ? Convert.ToBoolean(lines[6]) : false;

            outpars.IsQuDiao = this.CheckReadV(lines[7], false) ? Convert.ToBoolean(lines[7]) : false;

            // Stored as a float, so "1.5" reads back as 1.5. A value that is not a non-negative
            // number gives 150.
            outpars.BallSize = this.CheckReadV(lines[8], false) && float.TryParse(lines[8], out float fBallSize) && fBallSize >= 0 ? fBallSize : 150;

            return outpars;
        }

        /// <summary>
        /// 写入输出参数配置文件
        /// </summary>
        /// <string name="objCanShu">输出参数</string>
        /// <string name="path">输出参数配置文件路径</string>
        /// <returns>是否写入成功</returns>
        public bool WriteOption(outParStru objCanShu, string path)
        {
            // Invalid arguments return false without touching the file. Exceptions from
            // File.WriteAllLines propagate instead of producing false.
            if (string.IsNullOrEmpty(path))
                return false;

            if (objCanShu == null)
                return false;

            // The order must match the indices ReadOption reads. Booleans are written as
            // "True"/"False", which Convert.ToBoolean reads back.
            var lines = new ArrayList();
            lines.Add(objCanShu.BiaoZhuKuangYouc.ToString());
            lines.Add(objCanShu.QueRenKuangYouc.ToString());
            lines.Add(objCanShu.IsOutHe.ToString());
            lines.Add(objCanShu.IsOutJson.ToString());
            lines.Add(objCanShu.IsZhengfuBili.ToString());
            lines.Add(objCanShu.IsQianmin.ToString());
            lines.Add(objCanShu.IsGaoLiangKuang.ToString());
            lines.Add(objCanShu.IsQuDiao.ToString());
            lines.Add(objCanShu.BallSize.ToString());
            // The whole file is replaced, and existing contents are discarded.
            File.WriteAllLines(path, lines.ToArray(typeof(string)) as string[]);
            return true;
        }


        /// <summary>
        /// 读取用户交互参数配置文件
        /// </summary>
        /// <string name="path">用户交互参数配置文件路径</string>
        /// <returns>输出参数对象</returns>
        public outParStru ReadOutUiPar(string path)
        {
            var outpars = new outParStru();

            if (File.Exists(path) == false)
                return outpars;

            var lines = File.ReadAllLines(path);
            if (lines == null || lines.Length <= 0)
                return outpars;
            // Files shorter than four lines are padded with blank lines, so indices 0–3 always
            // exist.
            lines = lines.Concat(Enumerable.Repeat("", 4 - Math.Min(4, lines.Length))).ToArray();

            // Each line is trimmed. A blank or missing line leaves that field at its default.
            if (string.IsNullOrEmpty(lines[0].Trim()) == false)
            {
                outpars.BtnB = lines[0].Trim();
            }

            if (string.IsNullOrEmpty(lines[1].Trim()) == false)
            {
                outpars.BtnCtrl = lines[1].Trim();
            }

            if (string.IsNullOrEmpty(lines[2].Trim()) == false)
            {
                outpars.CbColour = lines[2].Trim();
            }

            if (string.IsNullOrEmpty(lines[3].Trim()) == false)
            {
                outpars.BtnM = lines[3].Trim();
            }

            return outpars;
        }


        /// <summary>
        /// 读取主窗体上默认尺寸
        /// </summary>
        /// <returns>默认的窗体尺寸</returns>
        public List<string> ReadDefaultSizeList()
        {
            // A new list is built on every call, so callers may change it without affecting later
            // calls.
            var lst = new List<string>() { "850,600", "1200,800" };
            return lst;
        }

        /// <summary>
        /// 检查参数是否需要读取
        /// </summary>
        /// <string name="vStr">参数字符串</string>
        /// <bool name="isInt">是否是int型参数</bool>
        /// <returns>是否需要的读取</returns>
        private bool CheckReadV(string vStr, bool isInt)
        {
            // Blank or whitespace-only text is never read. ReadOption always passes non-null
            // padded lines, so Trim is never called on null.
            if (string.IsNullOrEmpty(vStr.Trim()))
                return false;

            // For non-integer fields, any non-blank text passes, and conversion is left to the
            // caller.
            if (isInt == false)
                return true;

            int iV = -10;
            if (int.TryParse(vStr, out iV) == false)
                return false;

            // Zero is accepted and only negative values are rejected, so "0" returns true while
            // "-1" returns false.
            if (iV < 0)
                return false;

            return true;
        }
	}
}
