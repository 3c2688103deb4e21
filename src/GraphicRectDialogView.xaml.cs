/*
 * Draws the triangular tail of a bubble shape in path_M, with its tip at the EndPointX/EndPointY
 * dependency properties and its base on a circle around the control's centre. Loading,
 * MacroAttributeChange messages, thumb drags and size changes all redraw the tail through
 * DrawCircleDialogByPoly, and size changes first scale the tip along with the control. The text
 * box margin is recomputed on load and whenever the rich text box resizes, and a matching
 * SelectShape message focuses the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DalviTra
{
    /// <summary>
    /// GraphicRectDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphicRectDialogView : UserControl
    {
        public static readonly DependencyProperty EndPointXProperty =
            DependencyProperty.Register("EndPointX", typeof(double), typeof(GraphicRectDialogView));
        public double EndPointX
        {
            get { return (double)GetValue(EndPointXProperty); }
            set { SetValue(EndPointXProperty, value); }
        }
        public static readonly DependencyProperty EndPointYProperty =
            DependencyProperty.Register("EndPointY", typeof(double), typeof(GraphicRectDialogView));
        public double EndPointY
        {
            get { return (double)GetValue(EndPointYProperty); }
            set { SetValue(EndPointYProperty, value); }
        }
        public GraphicRectDialogView()
        {
            InitializeComponent();
            // Defaults apply only while both coordinates are 0; for example, a 200×100 control
            // puts the tip at (25, 150), which is below the bottom edge. Drawing waits for Loaded
            // because it needs the actual size.
            this.Loaded += (a, b) =>
            {
                if (EndPointX == 0 && EndPointY == 0)
                {
                    EndPointX = this.ActualWidth / 8;
                    EndPointY = this.ActualHeight * 3 / 2;
                }
                DrawCircleDialogByPoly(this.ActualWidth / 2, this.ActualHeight / 2, EndPointX, EndPointY, path_M.StrokeThickness);
                AutoMarginForText();
            };
            MessengerHelper.Register(this, PrepareEvents.MacroAttributeChange, (MsgBase msg) =>
             {
                 // Redraws only after load, when the actual size is known.
                 if (this.IsLoaded)
                 {
                     DrawCircleDialogByPoly(this.ActualWidth / 2, this.ActualHeight / 2, EndPointX, EndPointY, path_M.StrokeThickness);
                 }
             });

            this.SizeChanged += UserControl_SizeChanged;
            MainTextBox.RichTextBox.SizeChanged += RtBox_SizeChanged;
            // Reacts only to a SelectShape message carrying this view model's shape id while
            // IfCanUse is true, and it focuses after a TimerHelper delay of 100.
            MessengerHelper.Register(this, PrepareEvents.SelectShape, (MsgBase msg) =>
            {
                var vm = this.DataContext as GraphicShapeVM;
                if (vm != null && vm.IfCanUse && vm.Shape.id == (int)msg.data)
                {
                    TimerHelper.Deley(100, () =>
                    {
                        MainTextBox.FocusLast();
                    });
                }
            });
        }
        private void RtBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AutoMarginForText();
        }
        /// <summary>
        /// When the text is taller than the control, equal negative top and bottom margins centre
        /// the overflow; for example, a height of 100 with text of 140 gives -20 on each side.
        /// </summary>
        private void AutoMarginForText()
        {
            double rectHeight = this.ActualHeight;
            double height = MainTextBox.AdjustHeight(MainTextBox.RichTextBox);
            if (height > rectHeight)
            {
                MainTextBox.Margin = new Thickness(0, (rectHeight - height) / 2, 0, (rectHeight - height) / 2);
            }
            else
            {
                MainTextBox.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Each drag delta records its own undo action before the redraw.
            EndPointX += e.HorizontalChange;
            EndPointY += e.VerticalChange;
            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.extension, "ShapeExtensionAttributeRectDialogThumbDrag");
            DrawCircleDialogByPoly(this.ActualWidth / 2, this.ActualHeight / 2, EndPointX, EndPointY, path_M.StrokeThickness);
        }
        /// <summary>
        /// 通过多边形绘制圆形椭圆气泡
        /// </summary>
        private void DrawCircleDialogByPoly(double a, double b, double X1, double Y1, double StrokeThickness)
        {
            // The circle has centre (a, b) and radius 0.8 times the smaller of the two, so a
            // 200×100 control gives (100, 50) and r = 40. l is the tip's distance from that
            // centre.
            double r = a > b ? b : a;
            r = 0.8 * r;
            double l = Math.Sqrt(Math.Pow(X1 - a, 2) + Math.Pow(Y1 - b, 2));
            Point P1 = new Point(Double.PositiveInfinity, Double.PositiveInfinity);
            Point P2 = new Point(Double.PositiveInfinity, Double.PositiveInfinity);
            // The line y = kx + m passes through the points where this circle meets a circle
            // centred on the tip that runs through the centre. A, B and C form the quadratic from
            // putting that line into the body circle, so P1 and P2 lie on the body circle at
            // distance l from the tip.
            double k = (a - X1) / (Y1 - b);
            double m = (Math.Pow(r, 2) - Math.Pow(l, 2) + Math.Pow(X1, 2) - Math.Pow(a, 2) + Math.Pow(Y1, 2) - Math.Pow(b, 2)) / (2 * (Y1 - b));
            double n = m - b;
            double A = Math.Pow(k, 2) + 1;
            double B = 2 * (k * n - a);
            double C = Math.Pow(a, 2) + Math.Pow(n, 2) - Math.Pow(r, 2);
            double detal = B * B - 4 * A * C;
            if (A == 0 && B != 0)
            {
                P1.X = -C / B;
            }
            // Only a positive discriminant sets both X values; otherwise at least one stays +∞,
            // and the check below returns without replacing the old tail.
            if (detal == 0)
            {
                P1.X = -B / (2 * A);
            }
            else if (detal > 0)
            {
                detal = Math.Sqrt(detal);
                P1.X = (-B - detal) / (2 * A);
                P2.X = (-B + detal) / (2 * A);
            }
            P1.Y = k * P1.X + m;
            P2.Y = k * P2.X + m;
            if (double.IsPositiveInfinity(P1.X) || double.IsPositiveInfinity(P2.X) || double.IsPositiveInfinity(P1.Y) || double.IsPositiveInfinity(P2.Y))
            {
                return;
            }
            // The closed figure from the tip through P1 and P2 back to the tip forms the tail
            // triangle.
            PathGeometry pathGeometry = new PathGeometry();
            PathFigure pf = new PathFigure();
            Point p1 = new Point(X1, Y1);
            PolyLineSegment pls = new PolyLineSegment(new Point[] { P1, P2 }, true);
            pf.StartPoint = p1;
            pf.Segments.Add(pls);
            pf.IsClosed = true;
            pathGeometry.Figures.Add(pf);
            path_M.Data = pathGeometry;
        }

        private void Thumb1_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Marking the event handled stops it from bubbling further up the element tree.
            e.Handled = true;
        }

        /// <summary>
        /// 尺寸变换时，调整椭圆参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }
            // Scales the tip with the control so it keeps its relative place; for example, width
            // 200 to 300 gives a ratio of 0.5, and EndPointX 25 becomes 37.5. A previous size of 0
            // is skipped so there is no division by zero.
            if (e.PreviousSize.Width != 0)
            {
                //宽度的变化比例
                double BLWidth = (e.NewSize.Width - e.PreviousSize.Width) / e.PreviousSize.Width;
                //和宽度变化比例同步
                double X = EndPointX * (BLWidth + 1);
                EndPointX = X;
            }
            if (e.PreviousSize.Height != 0)
            {
                //高度的变化比例
                double BLheight = (e.NewSize.Height - e.PreviousSize.Height) / e.PreviousSize.Height;
                //和高度变化比例同步
                double Y = EndPointY * (BLheight + 1);
                EndPointY = Y;
            }
            DrawCircleDialogByPoly(this.ActualWidth / 2, this.ActualHeight / 2, EndPointX, EndPointY, path_M.StrokeThickness);
        }
    }
}
