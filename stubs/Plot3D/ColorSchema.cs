// Stand-in for ColorSchema, the colour palette class of the outside 3-D surface drawing code that
// Surface3DRenderer comes from. Only the Autumn palette is kept: red through orange to yellow.
using System.Drawing;

namespace Plot3D
{
    public class ColorSchema
    {
        Color[] m_colors;

        ColorSchema(Color[] colors)
        {
            m_colors = colors;
        }

        public int Length
        {
            get { return m_colors.Length; }
        }

        public Color this[int index]
        {
            get { return m_colors[index]; }
        }

        /// <summary>
        /// 32 steps, green rising from 0 to 255 with red full and no blue; Surface3DRenderer gives
        /// the highest cells the first colour, red.
        /// </summary>
        public static ColorSchema Autumn
        {
            get
            {
                Color[] colors = new Color[32];
                for (int i = 0; i < colors.Length; i++)
                {
                    colors[i] = Color.FromArgb(255, i * 255 / (colors.Length - 1), 0);
                }
                return new ColorSchema(colors);
            }
        }
    }
}
