using System.Windows.Controls;
using System.Windows.Shapes;

namespace DalviTra
{
    /// <summary>
    /// The round shape: the rectangle's view with an ellipse where that has its ShapeRect.
    /// </summary>
    public class GraphicCircleView : GraphicRectView
    {
        public GraphicCircleView()
        {
            var grid = (Grid)Content;
            grid.Children[grid.Children.IndexOf(圆角四边形)] = new Ellipse { Stroke = 圆角四边形.Stroke };
        }
    }
}
