/*
 * Supplies the yellow fill used for a selected shape's end-point handles.
 */
using System.Drawing;

namespace TorraVan
{
    //选中时起始点填充颜色的封装类
    public class FillSelectedPoint:Fill
    {
        //默认选中时起始点的颜色
        public struct DefaultFillSelectedPoint
        {
            public static Color color = Color.Yellow;
        }

        //构造函数
        public FillSelectedPoint():base(DefaultFillSelectedPoint.color){}
    }
}
