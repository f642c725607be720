/*
 * Self-drawn on/off toggle. Both property setters trigger a repaint, and a click flips Checked
 * only while EnabledSwitch is true. OnPaint draws a pill-shaped track with a white knob whose side
 * shows the state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PicNumber
{
    /// <summary>
    /// 开关按钮：自绘的开/关滑块，EnabledSwitch 为真时单击切换 Checked
    /// </summary>
    public class SwitchButton : Control
    {
        #region 字段
        private bool isChecked = true;
        private bool enabledSwitch = false;
        #endregion

        #region 属性
        /// <summary>
        /// 开关是否打开，默认打开
        /// </summary>
        [DefaultValue(true)]
        public bool Checked
        {
            get { return isChecked; }
            // Triggers a repaint on every set, even when the value does not change. It raises no
            // change event.
            set
            {
                isChecked = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 是否允许单击切换，不允许时灰色显示
        /// </summary>
        [DefaultValue(false)]
        public bool EnabledSwitch
        {
            get { return enabledSwitch; }
            set
            {
                enabledSwitch = value;
                Invalidate();
            }
        }
        #endregion

        #region 构造函数
        public SwitchButton()
        {
            // 双击也当作两次单击，快速点两下开关来回切换
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.StandardDoubleClick, false);
            this.Size = new Size(48, 24);
        }
        #endregion

        #region 重写方法
        protected override void OnClick(EventArgs e)
        {
            if (enabledSwitch)
            {
                // The state flips before base.OnClick, so Click handlers already see the new
                // Checked value.
                Checked = !isChecked;
            }
            base.OnClick(e);
        }

        /// <summary>
        /// 绘制圆角底板和圆形滑块，打开时滑块在右
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int tH = Height - 1;
            int tW = Width - 1;
            // Silver while switching is disabled, whatever the state. Otherwise teal when on and
            // gray when off.
            Color tBackColor = enabledSwitch == false ? Color.Silver : (isChecked ? Color.FromArgb(0, 150, 136) : Color.Gray);
            using (GraphicsPath path = new GraphicsPath())
            using (SolidBrush brush = new SolidBrush(tBackColor))
            {
                // Two half-circles of diameter tH, the left spanning 90° to 270° and the right
                // placed at tW − tH, are joined by CloseFigure to form the pill.
                path.AddArc(0, 0, tH, tH, 90, 180);
                path.AddArc(tW - tH, 0, tH, tH, 270, 180);
                path.CloseFigure();
                g.FillPath(brush, path);
            }
            int tD = tH - 4;
            // Example for 48×24: tH = 23 and the knob diameter is 19. The knob sits at x = 26 when
            // on, ending at 45 (inside tW = 47), and at x = 2 when off.
            int tX = isChecked ? tW - tH + 2 : 2;
            g.FillEllipse(Brushes.White, tX, 2, tD, tD);
        }
        #endregion
    }
}
