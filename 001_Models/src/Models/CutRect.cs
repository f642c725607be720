/*
 * Plain holder for a crop region: top-left X and Y, plus width W and height H.
 */
namespace Models
{
    /// <summary>
    /// 裁剪区域：左上角及宽高
    /// </summary>
    public class CutRect
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int W { get; set; }
        public int H { get; set; }
    }
}
