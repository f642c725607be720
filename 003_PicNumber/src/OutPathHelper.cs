namespace PicNumber
{
    /// <summary>
    /// Holds the settings used to build output paths and file names from a source path.
    /// </summary>
    public class OutPathHelper
    {
        #region 字段
        /// <summary>
        /// Defaults to true. The other fields start as 0 or null until they are set.
        /// </summary>
        private bool _isNeedUpExt = true;
        /// <summary>
        /// No range is enforced on OutMode, so any int is accepted.
        /// </summary>
        private int _outMode;
        /// <summary>
        /// Stored exactly as assigned, with no trailing separator added or removed.
        /// </summary>
        private string _outPath;
        private string _beforeName;
        private string _afterName;
        private string _extName;
        #endregion

        #region 属性
        public bool IsNeedUpExt
        {
            get { return _isNeedUpExt; }
            set { _isNeedUpExt = value; }
        }

        public int OutMode
        {
            get { return _outMode; }
            set { _outMode = value; }
        }

        public string OutPath
        {
            get { return _outPath; }
            set { _outPath = value; }
        }

        public string BeforeName
        {
            get { return _beforeName; }
            set { _beforeName = value; }
        }

        public string AfterName
        {
            get { return _afterName; }
            set { _afterName = value; }
        }

        public string ExtName
        {
            get { return _extName; }
            set { _extName = value; }
        }

        #endregion

        #region 方法

        #region public string GetNewOutPath(string srcPath)
        public string GetNewOutPath(string srcPath)
        {
            // 0 源文件覆盖
            if (_outMode == 0)
            {
                return srcPath;
            }
            string tName = srcPath.Substring(srcPath.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            string tExt = tName.Contains(".") ? tName.Substring(tName.LastIndexOf('.')) : "";
            if (_isNeedUpExt && !string.IsNullOrEmpty(_extName))
            {
                tExt = _extName;
            }
            // 1 输出到新路径，其它为输出到原始路径_重命名
            string tPath = _outMode == 1 ? _outPath : GetPathByFullFileName(srcPath);
            return tPath + _beforeName + GetMainFileName(srcPath) + _afterName + tExt;
        }
        #endregion

        #region public string GetMainFileName(string sName)
        /// <summary>
        /// 从文件全名中获取去扩展名的主文件名
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public string GetMainFileName(string sName)
        {
            string tName = sName.Substring(sName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            int tDot = tName.LastIndexOf('.');
            return tDot < 0 ? tName : tName.Substring(0, tDot);
        }
        #endregion

        #region public string GetPathByFullFileName(string sName)
        /// <summary>
        /// 根据文件全名获取路径
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public string GetPathByFullFileName(string sName)
        {
            return sName.Substring(0, sName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }
        #endregion


        #endregion

        #region 构造函数
        #region public OutPathHelper()
        public OutPathHelper()
        {

        }
        #endregion
        #endregion
    }
}
