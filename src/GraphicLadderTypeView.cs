using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// The trapezoid, whose view the parallelogram's was written from.
    /// </summary>
    public class GraphicLadderTypeView : GraphicParallelogramView
    {
        public GraphicLadderTypeView()
        {
            // The default 160 by 100 shape's outline, as ToGeometry draws it: the top edge inset at
            // both ends.
            path_M.Data = Geometry.Parse("M16,0 L144,0 L160,100 L0,100 Z");
        }
    }
}
