/*
 * Plain data holder pairing a shape id and type with a width.
 */
using System;

namespace DalviTra
{
    public class GraphicLineLengthInfo
    {
        public int ShapeId { get; set; }
        public int Type { get; set; }
        public double ShapeWidth { get; set; }
    }
}
