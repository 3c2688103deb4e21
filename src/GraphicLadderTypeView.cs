namespace DalviTra
{
    /// <summary>
    /// The trapezoid, whose view the parallelogram's was written from.
    /// </summary>
    public class GraphicLadderTypeView : GraphicParallelogramView
    {
    }
}
