using System.Drawing;
using System.Drawing.Drawing2D;

namespace QTLPlot
{
    /// <summary>
    /// Brushes that fill a given rectangle. The gradient brushes run from the first colour to the
    /// second across the rectangle, so the rectangle must have a non-zero width and height.
    /// </summary>
    public static class RectangleBrushes
    {
        public class Solid
        {
            private Color color;

            public Solid(Color c)
            {
                color = c;
            }

            /// <summary>
            /// The rectangle is not used; a solid brush is the same everywhere.
            /// </summary>
            public Brush Get(Rectangle rectangle)
            {
                return new SolidBrush(color);
            }
        }

        public class Horizontal
        {
            private Color color1;
            private Color color2;

            public Horizontal(Color c1, Color c2)
            {
                color1 = c1;
                color2 = c2;
            }

            /// <summary>
            /// color1 at the left edge to color2 at the right edge.
            /// </summary>
            public Brush Get(Rectangle rectangle)
            {
                return new LinearGradientBrush(rectangle, color1, color2, LinearGradientMode.Horizontal);
            }
        }

        public class Vertical
        {
            private Color color1;
            private Color color2;

            public Vertical(Color c1, Color c2)
            {
                color1 = c1;
                color2 = c2;
            }

            /// <summary>
            /// color1 at the top edge to color2 at the bottom edge.
            /// </summary>
            public Brush Get(Rectangle rectangle)
            {
                return new LinearGradientBrush(rectangle, color1, color2, LinearGradientMode.Vertical);
            }
        }

        public class HorizontalCenterFade
        {
            private Color color1;
            private Color color2;

            public HorizontalCenterFade(Color c1, Color c2)
            {
                color1 = c1;
                color2 = c2;
            }

            /// <summary>
            /// color1 at the left and right edges, color2 in the middle.
            /// </summary>
            public Brush Get(Rectangle rectangle)
            {
                LinearGradientBrush brush = new LinearGradientBrush(rectangle, color1, color2, LinearGradientMode.Horizontal);
                brush.Blend = GetCenterBlend();
                return brush;
            }
        }

        public class VerticalCenterFade
        {
            private Color color1;
            private Color color2;

            public VerticalCenterFade(Color c1, Color c2)
            {
                color1 = c1;
                color2 = c2;
            }

            /// <summary>
            /// color1 at the top and bottom edges, color2 in the middle.
            /// </summary>
            public Brush Get(Rectangle rectangle)
            {
                LinearGradientBrush brush = new LinearGradientBrush(rectangle, color1, color2, LinearGradientMode.Vertical);
                brush.Blend = GetCenterBlend();
                return brush;
            }
        }

        /// <summary>
        /// Goes from the first colour at both ends to the second colour at the centre.
        /// </summary>
        private static Blend GetCenterBlend()
        {
            Blend blend = new Blend();
            blend.Factors = new float[] { 0F, 1F, 0F };
            blend.Positions = new float[] { 0F, 0.5F, 1F };
            return blend;
        }
    }
}
