using System.Windows.Controls;
using System.Windows.Shapes;

namespace DalviTra
{
    /// <summary>
    /// The round speech bubble: the rectangle bubble's view, whose tail already runs to a circle
    /// round the centre, with an ellipse where that has its rectangle body.
    /// </summary>
    public class GraphicCircleDialogView : GraphicRectDialogView
    {
        public GraphicCircleDialogView()
        {
            var grid = (Grid)Content;
            grid.Children[grid.Children.IndexOf(body)] = new Ellipse { Stroke = body.Stroke, Fill = body.Fill };
        }
    }
}
