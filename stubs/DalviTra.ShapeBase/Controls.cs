// Stand-in for the editor host: its shared shape controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// The text box of a shape.
    /// </summary>
    public class DalviTraRichTextBox : UserControl
    {
        public DalviTraRichTextBox()
        {
            RichTextBox = new RichTextBox
            {
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                VerticalAlignment = VerticalAlignment.Center,
            };
            Content = RichTextBox;
        }

        public RichTextBox RichTextBox { get; private set; }

        /// <summary>
        /// Focuses the text with the caret after its end.
        /// </summary>
        public void FocusLast()
        {
            RichTextBox.Focus();
            RichTextBox.CaretPosition = RichTextBox.Document.ContentEnd;
        }

        /// <summary>
        /// The height the box's text needs, with its padding and border.
        /// </summary>
        public double AdjustHeight(RichTextBox box)
        {
            return box.ExtentHeight + box.Padding.Top + box.Padding.Bottom + box.BorderThickness.Top + box.BorderThickness.Bottom;
        }
    }

    /// <summary>
    /// An outline stretched to the control's size.
    /// </summary>
    public abstract class OutlineShape : System.Windows.Shapes.Shape
    {
        private readonly Geometry outline;

        protected OutlineShape(string pathData)
        {
            outline = Geometry.Parse(pathData);
            Stretch = Stretch.Fill;
            Stroke = Brushes.Black;
        }

        protected override Geometry DefiningGeometry
        {
            get { return outline; }
        }
    }

    public class ShapeRect : OutlineShape
    {
        public ShapeRect() : base("M0,0 L1,0 L1,1 L0,1 Z")
        {
        }
    }

    public class ShapeTriangleIsosceles : OutlineShape
    {
        public ShapeTriangleIsosceles() : base("M0.5,0 L1,1 L0,1 Z")
        {
        }
    }

    public class ShapeTriangleRightAngled : OutlineShape
    {
        public ShapeTriangleRightAngled() : base("M0,0 L1,1 L0,1 Z")
        {
        }
    }
}
