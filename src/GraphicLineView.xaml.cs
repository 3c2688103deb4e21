/*
 * Edits a straight line shape through two drag thumbs kept symmetric about the canvas origin, with
 * Thumb1 at minus and Thumb2 at plus (EndPointX, EndPointY). A drag moves one thumb, snaps it
 * level or plumb with the other, recenters both through ResetPositionAndLength and redraws both
 * paths with DrawWideArrowPolyNew. When a drag ends, Thumb_DragCompleted writes the frame position
 * and size and sets ifChange, so the next Grid_OnSizeChanged corrects ShapeX and ShapeY for the
 * layout shift. Any other grid resize stretches the thumbs over the new size instead. Both resize
 * paths end by classifying the line as horizontal, vertical or tilted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DalviTraManager;
using System.Windows.Media;
using System.Windows.Shapes;
using GalaSoft.MvvmLight.Messaging;

namespace DalviTra
{
    /// <summary>
    /// GraphicLineView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphicLineView : UserControl
    {
        public GraphicLineView()
        {
            InitializeComponent();
            // DataTransform runs on every Loaded, which WPF raises again whenever the control is
            // re-attached to the visual tree.
            Loaded += (a, b) => { DataTransform(); };

            MessengerHelper.Register(this, PrepareEvents.reset_global_param ,(msg) =>
            {
                // Controls that are not loaded yet are skipped, since their Loaded handler runs
                // the same DataTransform.
                if (IsLoaded)
                {
                    DataTransform();
                }
            });

            MessengerHelper.Register(this, PrepareEvents.SetGraphicLineLength, (msg) =>
            {
                // Only a GraphicLineLengthInfo whose ShapeId equals this control's Shape.id is
                // applied; any other message is ignored.
                GraphicLineLengthInfo info = msg.data as GraphicLineLengthInfo;
                if (info != null)
                {
                    if (Shape.id == info.ShapeId)
                    {
                        // Type 0 sets the width and any other Type sets the height; in both cases
                        // the new length comes from info.ShapeWidth.
                        if (info.Type == 0)
                        {
                            ShapeWidth = info.ShapeWidth;
                        }
                        else
                        {
                            ShapeHeight = info.ShapeWidth;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Rebuilds thumbs and paths from EndPointX and EndPointY. A zero-length line gets
        /// DEFAULTVALUE along X, so a fresh line spans from -50 to 50.
        /// </summary>
        private void DataTransform()
        {
            if (EndPointX == 0 && EndPointY == 0)
            {
                EndPointX = DEFAULTVALUE;
            }
            SetPointPosition();
            DrawWideArrowPolyNew(-EndPointX, -EndPointY, EndPointX, EndPointY);

            // A frame with no size is derived from the thumbs. With EndPoint (50, 0) this gives
            // width 50 + 50 = 100 and height 0, and ShapeX moves left by 50, the distance of
            // Thumb1 from the origin.
            if (ShapeWidth == 0 && ShapeHeight == 0)
            {
                ShapeWidth = Math.Abs(Canvas.GetLeft(Thumb1)) + Math.Abs(Canvas.GetLeft(Thumb2));
                ShapeHeight = Math.Abs(Canvas.GetTop(Thumb1)) + Math.Abs(Canvas.GetTop(Thumb2));
                ShapeX -= Math.Abs(Canvas.GetLeft(Thumb1));
            }
        }

        /// <summary>
        /// Default half-length along X, used when both EndPoint values are zero.
        /// </summary>
        private const int DEFAULTVALUE = 50;


        /// <summary>
        /// Receives, on each drag step, the dragged thumb's actual movement, including any snap
        /// correction.
        /// </summary>
        public static readonly DependencyProperty OffsetShapePosProperty = DependencyProperty.Register("OffsetShapePos", typeof(Point), typeof(GraphicLineView));
        public Point OffsetShapePos
        {
            get { return (Point)GetValue(OffsetShapePosProperty); }
            set { SetValue(OffsetShapePosProperty, value); }
        }

        public static readonly DependencyProperty LineWidthProperty = DependencyProperty.Register("LineWidth", typeof(int), typeof(GraphicLineView));
        public int LineWidth
        {
            get { return (int)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        /// <summary>
        /// Half of the line's extent: Thumb2 sits at (EndPointX, EndPointY) and Thumb1 at its
        /// negation. The value is negative when Thumb2 lies left of or above Thumb1.
        /// </summary>
        public static readonly DependencyProperty EndPointXProperty = DependencyProperty.Register("EndPointX", typeof(double), typeof(GraphicLineView));
        public double EndPointX
        {
            get { return (double)GetValue(EndPointXProperty); }
            set { SetValue(EndPointXProperty, value); }
        }

        public static readonly DependencyProperty EndPointYProperty = DependencyProperty.Register("EndPointY", typeof(double), typeof(GraphicLineView));
        public double EndPointY
        {
            get { return (double)GetValue(EndPointYProperty); }
            set { SetValue(EndPointYProperty, value); }
        }

        /// <summary>
        /// ShapeX and ShapeY are set from the thumbs' translated positions when a drag ends, and
        /// are shifted again by Grid_OnSizeChanged.
        /// </summary>
        public static readonly DependencyProperty ShapeXProperty = DependencyProperty.Register("ShapeX", typeof(double), typeof(GraphicLineView));
        public double ShapeX
        {
            get { return (double)GetValue(ShapeXProperty); }
            set { SetValue(ShapeXProperty, value); }
        }

        public static readonly DependencyProperty ShapeYProperty = DependencyProperty.Register("ShapeY", typeof(double), typeof(GraphicLineView));
        public double ShapeY
        {
            get { return (double)GetValue(ShapeYProperty); }
            set { SetValue(ShapeYProperty, value); }
        }

        public static readonly DependencyProperty ShapeWidthProperty = DependencyProperty.Register("ShapeWidth", typeof(double), typeof(GraphicLineView));
        public double ShapeWidth
        {
            get { return (double)GetValue(ShapeWidthProperty); }
            set { SetValue(ShapeWidthProperty, value); }
        }

        public static readonly DependencyProperty ShapeHeightProperty = DependencyProperty.Register("ShapeHeight", typeof(double), typeof(GraphicLineView));
        public double ShapeHeight
        {
            get { return (double)GetValue(ShapeHeightProperty); }
            set { SetValue(ShapeHeightProperty, value); }
        }

        /// <summary>
        /// A value of -1 marks a line outside any shape group. Any other value makes drag end
        /// measure against the enclosing GroupShapeList and select that group.
        /// </summary>
        public static readonly DependencyProperty ShapeGroupIdProperty = DependencyProperty.Register("ShapeGroupId", typeof(int), typeof(GraphicLineView));
        public int ShapeGroupId { get { return (int)GetValue(ShapeGroupIdProperty); } set { SetValue(ShapeGroupIdProperty, value); } }

        public static readonly DependencyProperty ShapeProperty = DependencyProperty.Register("Shape", typeof(Shape), typeof(GraphicLineView));
        public Shape Shape { get { return (Shape)GetValue(ShapeProperty); } set { SetValue(ShapeProperty, value); } }

        /// <summary>
        /// Holds a GraphicLinkStyle value as int. CalculateShapeSlope writes it, and
        /// Grid_OnSizeChanged reads it to choose how a resize moves the thumbs.
        /// </summary>
        public static readonly DependencyProperty HorizontalOrVerticalProperty = DependencyProperty.Register("HorizontalOrVertical", typeof(int), typeof(GraphicLineView));

        public int HorizontalOrVertical
        {
            get { return (int)GetValue(HorizontalOrVerticalProperty); }
            set { SetValue(HorizontalOrVerticalProperty, value); }
        }

        /// <summary>
        /// Canvas origin and grid centre in main-window coordinates, captured when a drag ends;
        /// Grid_OnSizeChanged subtracts them from the new positions to see how far layout moved the
        /// line.
        /// </summary>
        private Point canvasStartPoint;
        private Point gridStartPoint;
        /// <summary>
        /// Set when a drag ends so the next grid size change is handled as that drag's result
        /// rather than as an outside resize; it is cleared on first use.
        /// </summary>
        private bool ifChange = false;

        /// <summary>
        /// Draws path_M between the two points, and path_M2 as the same line shortened by 6 at each
        /// end. The scale uses the first point's distance from the origin, which equals the
        /// half-length because every caller here passes thumbs that are symmetric about it.
        /// </summary>
        private void DrawWideArrowPolyNew(double X1, double Y1, double X2, double Y2)
        {
            PathGeometry pathGeometry = new PathGeometry();
            PathFigure pathFigure = new PathFigure();
            pathFigure.StartPoint = new Point(X1, Y1);
            LineSegment lineSegment = new LineSegment(new Point(X2, Y2), false);
            pathFigure.Segments.Add(lineSegment);
            pathFigure.IsClosed = true;
            pathGeometry.Figures.Add(pathFigure);
            path_M.Data = pathGeometry;

            // Example: (-50, 0) to (50, 0) gives length 50 and rate 44 / 50 = 0.88, so path_M2
            // runs from -44 to 44.
            double length = Math.Sqrt(X1 * X1 + Y1 * Y1);
            double rate = Math.Abs((length - 6) / length);
            X1 = X1 * rate;
            Y1 = Y1 * rate;
            X2 = X2 * rate;
            Y2 = Y2 * rate;

            PathGeometry pathGeometry2 = new PathGeometry();
            PathFigure pathFigure2 = new PathFigure();
            pathFigure2.StartPoint = new Point(X1, Y1);
            LineSegment lineSegment2 = new LineSegment(new Point(X2, Y2), false);
            pathFigure2.Segments.Add(lineSegment2);
            pathFigure2.IsClosed = true;
            pathGeometry2.Figures.Add(pathFigure2);
            path_M2.Data = pathGeometry2;
        }

        /// <summary>
        /// 通过右和下的两坐标点设定绘制Thumb的位置
        /// </summary>
        private void SetPointPosition()
        {
            // Places the thumbs as mirror images through the origin. Every code path that moves a
            // thumb ends here, which keeps that symmetry.
            Canvas.SetLeft(Thumb1, -EndPointX);
            Canvas.SetLeft(Thumb2, EndPointX);

            Canvas.SetTop(Thumb1, -EndPointY);
            Canvas.SetTop(Thumb2, EndPointY);
        }

        /// <summary>
        /// 调整thumb位置，相应的修改外框的长高
        /// </summary>
        private void ResetPositionAndLength()
        {
            double left1 = Canvas.GetLeft(Thumb1);
            double top1 = Canvas.GetTop(Thumb1);

            double left2 = Canvas.GetLeft(Thumb2);
            double top2 = Canvas.GetTop(Thumb2);

            // Takes half the thumb-to-thumb vector as the new half-length, then recenters. Thumbs
            // at (0, 0) and (100, 40) give EndPoint (50, 20) and end at (-50, -20) and (50, 20),
            // with the same length and direction.
            EndPointX = (left2 - left1) / 2;
            EndPointY = (top2 - top1) / 2;

            SetPointPosition();
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Mouse drags come here and touch manipulations come through Thumb_ManipulationDelta;
            // both use ThumbDragMove.
            ThumbDragMove(sender, e.HorizontalChange, e.VerticalChange);
        }

        private void Thumb_MouseMove(object sender, MouseEventArgs e)
        {
            // Marks the mouse move as handled so it does not bubble past the thumb.
            e.Handled = true;
        }

        private void path_M_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Before load, the thumbs can still hold the Canvas default position of NaN, so
            // redrawing waits for DataTransform.
            if (!IsLoaded)
                return;
            DrawWideArrowPolyNew(Canvas.GetLeft(Thumb1), Canvas.GetTop(Thumb1), Canvas.GetLeft(Thumb2), Canvas.GetTop(Thumb2));
        }


        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Hides Line, the guide that was passed to ShapeLineAxisManager.ShowAxisLine during
            // the drag.
            Line.Visibility = Visibility.Hidden;
            Point LeftTopPoint; //连接线LeftTopPoint的点相对Grid的坐标
            Point RightBottomPoint;//连接线RightBottomPoint的点相对Grid的坐标

            // Thumb corners are translated into the coordinates that ShapeX and ShapeY use: the
            // editor's shape list for free lines, or the enclosing GroupShapeList for grouped
            // ones.
            if (ShapeGroupId == -1)
            {
                LeftTopPoint = Thumb1.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.PrepareEditorShapeListContent);
                RightBottomPoint = Thumb2.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.PrepareEditorShapeListContent);
            }
            else
            {
                var item = UIFindHelper.FindParent<ItemsControl>(this, "GroupShapeList");
                LeftTopPoint = Thumb1.TranslatePoint(new Point(0, 0), item);
                RightBottomPoint = Thumb2.TranslatePoint(new Point(0, 0), item);
            }
            // The frame starts at the smaller x and the smaller y of the two thumbs. Equal values,
            // as on a horizontal or vertical line, fall into the branches that allow them.
            if (LeftTopPoint.X <= RightBottomPoint.X && LeftTopPoint.Y > RightBottomPoint.Y)
            {
                ShapeX = LeftTopPoint.X + 13;
                ShapeY = RightBottomPoint.Y + 13;
            }
            else if (LeftTopPoint.X <= RightBottomPoint.X && LeftTopPoint.Y <= RightBottomPoint.Y)
            {
                ShapeX = LeftTopPoint.X + 13;
                ShapeY = LeftTopPoint.Y + 13;
            }
            else if (RightBottomPoint.X < LeftTopPoint.X && RightBottomPoint.Y > LeftTopPoint.Y)
            {
                ShapeX = RightBottomPoint.X + 13;
                ShapeY = LeftTopPoint.Y + 13;
            }
            else if (RightBottomPoint.X < LeftTopPoint.X && RightBottomPoint.Y <= LeftTopPoint.Y)
            {
                ShapeX = RightBottomPoint.X + 13;
                ShapeY = RightBottomPoint.Y + 13;
            }
            // Because the thumbs are symmetric, each sum is twice the half-length magnitude:
            // EndPoint (50, -20) gives width 100 and height 40.
            ShapeWidth = Math.Abs(Canvas.GetLeft(Thumb1)) + Math.Abs(Canvas.GetLeft(Thumb2));
            ShapeHeight = Math.Abs(Canvas.GetTop(Thumb1)) + Math.Abs(Canvas.GetTop(Thumb2));
            ifChange = true;
            // These positions are taken before the new frame is laid out; Grid_OnSizeChanged
            // compares against them once ifChange is set.
            canvasStartPoint = canvas.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.GetMainWindow());
            gridStartPoint = grid.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.GetMainWindow());
            gridStartPoint.X += grid.ActualWidth / 2;
            gridStartPoint.Y += grid.ActualHeight / 2;
            // Registers a Size action with the editor view model after the frame values have been
            // written.
            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.Size);
            if (ShapeGroupId != -1)
            {
                // 如果在形状组里面拖动，该形状组被选择
                MessengerHelper.Send(PrepareEvents.on_right_select_shape_group, ShapeGroupId);

            }

            (EditorInstance<ShapeEditVM>.Instance as EditorPage).RaiseProperty();
            // Refreshes the selection rectangle after the editor page has re-raised its properties
            // for the new frame.
            SelectShapeVMManager.RefreshRect();
        }

        /// <summary>
        /// After a drag, this corrects the frame position for the layout shift, clamps the size to
        /// LineWidth and limits play rotation. Otherwise it stretches the thumbs across the new
        /// grid size according to orientation. Both cases recompute the slope.
        /// </summary>
        private void Grid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!IsLoaded)
                return;

            if (ifChange)
            {
                // Cleared first, so only the size change that directly follows a drag is treated
                // as caused by that drag.
                ifChange = false;
                double left;
                double top;
                Point p = canvas.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.GetMainWindow());
                Point p2 = grid.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.GetMainWindow());
                p2.X += grid.ActualWidth / 2;
                p2.Y += grid.ActualHeight / 2;
                left = p.X - canvasStartPoint.X;
                top = p.Y - canvasStartPoint.Y;
                double left2 = p2.X - gridStartPoint.X;
                double top2 = p2.Y - gridStartPoint.Y;

                // If the canvas origin moved less than 4 on both axes, that shift is undone;
                // otherwise the grid centre's shift is used. Example: a canvas move of (2, 1)
                // gives ShapeX -= 2 and ShapeY -= 1.
                if (Math.Abs(left) < 4.0 && Math.Abs(top) < 4.0)
                {
                    ShapeX -= left;
                    ShapeY -= top;
                }
                else
                {
                    ShapeX -= left2;
                    ShapeY -= top2;
                }

                // The frame is never thinner than LineWidth and grows equally on both sides: a
                // vertical line with width 0 and LineWidth 4 gets ShapeX -= 2 and width 4.
                if (ShapeWidth < LineWidth)
                {
                    ShapeX -= (LineWidth - ShapeWidth) / 2;
                    ShapeWidth = LineWidth;
                }
                if (ShapeHeight < LineWidth)
                {
                    ShapeY -= (LineWidth - ShapeHeight) / 2;
                    ShapeHeight = LineWidth;
                }
                Shape.shapeStyle.RenderPath = null;

                if (Shape.shapeStyle.IsPlayRotate)
                {
                    // Caps each rotation factor so that half the size times the factor stays at
                    // 500 or less. Width 200 with PlayRotateX 6 gives 600, so the factor becomes
                    // 1000 / 200 = 5, which gives exactly 500.
                    if (Math.Abs(ShapeWidth / 2 * Shape.shapeStyle.PlayRotateX) > 500)
                    {
                        Shape.shapeStyle.PlayRotateX = 1000 / ShapeWidth;
                    }

                    if (Math.Abs(ShapeHeight / 2 * Shape.shapeStyle.PlayRotateY) > 500)
                    {
                        Shape.shapeStyle.PlayRotateY = 1000 / ShapeHeight;
                    }
                }
            }
            else
            {
                double top1 = Canvas.GetTop(Thumb1);
                double left1 = Canvas.GetLeft(Thumb1);
                double top2 = Canvas.GetTop(Thumb2);
                double left2 = Canvas.GetLeft(Thumb2);

                // Outside a drag, the thumbs are moved to the edges of the new size along the axis
                // the stored orientation allows.
                if (HorizontalOrVertical == (int)GraphicLinkStyle.Horizontal)
                {
                    // A horizontal line spans the new width at its current tops, and its frame
                    // height is pinned to LineWidth.
                    if (e.WidthChanged)
                    {
                        Canvas.SetTop(Thumb1, top1);
                        Canvas.SetLeft(Thumb1, 0);

                        Canvas.SetTop(Thumb2, top2);
                        Canvas.SetLeft(Thumb2, e.NewSize.Width);
                    }

                    ShapeHeight = LineWidth;
                }
                else if (HorizontalOrVertical == (int)GraphicLinkStyle.Vertical)
                {
                    // A vertical line spans the new height at its current lefts, and its frame
                    // width is pinned to LineWidth.
                    if (e.HeightChanged)
                    {
                        Canvas.SetTop(Thumb1, 0);
                        Canvas.SetLeft(Thumb1, left1);

                        Canvas.SetTop(Thumb2, e.NewSize.Height);
                        Canvas.SetLeft(Thumb2, left2);
                    }

                    ShapeWidth = LineWidth;
                }
                else
                {

                    // A tilted line keeps its direction: the higher thumb goes to top 0 and the
                    // other to the new height, and the same rule applies to left. Equal values
                    // fall to the else branch.
                    if (top1 < top2)
                    {
                        Canvas.SetTop(Thumb1, 0);
                        Canvas.SetTop(Thumb2, e.NewSize.Height);
                    }
                    else
                    {
                        Canvas.SetTop(Thumb2, 0);
                        Canvas.SetTop(Thumb1, e.NewSize.Height);
                    }

                    if (left1 < left2)
                    {
                        Canvas.SetLeft(Thumb1, 0);
                        Canvas.SetLeft(Thumb2, e.NewSize.Width);
                    }
                    else
                    {
                        Canvas.SetLeft(Thumb2, 0);
                        Canvas.SetLeft(Thumb1, e.NewSize.Width);
                    }
                }

                // Recenters about the origin: a 120 by 60 size with Thumb1 at the upper left ends
                // with the thumbs at (-60, -30) and (60, 30).
                ResetPositionAndLength();

                DrawWideArrowPolyNew(Canvas.GetLeft(Thumb1), Canvas.GetTop(Thumb1), Canvas.GetLeft(Thumb2), Canvas.GetTop(Thumb2));
               
            }

            // Runs on both branches, so HorizontalOrVertical follows the final thumb positions.
            CalculateShapeSlope();
            MessengerHelper.Send(QuickToolEvent.IconCheckRefresh);
        }


        private void Thumb_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            ThumbDragMove(sender, e.DeltaManipulation.Translation.X, e.DeltaManipulation.Translation.Y);
        }


        /// <summary>
        /// Moves the dragged thumb by the delta, snaps it to the other thumb's row or column,
        /// reports the real movement through OffsetShapePos and recenters both thumbs.
        /// </summary>
        private void ThumbDragMove(object sender, double horiChange, double vertiChange)
        {
            Thumb t = sender as Thumb;

            double horiCh = horiChange;
            double vertiCh = vertiChange;

            double top = Canvas.GetTop(t) + vertiCh;
            double left = Canvas.GetLeft(t) + horiCh;

            Canvas.SetTop(t, top);
            Canvas.SetLeft(t, left);

            Thumb other = (t == Thumb1) ? Thumb2 : Thumb1;
            double otherTop = Canvas.GetTop(other);
            double otherLeft = Canvas.GetLeft(other);

            // Snaps to the same top when the thumbs are more than 40 apart across and less than 10
            // apart down; vertiCh is then corrected to the real move. Example: top 100 + 3 = 103
            // with the other thumb at 108 snaps to 108, and vertiCh becomes 8.
            if (Math.Abs(left - otherLeft) > 40 && Math.Abs(top - otherTop) < 10)
            {
                Canvas.SetTop(t, otherTop);
                vertiCh = otherTop - top + vertiCh;
            }

            // The mirrored rule snaps left. The two conditions cannot both hold, because one needs
            // a vertical gap under 10 and the other a gap over 40.
            if (Math.Abs(top - otherTop) > 40 && Math.Abs(left - otherLeft) < 10)
            {
                Canvas.SetLeft(t, otherLeft);
                horiCh = otherLeft - left + horiCh;
            }


            // The guide is given the position from before snapping, not the snapped one.
            ShapeLineAxisManager.ShowAxisLine(ref Line, left, otherLeft, top, otherTop, 5);

            OffsetShapePos = new Point(horiCh, vertiCh);
            // Example: dragging Thumb2 from (50, 0) by 20 gives EndPointX (70 + 50) / 2 = 60, so
            // the thumbs end at (-60, 0) and (60, 0).
            ResetPositionAndLength();

            DrawWideArrowPolyNew(Canvas.GetLeft(Thumb1), Canvas.GetTop(Thumb1), Canvas.GetLeft(Thumb2), Canvas.GetTop(Thumb2));
        }

        private void Thumb1_TouchDown(object sender, TouchEventArgs e)
        {
            // Marks the touch as handled so it does not bubble past the thumb.
            e.Handled = true;
        }



        /// <summary>
        /// Classifies by exact equality of thumb coordinates, which snapping and edge placement
        /// produce. A zero-length line counts as vertical because that test comes first. The
        /// graphic editor is then refreshed.
        /// </summary>
        public void CalculateShapeSlope()
        {
            if (Canvas.GetLeft(Thumb1) == Canvas.GetLeft(Thumb2))
            {
                HorizontalOrVertical = (int)GraphicLinkStyle.Vertical;
            }
            else if (Canvas.GetTop(Thumb1) == Canvas.GetTop(Thumb2))
            {
                HorizontalOrVertical = (int)GraphicLinkStyle.Horizontal;
            }
            else
            {
                HorizontalOrVertical = (int)GraphicLinkStyle.Tilt;
            }
            (EditorInstance<GraphicEditorVM>.Instance as EditorPage).RaiseProperty();
            EditorInstance<GraphicEditorVM>.Instance.Refresh();
        }
    }
}
