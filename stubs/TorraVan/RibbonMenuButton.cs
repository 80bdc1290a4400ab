// Stand-in for RibbonMenuButton, the ribbon-style menu button of an outside control library that
// RibbonColorButton derives from. It is a plain Button that keeps the settings RibbonColorButton
// makes; the ribbon painting (fading, split arrow, stroke colours) is not reproduced.
using System.Drawing;
using System.Windows.Forms;

namespace TorraVan
{
    public class RibbonMenuButton : Button
    {
        public enum e_groupPos { None }
        public enum e_imagelocation { Left }
        public enum e_arrow { ToRight }
        public enum e_splitbutton { Yes }

        public e_groupPos GroupPos { get; set; }
        public e_imagelocation ImageLocation { get; set; }
        public e_arrow Arrow { get; set; }
        public e_splitbutton SplitButton { get; set; }

        public int ImageOffset { get; set; }
        public int FadingSpeed { get; set; }
        public int SplitDistance { get; set; }

        public Color ColorBase { get; set; }
        public Color ColorBaseStroke { get; set; }
        public Color ColorOn { get; set; }
        public Color ColorOnStroke { get; set; }
        public Color ColorPress { get; set; }
        public Color ColorPressStroke { get; set; }
    }
}
