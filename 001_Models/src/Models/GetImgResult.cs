using System.Drawing;

namespace Models
{
    /// <summary>
    /// This holds Image objects but never disposes them; whoever receives the result must do that.
    /// </summary>
    public class GetImgResult
    {
        public System.Drawing.Image CutResultImg { get; set; }
        public System.Drawing.Image SmallPreImg { get; set; }
        public Rectangle faceRect { get; set; }
        public string resultInfor { get; set; }
        public string SencondInfor { get; set; }
    }
}
