// Stand-in for the editor host: the shape model, with the members the graphic plug-in uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using DalviTraModel.ModelBase;
using DalviTraModel.Param;
using GalaSoft.MvvmLight;

namespace DalviTra
{
    public class Shape
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// The group the shape belongs to; -1 when it is in none.
        /// </summary>
        public int groupId { get; set; } = -1;
        /// <summary>
        /// The shape manager's own style; a GraphicExtStyle for graphic shapes.
        /// </summary>
        public object extensionStyle { get; set; }
        public ShapeStyle shapeStyle { get; set; } = new ShapeStyle();
        public TextRange TextRange { get; set; } = new TextRange();
        public List<ShapeState> shapeStateList { get; set; } = new List<ShapeState>();
    }

    public class GradualColor
    {
        public string GradualChangeColor { get; set; }
        public double GradualChangeColorAngle { get; set; }
    }

    public class GraphicExtStyle : ObservableObject
    {
        private double controlPointScaleXValue;
        private double controlPointScaleYValue;

        public GraphicExtType type { get; set; }
        public GraphicIconType IconType { get; set; }
        /// <summary>
        /// The control point, as the graphic views keep it: for lines, the second end's offset
        /// from the centre; for bubbles, the tail tip.
        /// </summary>
        public double controlPointScaleX
        {
            get { return controlPointScaleXValue; }
            set { Set(ref controlPointScaleXValue, value); }
        }
        public double controlPointScaleY
        {
            get { return controlPointScaleYValue; }
            set { Set(ref controlPointScaleYValue, value); }
        }
        public Point LadderTypeLeftPoint { get; set; }
        public Point ParallelogramTopPoint { get; set; }
        public LineArrowType LineArrowHeadAndTail { get; set; }
        public LineArrowOrientationType LineArrowOrientation { get; set; }
        public ArrowStyle ArrowHeadType { get; set; }
        public ArrowStyle ArrowTailType { get; set; }
    }
}

namespace DalviTraModel.ModelBase
{
    public class ShapeStyle : ObservableObject
    {
        private double x;
        private double y;
        private double width;
        private double height;
        private int horizontalOrVertical;
        private string lineDashArray;
        private double borderThickness;
        private bool isUseBorder = true;

        public double X
        {
            get { return x; }
            set { Set(ref x, value); }
        }
        public double Y
        {
            get { return y; }
            set { Set(ref y, value); }
        }
        public double Width
        {
            get { return width; }
            set { Set(ref width, value); }
        }
        public double Height
        {
            get { return height; }
            set { Set(ref height, value); }
        }
        public double CenterX
        {
            get { return X + Width / 2; }
        }
        public double CenterY
        {
            get { return Y + Height / 2; }
        }
        public double Rotation { get; set; }
        public double ScaleRatio { get; set; } = 1;
        /// <summary>
        /// A line's slope, a GraphicLinkStyle value.
        /// </summary>
        public int HorizontalOrVertical
        {
            get { return horizontalOrVertical; }
            set { Set(ref horizontalOrVertical, value); }
        }
        public string BorderColor { get; set; }
        public string BorderDashArray { get; set; }
        public string LineDashArray
        {
            get { return lineDashArray; }
            set { Set(ref lineDashArray, value); }
        }
        public string Background { get; set; }
        /// <summary>
        /// The outline as path data, in the shape's own coordinates; null or empty when it must be
        /// drawn again.
        /// </summary>
        public string RenderPath { get; set; }
        public double BorderThickness
        {
            get { return borderThickness; }
            set { Set(ref borderThickness, value); }
        }
        public bool IsUseBorder
        {
            get { return isUseBorder; }
            set { Set(ref isUseBorder, value); }
        }
        public bool IsPlayRotate { get; set; }
        public double PlayRotateX { get; set; }
        public double PlayRotateY { get; set; }
    }

    /// <summary>
    /// A run of text with its format; graphic lines keep their thickness in FontSize and their
    /// colour in TextBackgroundColor.
    /// </summary>
    public class TextRange : ObservableObject
    {
        private int fontSize;
        private string textBackgroundColor;

        public int FontSize
        {
            get { return fontSize; }
            set { Set(ref fontSize, value); }
        }
        public string TextBackgroundColor
        {
            get { return textBackgroundColor; }
            set { Set(ref textBackgroundColor, value); }
        }
        public ObservableCollection<DalviTra.GradualColor> TextFillColors { get; set; }
        public string BackgroundImage { get; set; }
        public string BackgroundStretch { get; set; }
    }

    public class ShapeState
    {
        public List<TextParagraph> textParagraphs { get; set; }
    }

    public class TextParagraph
    {
        public List<TextRange> textRangeList { get; set; }
    }
}
