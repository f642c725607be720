/*
 * Serializable set of color-adjustment parameters whose properties start at fixed defaults. Two
 * read-only properties turn UI slider values into multipliers, and Reset puts every property back
 * to its initializer value.
 */
using System;

namespace Models
{
    [Serializable()]
    public class ColorAdjPar
    {
        public bool IsAutoBrightLever { get; set; } = true;
        public int AutoAdjValue { get; set; } = 0;
        public int CdlCyanRed { get; set; } = 0;
        public int CdlMagentaGreen { get; set; } = 0;
        public int CdlYellowBlue { get; set; } = 0;
        public int CdmCyanRed { get; set; } = 0;
        public int CdmMagentaGreen { get; set; } = 0;
        public int CdmYellowBlue { get; set; } = 0;
        public int CdhCyanRed { get; set; } = 0;
        public int CdhMagentaGreen { get; set; } = 0;
        public int CdhYellowBlue { get; set; } = 0;

        public bool IsCdKeepLight { get; set; } = true;
        public int Brightness { get; set; } = 0;
        public int ContrastUi { get; set; } = 0;
        /// <summary>
        /// Maps ContrastUi piecewise to a factor kept strictly inside 0 to 6. At or below -100 it
        /// gives 0.005, up to 0 it scales linearly from 0 to 1, above 0 it grows five times faster
        /// toward 6, and 100 or more gives 5.995; for example -50 gives 0.5 and 50 gives 1 + 0.5 *
        /// 5 = 3.5.
        /// </summary>
        public double GetUseContrast
        {
            get
            {
                if (ContrastUi <= -100)
                {
                    return 0 + 0.005;
                }
                else if (ContrastUi > 0 && ContrastUi < 100)
                {
                    return 1 + (double)ContrastUi / 100 * 5;
                }
                else if (ContrastUi >= 100)
                {
                    return 6 - 0.005;
                }
                else
                {
                    // Covers -100 < ContrastUi <= 0, so the default 0 lands here and yields
                    // exactly 1, leaving contrast unchanged.
                    return 1 + (double)ContrastUi / 100;
                }

            }
        }
        public int HueDelta { get; set; } = 0;
        public int SaturationScaleUi { get; set; } = 0;
        /// <summary>
        /// 人物变白强度，0 不变白
        /// </summary>
        public int Whites { get; set; } = 0;
        public int brightnessAdj { get; set; } = 0;
        public BlendOperation kali { get; set; } = BlendOperation.Screen;
        public int comboSelectIndex { get; set; } = 0;
        /// <summary>
        /// 饱和度增量，0.3 为饱和度乘 1.3
        /// </summary>
        public double Hueration { get; set; } = 0;
        public int kaliFixed { get; set; } = 0;
        public bool isCompositeAdj { get; set; } = false;
        /// <summary>
        /// Uses the same piecewise mapping as the contrast factor but with a ceiling of 5: 50 gives
        /// 1 + 0.5 * 4 = 3, -30 gives 0.7, and values at or past ±100 clamp to 0.005 or 4.995.
        /// </summary>
        public double GetUseSaturationScale
        {
            get
            {
                if (SaturationScaleUi <= -100)
                {
                    return 0 + 0.005;
                }
                else if (SaturationScaleUi > 0 && SaturationScaleUi < 100)
                {
                    return 1 + (double)SaturationScaleUi / 100 * 4;
                }
                else if (SaturationScaleUi >= 100)
                {
                    return 5 - 0.005;
                }
                else
                {
                    return 1 + (double)SaturationScaleUi / 100;
                }

            }
        }
        /// <summary>
        /// Writes the same values as the property initializers, so any property added to the class
        /// needs a matching line here or it keeps its old value after a reset.
        /// </summary>
        public void Reset()
        {
            IsAutoBrightLever = true;
            AutoAdjValue = 0;
            CdlCyanRed = 0;
            CdlMagentaGreen = 0;
            CdlYellowBlue = 0;
            CdmCyanRed = 0;
            CdmMagentaGreen = 0;
            CdmYellowBlue = 0;
            CdhCyanRed = 0;
            CdhMagentaGreen = 0;
            CdhYellowBlue = 0;

            IsCdKeepLight = true;
            Brightness = 0;
            ContrastUi = 0;
            HueDelta = 0;
            SaturationScaleUi = 0;
            Whites = 0;
            brightnessAdj = 0;
            kali = BlendOperation.Screen;
            comboSelectIndex = 0;
            Hueration = 0;
            kaliFixed = 0;
            isCompositeAdj = false;
        }
    }
}
