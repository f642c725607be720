using System;
using System.Diagnostics;
namespace Models
{
    /// <summary>
    /// Binary serialization stores the private fields, so ColorAdjPar and ReplacePar must also be
    /// serializable. Renaming or retyping a field changes which saved data can be read back.
    /// </summary>
    [Serializable]
    public partial class outParStru
    {
        /// <summary>
        /// Backing fields are hidden from the debugger so only the properties show. Each field
        /// backs exactly one property, but the fields are not declared in property order (OutSpaceH
        /// uses ba), so check the mapping before touching a field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string ao = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string ap = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string aq = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int ar = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int at = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool au = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? av = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool aw = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ushort ax = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ay = false;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float az = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float ba = 0;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool bb = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool bc = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool bd = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ColorAdjPar be = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool bf = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReplacePar bg = null;



        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ushort bh = 0;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float bm = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float bi = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float bj = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int bk = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int bl = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool bn = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte bo = 0;

        /// <summary>
        /// These public fields are serialized along with the private ones and start at zero or
        /// false; dpi is also 0 until set.
        /// </summary>
        public float HorizontalPercent = 0f;
        public float VerticalPercent = 0f;
        public int outSizeW = 0;
        public int outSizeH = 0;
        public int dpi;//dot-per-inch英文输出时候是DPI... DPI就是每英寸画素数
        public bool IsEllipse;
        public int EllipEmergenceDis;
        /// <summary>
        /// The three name and path strings start null, so callers building a path or file name from
        /// them must handle null.
        /// </summary>
        public string outPath
        {
            get { return ao; }
            set { ao = value; }
        }

        public string nameBefore
        {
            get { return ap; }
            set { ap = value; }

        }

        public string nameAfter
        {
            get { return aq; }
            set { aq = value; }
        }

        public int outRdoIndex
        {
            get { return ar; }
            set { ar = value; }
        }

        public int outCmbIndex
        {
            get { return at; }
            set { at = value; }
        }

        public bool IsCorrectionAngle
        {
            get { return au; }
            set { au = value; }
        }

        /// <summary>
        /// This has three states: null is the default and is kept apart from false, so readers must
        /// decide what an unset value means.
        /// </summary>
        public bool? IsAutoCut
        {
            get { return av; }
            set { av = value; }
        }

        public bool isPerMode
        {
            get { return aw; }
            set { aw = value; }
        }

        public ushort CutMode
        {
            get { return ax; }
            set { ax = value; }
        }

        public bool IsShowHeadLine
        {
            get { return bb; }
            set { bb = value; }
        }

        public float HeadHeight
        {
            get { return bi; }
            set { bi = value; }
        }

        public float SideDis
        {
            get { return bj; }
            set { bj = value; }
        }

        public bool IsComplementColor
        {
            get { return bc; }
            set { bc = value; }
        }
        public bool IsMode2UseWide
        {
            get { return bd; }
            set { bd = value; }
        }

        /// <summary>
        /// Nothing ties this flag to AdjPar; AdjPar starts null and may still be null while the
        /// flag is true.
        /// </summary>
        public bool IsUseColorAdj
        {
            get { return bf; }
            set { bf = value; }
        }

        public ColorAdjPar AdjPar
        {
            get { return be; }
            set { be = value; }
        }

        /// <summary>
        /// As with IsUseColorAdj, replacePar starts null and is set independently of this flag.
        /// </summary>
        public bool IsUseRepBg
        {
            get { return bn; }
            set { bn = value; }
        }

        public ReplacePar replacePar
        {
            get { return bg; }
            set { bg = value; }
        }

        public ushort LayoutId
        {
            get { return bh; }
            set { bh = value; }
        }
        public float OutSpaceW
        {
            get { return bm; }
            set { bm = value; }
        }
        public float OutSpaceH
        {
            get { return ba; }
            set { ba = value; }
        }
        public int CompressionId
        {
            get { return bl; }
            set { bl = value; }
        }
        public int MaxFileLenth
        {
            get { return bk; }
            set { bk = value; }
        }

        public float AddAngle//添加角度
        {
            get { return az; }
            set { az = value; }
        }

        public bool RoateByHeadMid
        {
            get { return ay; }

            set { ay = value; }
        }

        public byte HeadTopMode
        {
            get { return bo; }

            set { bo = value; }
        }
    }
}
