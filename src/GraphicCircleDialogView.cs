using System.Windows.Controls;
using System.Windows.Shapes;

namespace DalviTra
{
    /// <summary>
    /// The round speech bubble: the rectangle bubble's view, whose tail already runs to a circle
    /// round the centre, with an ellipse for the body.
    /// </summary>
    public class GraphicCircleDialogView : GraphicRectDialogView
    {
        public GraphicCircleDialogView()
        {
            // Above the tail, so that the tail's base lies hidden in the body, and below the text.
            ((Grid)Content).Children.Insert(1, new Ellipse
            {
                Stroke = path_M.Stroke,
                Fill = path_M.Fill,
                StrokeThickness = path_M.StrokeThickness,
            });
        }
    }
}
