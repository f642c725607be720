/*
 * Holds output settings as a mutable, serializable set of values: a path and two name strings,
 * index selections, cut, head, spacing, layout and compression values, color-adjustment and
 * replacement parameter objects, and size, percent, dpi and ellipse fields. Every property is a
 * plain pass-through to its private backing field, with no validation, change notification or
 * defaulting, so whatever a caller assigns is stored and returned unchanged. The [Serializable]
 * attribute makes runtime serialization store the private backing fields and public fields by
 * name, so renaming a backing field changes the stored shape of saved instances.
 */
using System;
using System.Diagnostics;
namespace Models
{
    [Serializable]
    public partial class outParStru
    {
        /// <summary>
        /// Backing fields are hidden from the debugger so only the properties show. Each field
        /// backs the property of its name (with "Value"), but the fields are not declared in
        /// property order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string outPathValue = null;

        /// <summary>
        /// Starts null like outPathValue and nameAfterValue, so calling string methods on these
        /// values throws until a string has been assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nameBeforeValue = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nameAfterValue = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int outRdoIndexValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int outCmbIndexValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool IsCorrectionAngleValue = false;

        /// <summary>
        /// Nullable, so it has a third, unset state, and it starts null rather than false; readers
        /// must test HasValue or compare with true, because casting null to bool throws
        /// InvalidOperationException.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? IsAutoCutValue = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isPerModeValue = false;

        /// <summary>
        /// A ushort takes 0 to 65535, and the CutMode setter stores any of these without a range
        /// check.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ushort CutModeValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool RoateByHeadMidValue = false;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float AddAngleValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float OutSpaceHValue = 0;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool IsShowHeadLineValue = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool IsComplementColorValue = false;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool IsMode2UseWideValue = false;

        /// <summary>
        /// Starts null and is independent of IsUseColorAdjValue, so setting the flag to true does
        /// not create a ColorAdjPar; code that reads AdjPar when the flag is set must make sure
        /// both were assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ColorAdjPar AdjParValue = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool IsUseColorAdjValue = false;

        /// <summary>
        /// Like AdjParValue, this starts null and is not tied to IsUseRepBgValue; the flag and the
        /// object have to be set separately.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReplacePar replaceParValue = null;



        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ushort LayoutIdValue = 0;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float OutSpaceWValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float HeadHeightValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float SideDisValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int MaxFileLenthValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int CompressionIdValue = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool IsUseRepBgValue = false;

        /// <summary>
        /// A byte, so HeadTopMode holds only 0 to 255, and an int value needs an explicit cast at
        /// the caller.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte HeadTopModeValue = 0;

        /// <summary>
        /// These public fields are serialized along with the private ones and start outCmbIndexValue zero or
        /// false; dpi is also 0 until set.
        /// </summary>
        public float HorizontalPercent = 0f;
        /// <summary>
        /// These are fields, not properties, so code that lists only properties through reflection
        /// does not see them.
        /// </summary>
        public float VerticalPercent = 0f;
        public int outSizeW = 0;
        public int outSizeH = 0;
        public int dpi;//dot-per-inch英文输出时候是DPI... DPI就是每英寸画素数
        public bool IsEllipse;
        /// <summary>
        /// Defaults to 0, and nothing links it to IsEllipse; the two values are assigned and read
        /// separately.
        /// </summary>
        public int EllipEmergenceDis;
        /// <summary>
        /// The setter stores the path as given, with no trimming, normalizing or existence check.
        /// </summary>
        public string outPath
        {
            get { return outPathValue; }
            set { outPathValue = value; }
        }

        public string nameBefore
        {
            get { return nameBeforeValue; }
            set { nameBeforeValue = value; }

        }

        public string nameAfter
        {
            get { return nameAfterValue; }
            set { nameAfterValue = value; }
        }

        public int outRdoIndex
        {
            get { return outRdoIndexValue; }
            set { outRdoIndexValue = value; }
        }

        public int outCmbIndex
        {
            get { return outCmbIndexValue; }
            set { outCmbIndexValue = value; }
        }

        public bool IsCorrectionAngle
        {
            get { return IsCorrectionAngleValue; }
            set { IsCorrectionAngleValue = value; }
        }

        /// <summary>
        /// Returns the stored nullable unchanged: a new instance gives null, after setting true it
        /// gives true, and assigning null returns it to the unset state.
        /// </summary>
        public bool? IsAutoCut
        {
            get { return IsAutoCutValue; }
            set { IsAutoCutValue = value; }
        }

        public bool isPerMode
        {
            get { return isPerModeValue; }
            set { isPerModeValue = value; }
        }

        public ushort CutMode
        {
            get { return CutModeValue; }
            set { CutModeValue = value; }
        }

        public bool IsShowHeadLine
        {
            get { return IsShowHeadLineValue; }
            set { IsShowHeadLineValue = value; }
        }

        public float HeadHeight
        {
            get { return HeadHeightValue; }
            set { HeadHeightValue = value; }
        }

        public float SideDis
        {
            get { return SideDisValue; }
            set { SideDisValue = value; }
        }

        public bool IsComplementColor
        {
            get { return IsComplementColorValue; }
            set { IsComplementColorValue = value; }
        }
        public bool IsMode2UseWide
        {
            get { return IsMode2UseWideValue; }
            set { IsMode2UseWideValue = value; }
        }

        public bool IsUseColorAdj
        {
            get { return IsUseColorAdjValue; }
            set { IsUseColorAdjValue = value; }
        }

        public ColorAdjPar AdjPar
        {
            get { return AdjParValue; }
            set { AdjParValue = value; }
        }

        public bool IsUseRepBg
        {
            get { return IsUseRepBgValue; }
            set { IsUseRepBgValue = value; }
        }

        public ReplacePar replacePar
        {
            get { return replaceParValue; }
            set { replaceParValue = value; }
        }

        public ushort LayoutId
        {
            get { return LayoutIdValue; }
            set { LayoutIdValue = value; }
        }
        public float OutSpaceW
        {
            get { return OutSpaceWValue; }
            set { OutSpaceWValue = value; }
        }
        public float OutSpaceH
        {
            get { return OutSpaceHValue; }
            set { OutSpaceHValue = value; }
        }
        public int CompressionId
        {
            get { return CompressionIdValue; }
            set { CompressionIdValue = value; }
        }
        /// <summary>
        /// No bounds are applied: the default is 0, and a zero or negative value is stored and
        /// returned as is.
        /// </summary>
        public int MaxFileLenth
        {
            get { return MaxFileLenthValue; }
            set { MaxFileLenthValue = value; }
        }

        /// <summary>
        /// The angle is stored without normalization, so 370 stays 370 and is not reduced to 10.
        /// </summary>
        public float AddAngle//添加角度
        {
            get { return AddAngleValue; }
            set { AddAngleValue = value; }
        }

        public bool RoateByHeadMid
        {
            get { return RoateByHeadMidValue; }

            set { RoateByHeadMidValue = value; }
        }

        /// <summary>
        /// Read and written unchanged; any meaning of the individual byte values belongs to the
        /// code that uses this property.
        /// </summary>
        public byte HeadTopMode
        {
            get { return HeadTopModeValue; }

            set { HeadTopModeValue = value; }
        }
    }
}
