/*
 * Converts between a System.Drawing.Color and hue, saturation and level values held as doubles
 * meant to lie in 0..1. Setting ColorValue splits a color into the three fields. Reading it
 * rebuilds a color from whatever the fields hold at that moment, so a caller can assign a color,
 * overwrite Saturation or Level, and read back the adjusted color. Black and grey inputs leave the
 * stored hue unchanged.
 */
using System;
using System.Drawing;

namespace ColorPicker
{
    class HSL
    {
        #region Public Properties
        public double Hue
        {
            get
            {
                return m_Hue;
            }
            set
            {
                m_Hue = value;
            }
        }
        public double Saturation
        {
            get
            {
                return m_Saturation;
            }
            set
            {
                m_Saturation = value;
            }
        }
        public double Level
        {
            get
            {
                return m_Level;
            }
            set
            {
                m_Level = value;
            }
        }
        
        /// <summary>
        /// Each channel starts at the level, and only when dblMax is positive are the channels
        /// spread between dblMin and dblMax according to the hue sector.
        /// </summary>
        public Color ColorValue
        {
            get
            {
                int intR, intG, intB;

                double dblRed, dblGreen, dblBlue;

                double dblMax, dblMin;


                dblRed = dblGreen = dblBlue = m_Level;

                // dblMax is the brightest channel and dblMin = 2L - dblMax the dimmest; with L =
                // 0.5 and S = 1, dblMax = 0.5 * 2 = 1.0 and dblMin = 0, giving a fully saturated
                // hue.
                dblMax = (m_Level <= 0.5) ?  m_Level * (1.0 + m_Saturation) : (m_Level + m_Saturation) - (m_Level * m_Saturation);

                // A zero level gives dblMax = 0, so this block is skipped and every channel stays
                // 0 (black); the check also keeps the division by dblMax below from dividing by
                // zero.
                if (dblMax > 0)
                {
                    dblMin = m_Level + m_Level - dblMax;

                    double deltaMaxMin = (dblMax - dblMin) / dblMax;

                    // Scaling by 6 splits the hue into six sectors: the integer part picks the
                    // case and the fraction is the position within it. Hue 0.25 gives 1.5, so
                    // sector 1 with quotient 0.5; with dblMax 1 and dblMin 0 that yields R 0.5, G
                    // 1, B 0. A hue of exactly 1.0 gives sector 6, which reaches default and
                    // leaves every channel at the level.
                    double hue = m_Hue * 6;
                    int sectorIndex = (int)hue;

                    double quotient = hue - (int)hue;

                    double in1 = dblMax * deltaMaxMin * quotient;
                    double in2 = dblMin + in1;

                    double in3 = dblMax - in1;

                    switch (sectorIndex)
                    {
                        case 0:  // sector 0
                            dblRed = dblMax;
                            dblGreen = in2;
                            dblBlue = dblMin;
                            break;
                        case 1:  // sector 1
                            dblRed = in3;
                            dblGreen = dblMax;
                            dblBlue = dblMin;
                            break;

                        case 2:  // sector 2
                            dblRed = dblMin;
                            dblGreen = dblMax;
                            dblBlue = in2;
                            break;
                        case 3:  // sector 3
                            dblRed = dblMin;
                            dblGreen = in3;
                            dblBlue = dblMax;
                            break;
                        case 4:  // sector 4
                            dblRed = in2;
                            dblGreen = dblMin;
                            dblBlue = dblMax;
                            break;
                        case 5:  // sector 5
                            dblRed = dblMax;
                            dblGreen = dblMin;
                            dblBlue = in3;
                            break;
                        default:
                            break;
                    }
                }

                // Convert.ToByte rounds to the nearest whole number and throws OverflowException
                // outside 0..255, so a Level or Saturation set outside 0..1 can make this getter
                // throw.
                intR = System.Convert.ToByte(dblRed * 255);
                intG = System.Convert.ToByte(dblGreen * 255);
                intB = System.Convert.ToByte(dblBlue * 255);

                return Color.FromArgb(intR, intG, intB);
            }
            set
            {
                double dblMax, dblMin, dblDelta;
                double dblR, dblG, dblB;
                double dblH = 0;
                double dblS = 0;
                double dblL = 0;

                dblR = ((double)value.R) / 255;
                dblG = ((double)value.G) / 255;
                dblB = ((double)value.B) / 255;

                // find minimum and maximum RGB values

                dblMax = Math.Max(dblR, dblG);
                dblMax = Math.Max(dblMax, dblB);

                dblMin = Math.Min(dblR, dblG);
                dblMin = Math.Min(dblMin, dblB);

                // the level

                dblL = (dblMin + dblMax) / 2;

                // Black returns early with zero level and saturation and keeps the previous hue, so a
                // later get gives black.
                if (dblL <= 0)
                {
                    m_Level = 0;
                    m_Saturation = 0;
                    return;
                }

                // the saturation

                dblDelta = dblMax - dblMin;
                dblS = dblDelta;

                if (dblS > 0)
                {
                    // The channel spread is divided by max + min for darker colors and by 2 - max
                    // - min for lighter ones; for pure red (255,0,0), L = 0.5, spread 1 and
                    // divisor 1, so S = 1.
                    dblS /= dblL <= 0.5 ? (dblMax + dblMin) : (2 - dblMax - dblMin);
                }
                else
                {
                    // Greys also return early with zero saturation and their own level, leaving the
                    // earlier hue in place.
                    m_Level = dblL;
                    m_Saturation = 0;
                    return;
                }

                // the hue

                double deltaRed = (dblMax - dblR) / dblDelta;
                double deltaGreen = (dblMax - dblG) / dblDelta;
                double deltaBlue = (dblMax - dblB) / dblDelta;


                if (dblR == dblMax)
                {
                    // The hue is worked out in sixths from the largest channel; pure red takes 1 -
                    // 1 = 0 here and stays 0 after the division below.
                    dblH = dblB == dblMin ? 1.0 - deltaGreen : 5.0 + deltaBlue;
                }
                else if (dblG == dblMax)
                {
                    dblH = dblB == dblMin ? 1 + deltaRed : 3 - deltaBlue;
                }
                else
                {
                    dblH = dblR == dblMin ? 3 + deltaGreen : 5 - deltaRed;
                }
                // Dividing by 6 maps sixths onto 0..1; orange (255,128,0) gives 1 - 0.498 = 0.502,
                // which becomes about 0.084.
                dblH /= 6;

                m_Hue = dblH;
                m_Level = dblL;
                m_Saturation = dblS;

            }

        }
        #endregion

        #region Constructor
        public HSL(Color color)
        {
            ColorValue = color;
        }
        #endregion

        #region Private variables
        private double m_Hue = 0.0;
        private double m_Saturation = 0.0;
        private double m_Level = 0.0;
        #endregion
    }
}
