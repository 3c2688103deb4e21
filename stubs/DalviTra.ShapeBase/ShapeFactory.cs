// Stand-in for the editor host: its shape factory and path drawing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace DalviTra
{
    public static class ShapeFactory
    {
        private static int lastId;

        /// <summary>
        /// The default shape of the graphic type, or else of the icon type, so named; null when
        /// neither has the name.
        /// </summary>
        public static Shape GetGraphiShapeEvent(string name)
        {
            GraphicExtType type;
            GraphicIconType iconType = default(GraphicIconType);
            if (!Enum.TryParse(name, out type) || !Enum.IsDefined(typeof(GraphicExtType), type))
            {
                if (!Enum.TryParse(name, out iconType) || !Enum.IsDefined(typeof(GraphicIconType), iconType))
                {
                    return null;
                }
                type = GraphicExtType.Icon;
            }
            bool isLine = type == GraphicExtType.Line || type == GraphicExtType.ArrowLine;
            // A line starts with no frame: its view sizes it from the default end points.
            Shape shape = NewShape(isLine ? new Rect() : new Rect(0, 0, type == GraphicExtType.Icon ? 100 : 160, 100));
            shape.extensionStyle = new GraphicExtStyle
            {
                type = type,
                IconType = iconType,
                LadderTypeLeftPoint = new Point(0.2, 0),
                ParallelogramTopPoint = new Point(0.3, 0),
            };
            shape.TextRange.FontSize = isLine ? 2 : 16;
            shape.TextRange.TextBackgroundColor = "#FF000000";
            shape.shapeStyle.BorderThickness = 1;
            shape.shapeStyle.BorderColor = "#FF000000";
            if (type == GraphicExtType.Icon)
            {
                shape.shapeStyle.RenderPath = iconType == GraphicIconType.Ellipse || iconType == GraphicIconType.Oval
                    ? DrawShapePath.DrawCirclePath(shape)
                    : DrawShapePath.DrawLinePath(shape);
            }
            return shape;
        }

        /// <summary>
        /// A line between the two points; as the line views keep it, no side of its frame is
        /// thinner than its stroke.
        /// </summary>
        public static Shape GeometryLine(Point point1, Point point2, double strokeThickness)
        {
            return FromPoints(new List<Point> { point1, point2 }, false, strokeThickness);
        }

        /// <summary>
        /// A closed polygon through the points, which are given from (x, y).
        /// </summary>
        public static Shape GeometryPolygon(List<Point> points, double x, double y)
        {
            return FromPoints(points.Select(p => new Point(p.X + x, p.Y + y)).ToList(), true, 0);
        }

        /// <summary>
        /// A circle, or for less than 360 degrees a pie that starts at the top and runs clockwise.
        /// </summary>
        public static Shape GeometryCircle(Point center, double radius, int degrees)
        {
            Shape shape = NewShape(new Rect(center.X - radius, center.Y - radius, radius * 2, radius * 2));
            if (degrees >= 360)
            {
                shape.shapeStyle.RenderPath = DrawShapePath.DrawCirclePath(shape);
                return shape;
            }
            double angle = degrees * Math.PI / 180;
            shape.shapeStyle.RenderPath = string.Format(CultureInfo.InvariantCulture, "M{0},{0} L{0},0 A{0},{0} 0 {1} 1 {2},{3} Z",
                radius, degrees > 180 ? 1 : 0, radius + radius * Math.Sin(angle), radius - radius * Math.Cos(angle));
            return shape;
        }

        private static Shape FromPoints(List<Point> points, bool closed, double minSide)
        {
            Rect bounds = new Rect(points[0], points[0]);
            foreach (Point point in points)
            {
                bounds.Union(point);
            }
            bounds.Inflate(Math.Max(0, minSide - bounds.Width) / 2, Math.Max(0, minSide - bounds.Height) / 2);
            Shape shape = NewShape(bounds);
            // The path is in the shape's own coordinates, from its frame's top left corner.
            var corners = points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0},{1}", p.X - bounds.X, p.Y - bounds.Y));
            shape.shapeStyle.RenderPath = "M" + string.Join(" L", corners) + (closed ? " Z" : "");
            return shape;
        }

        private static Shape NewShape(Rect bounds)
        {
            var shape = new Shape { id = ++lastId };
            shape.shapeStyle.X = bounds.X;
            shape.shapeStyle.Y = bounds.Y;
            shape.shapeStyle.Width = bounds.Width;
            shape.shapeStyle.Height = bounds.Height;
            return shape;
        }
    }

    public static class DrawShapePath
    {
        /// <summary>
        /// The outline of the shape's frame, as path data in the shape's own coordinates.
        /// </summary>
        public static string DrawLinePath(Shape shape)
        {
            return string.Format(CultureInfo.InvariantCulture, "M0,0 L{0},0 L{0},{1} L0,{1} Z", shape.shapeStyle.Width, shape.shapeStyle.Height);
        }

        /// <summary>
        /// The ellipse in the shape's frame, drawn as two half arcs, as path data.
        /// </summary>
        public static string DrawCirclePath(Shape shape)
        {
            double radiusX = shape.shapeStyle.Width / 2;
            double radiusY = shape.shapeStyle.Height / 2;
            return string.Format(CultureInfo.InvariantCulture, "M0,{1} A{0},{1} 0 1 1 {2},{1} A{0},{1} 0 1 1 0,{1} Z", radiusX, radiusY, radiusX * 2);
        }
    }
}
