/*
 * Draws an editable straight line with optional arrowheads at either end, using two drag thumbs
 * that sit on a canvas symmetric about its origin at (-EndPointX, -EndPointY) and (EndPointX,
 * EndPointY). On load, on a RefreshShape message, on a shaft size change and on every drag step,
 * the thumb positions feed DrawWideArrowPoly. It draws the shaft into path_M and path_M2 and each
 * arrowhead into Triangle_O or Triangle_T. A drag moves one thumb with axis snapping, and
 * ResetPositionAndLength then recentres both thumbs. At drag end the line's bounds go to ShapeX,
 * ShapeY, ShapeWidth and ShapeHeight and ifChange is set, so the next grid size change knows
 * whether to correct the position or stretch the thumbs.
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using DalviTraManager.Prepare;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DalviTraModel.ModelBase;
using DalviTraManager;
using DalviTraModel.Param;

namespace DalviTra
{
    /// <summary>
    /// GraphicArrowLine.xaml 的交互逻辑 
    ///箭头线条  双属性：p和s  开放箭头  实心箭头  实心圆  
    /// </summary>
    public partial class GraphicArrowLine : UserControl
    {

        /// <summary>
        /// Drawing waits for Loaded because it reads thumb positions and path stroke thicknesses
        /// from the XAML. A RefreshShape message redraws only once the control is loaded, so
        /// messages that arrive earlier are dropped and the Loaded handler does the first draw
        /// instead.
        /// </summary>
        public GraphicArrowLine()
        {
            this.InitializeComponent();
            this.Loaded += (a, b) => { this.DataTransform(); };
            MessengerHelper.Register(this, PrepareEvents.RefreshShape, new Action<MsgBase>(msg => {
                if (this.IsLoaded)
                {
                    this.DataTransform();
                }
            }));
        }

        /// <summary>
        /// Turns the bound EndPoint values into thumb positions and geometry. A line with both end
        /// values 0 is widened to DEFAULTVALUE on X so there is something to see and drag; with
        /// EndPointX 50 the thumbs land at (-50,0) and (50,0).
        /// </summary>
        private void DataTransform()
        {
            if (EndPointX == 0 && EndPointY == 0)
            {
                EndPointX = DEFAULTVALUE;
            }
            this.SetPointPosition();
            this.DrawWideArrowPoly(Canvas.GetLeft(Thumb1), Canvas.GetTop(Thumb1), Canvas.GetLeft(Thumb2), Canvas.GetTop(Thumb2), this.path_M.StrokeThickness, this.ArrowHeadAndTail);
            // Bounds are derived only when none were given. With thumbs at (-50,0) and (50,0) the
            // width becomes 100 and the height 0, and ShapeX moves left by 50, the distance of
            // thumb1 from the canvas origin.
            if (ShapeWidth == 0 && ShapeHeight == 0)
            {
                ShapeWidth = Math.Abs(Canvas.GetLeft(Thumb1)) + Math.Abs(Canvas.GetLeft(Thumb2));
                ShapeHeight = Math.Abs(Canvas.GetTop(Thumb1)) + Math.Abs(Canvas.GetTop(Thumb2));
                ShapeX = ShapeX - Math.Abs(Canvas.GetLeft(Thumb1));
            }
        }
        #region 绘制箭头线条

        /// <summary>
        /// Chooses from lineArrowType and ArrowOrientation which ends get an arrowhead and draws
        /// each head at its thumb point. It then draws the shaft between the two points, after
        /// pulling back any end that carries an open or triangle head. In every call in this file
        /// X1..Y2 are the thumbs' canvas positions.
        /// </summary>
        private void DrawWideArrowPoly(double X1, double Y1, double X2, double Y2, double strokeThickness, LineArrowType lineArrowType)
        {
            #region 绘制带形箭头
            //取得直线单位长度
            double k = (1.3 * strokeThickness - 1) / Math.Sqrt(Math.Pow((X2 - X1), 2) + Math.Pow((Y2 - Y1), 2));
            //设置带形箭头直线终点
            double endX = X1, endY = Y1;
            double startX = X2, startY = Y2;
            // k is the fraction of the line length equal to 1.3 * strokeThickness - 1 pixels, so
            // endX/endY is the thumb1 end moved that far inward and startX/startY the thumb2 end.
            // For thickness 5 on a 100-pixel line, k = 5.5 / 100 = 0.055 and the end moves 5.5
            // pixels toward the other point. A round head leaves its end of the shaft where it is.
            if (this.HeadArrowType == ArrowStyle.OpenAirArrow || HeadArrowType == ArrowStyle.BlackTriangle)
            {
                endX = X1 + (X2 - X1) * k;
                endY = Y1 + (Y2 - Y1) * k;
            }
            if (this.TailArrowType == ArrowStyle.OpenAirArrow || TailArrowType == ArrowStyle.BlackTriangle)
            {
                startX = X2 + (X1 - X2) * k;
                startY = Y2 + (Y1 - Y2) * k;
            }
            #endregion
            #region 底部箭头
            #region 计算旋转角度
            // The base angle θ is the direction from thumb1 to thumb2 in degrees. Each head
            // geometry is built with its body above its tip (smaller y), so rotating by θ + 90
            // turns thumb1's head body toward thumb2, and θ - 90 turns thumb2's head body toward
            // thumb1. For a level line with thumb1 on the left, θ = 0, angleO = 90 and angleT =
            // -90.
            double opposite = Canvas.GetTop(Thumb2) - Canvas.GetTop(Thumb1);
            double adjacent = Canvas.GetLeft(Thumb2) - Canvas.GetLeft(Thumb1);
            //计算旋转角度
            double angleO = Math.Atan2(opposite, adjacent) * 180 / Math.PI + 90; // 获取当前对角线的角度值等于基础角度加上当前位置值
            double angleT = Math.Atan2(opposite, adjacent) * 180 / Math.PI - 90;
            #endregion
            //选择箭头方向
            if ((lineArrowType == LineArrowType.arrowStartS) || (lineArrowType == LineArrowType.arrowStartP))
            {
                // Single-headed lines: in the first cases arrowStartP puts the head on thumb2 with
                // Triangle_T and TailArrowType, and arrowStartS puts it on thumb1 with Triangle_O
                // and HeadArrowType. The shaft is pulled back only at the head's end. If
                // ArrowOrientation matches no case below, nothing is redrawn on this call.
                switch (ArrowOrientation)
                {
                    case LineArrowOrientationType.LeftSPoint:
                    case LineArrowOrientationType.TopSPoint:
                    case LineArrowOrientationType.TopPPoint:
                        if (lineArrowType == LineArrowType.arrowStartP)
                        {
                            this.DrawTrianglePoly(X2, Y2, Triangle_T.StrokeThickness, angleT, Triangle_T, this.TailArrowType);
                            this.DrawWideArrowPolyNew(X1, Y1, startX, startY);
                        }
                        else
                        {
                            this.DrawTrianglePoly(X1, Y1, Triangle_O.StrokeThickness, angleO, Triangle_O, this.HeadArrowType);
                            this.DrawWideArrowPolyNew(endX, endY, X2, Y2);
                        }
                        break;
                    case LineArrowOrientationType.TopLeftPostion:
                        if (lineArrowType == LineArrowType.arrowStartP)
                        {
                            this.DrawTrianglePoly(X2, Y2, Triangle_T.StrokeThickness, angleT, Triangle_T, this.TailArrowType);
                            this.DrawWideArrowPolyNew(X1, Y1, startX, startY);
                        }
                        else
                        {
                            this.DrawTrianglePoly(X1, Y1, Triangle_O.StrokeThickness, angleO, Triangle_O, this.HeadArrowType);
                            this.DrawWideArrowPolyNew(endX, endY, X2, Y2);
                        }
                        break;
                    case LineArrowOrientationType.BottomLeftPostion:
                    case LineArrowOrientationType.BottomRightPostion:

                        if (lineArrowType == LineArrowType.arrowStartS)
                        {
                            this.DrawTrianglePoly(X1, Y1, Triangle_O.StrokeThickness, angleO, Triangle_O, this.HeadArrowType);
                            this.DrawWideArrowPolyNew(endX, endY, X2, Y2);
                        }
                        else
                        {
                            this.DrawTrianglePoly(X2, Y2, Triangle_T.StrokeThickness, angleT, Triangle_T, this.TailArrowType);
                            this.DrawWideArrowPolyNew(X1, Y1, startX, startY);
                        }
                        break;
                    // For the right-side orientations the ends swap: arrowStartS draws at thumb2
                    // and arrowStartP at thumb1, each taking the style property of the other end.
                    case LineArrowOrientationType.RightSPostion:
                    case LineArrowOrientationType.RightTPostion:
                        if (lineArrowType == LineArrowType.arrowStartS)
                        {
                            this.DrawTrianglePoly(X2, Y2, Triangle_T.StrokeThickness, angleT, Triangle_T, this.HeadArrowType);
                            this.DrawWideArrowPolyNew(X1, Y1, startX, startY);
                        }
                        else
                        {
                            this.DrawTrianglePoly(X1, Y1, Triangle_O.StrokeThickness, angleO, Triangle_O, this.TailArrowType);
                            this.DrawWideArrowPolyNew(endX, endY, X2, Y2);
                        }
                        break;
                }

            }
            #endregion
            #region 双箭头
            else if ((lineArrowType == LineArrowType.arrowBoth))
            {
                // Both ends get a head, and the shaft is pulled back at each end whose style needs
                // it.
                this.DrawTrianglePoly(X1, Y1, Triangle_O.StrokeThickness, angleO, Triangle_O, this.HeadArrowType);
                this.DrawTrianglePoly(X2, Y2, Triangle_T.StrokeThickness, angleT, Triangle_T, this.TailArrowType);
                this.DrawWideArrowPolyNew(endX, endY, startX, startY);
            }
            #endregion
            #region 没有箭头 
            else
            {
                // Any other lineArrowType draws the bare shaft straight between the two thumb
                // points.
                this.DrawWideArrowPolyNew(X1, Y1, X2, Y2);
            }

            #endregion
        }

        /// <summary>
        /// 绘制直线
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        private void DrawWideArrowPolyNew(double X1, double Y1, double X2, double Y2)
        {
            // Draws the shaft into path_M as one figure from (X1,Y1) to (X2,Y2), then builds a
            // second, shorter copy for path_M2.
            PathGeometry polyGeometry = new PathGeometry();
            PathFigure polyFigure = new PathFigure();
            polyFigure.StartPoint = new Point(X1, Y1);
            LineSegment lineSegment = new LineSegment(new Point(X2, Y2), false);
            polyFigure.Segments.Add(lineSegment);
            polyFigure.IsClosed = true;
            polyGeometry.Figures.Add(polyFigure);
            path_M.Data = polyGeometry;

            // The copy scales both points toward the canvas origin by |(|P1| - radius) / |P1||,
            // where |P1| is the first point's distance from the origin. When the points are
            // symmetric about the origin this shortens each end by radius: with (-50,0), (50,0)
            // and radius 6 the factor is 44/50 = 0.88, giving (-44,0) and (44,0).
            double tempLenth = Math.Sqrt(X1 * X1 + Y1 * Y1);
            double bili = Math.Abs((tempLenth - radius) / tempLenth);
            X1 = X1 * bili;
            Y1 = Y1 * bili;
            X2 = X2 * bili;
            Y2 = Y2 * bili;


            PathGeometry polyGeometry2 = new PathGeometry();
            PathFigure polyFigure2 = new PathFigure();
            polyFigure2.StartPoint = new Point(X1, Y1);
            LineSegment lineSegment2 = new LineSegment(new Point(X2, Y2), false);
            polyFigure2.Segments.Add(lineSegment2);
            polyFigure2.IsClosed = true;
            polyGeometry2.Figures.Add(polyFigure2);
            path_M2.Data = polyGeometry2;
        }


        /// <summary>
        /// 绘制直线
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <param name="StrokeThickness"></param>
        private void DrawWideArrowPolyOld(double X1, double Y1, double X2, double Y2, double StrokeThickness)
        {
            ArrowHeight = StrokeThickness * 1.5;
            ArrowLength = ArrowHeight * 2;
            StrokeThickness = StrokeThickness / 3;
            //原X2,Y2

            double GeometryLenth = Math.Sqrt(Math.Pow((X2 - X1), 2) + Math.Pow((Y2 - Y1), 2));
            //小于带形箭头宽度的2倍
            if (GeometryLenth <= (ArrowLength + this.radius))
            {
                ArrowLength = GeometryLenth - 2 * this.radius;
                //直线终点降低箭头已经没有高度
                if (Math.Abs(GeometryLenth) <= 5)
                {
                    ArrowLength = -6;
                    ArrowHeight = -6;
                    StrokeThickness = 0;
                }
                else//降低箭头高度
                {
                    ArrowHeight = ArrowLength / 2;
                }
            }
            X2 = X2 - (X2 - X1) * (ArrowLength + this.radius) / (GeometryLenth);
            Y2 = Y2 - (Y2 - Y1) * (ArrowLength + this.radius) / (GeometryLenth);

            PathGeometry polyGeometry = new PathGeometry();
            PathFigure polyFigure = new PathFigure();
            double arrowAngle = Math.Atan2(Y1 - Y2, X1 - X2);//线条角度

            double X3 = X1 - StrokeThickness * Math.Sin(arrowAngle);//箭尾左顶点X
            double X4 = X1 + StrokeThickness * Math.Sin(arrowAngle);//箭尾右顶点X
            double Y3 = Y1 + StrokeThickness * Math.Cos(arrowAngle);//箭尾左顶点Y
            double Y4 = Y1 - StrokeThickness * Math.Cos(arrowAngle);//箭尾右顶点Y

            double X5 = X2 - StrokeThickness * Math.Sin(arrowAngle);//箭头左顶点X
            double X6 = X2 + StrokeThickness * Math.Sin(arrowAngle);//箭头右顶点X
            double Y5 = Y2 + StrokeThickness * Math.Cos(arrowAngle);//箭头左顶点Y
            double Y6 = Y2 - StrokeThickness * Math.Cos(arrowAngle);//箭头右顶点Y

            polyFigure.StartPoint = new Point(X3, Y3);
            LineSegment lineSegment = new LineSegment(new Point(X5, Y5), true);
            polyFigure.Segments.Add(lineSegment);

            double X7 = X5 - ArrowHeight * Math.Sin(arrowAngle);
            double Y7 = Y5 + ArrowHeight * Math.Cos(arrowAngle);
            LineSegment lineSegment1 = new LineSegment(new Point(X7, Y7), true);
            polyFigure.Segments.Add(lineSegment1);

            double X8 = X2 - ArrowLength * Math.Cos(arrowAngle);
            double Y8 = Y2 - ArrowLength * Math.Sin(arrowAngle);
            LineSegment lineSegment2 = new LineSegment(new Point(X8, Y8), true);
            polyFigure.Segments.Add(lineSegment2);

            double X9 = X6 + ArrowHeight * Math.Sin(arrowAngle);
            double Y9 = Y6 - ArrowHeight * Math.Cos(arrowAngle);
            LineSegment lineSegment3 = new LineSegment(new Point(X9, Y9), true);
            polyFigure.Segments.Add(lineSegment3);

            LineSegment lineSegment4 = new LineSegment(new Point(X6, Y6), true);
            polyFigure.Segments.Add(lineSegment4);

            LineSegment lineSegment5 = new LineSegment(new Point(X4, Y4), true);
            polyFigure.Segments.Add(lineSegment5);
            polyFigure.IsClosed = true;
            polyGeometry.Figures.Add(polyFigure);
            path_M.Data = polyGeometry;
        }

        /// <summary>
        /// 绘制角度位置
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="strokeThickness"></param>
        /// <param name="angle"></param>
        /// <param name="pathname"></param>
        private void DrawTrianglePoly(double x, double y, double strokeThickness, double angle, Path pathname, ArrowStyle arrowStyle)
        {
            // Builds the head geometry with its tip at (x,y) in the unrotated frame, then rotates
            // the whole path about that tip so the head follows the line. A style not matched
            // below falls back to the open arrow. strokeThickness is the head path's own
            // thickness, so head size follows Triangle_O or Triangle_T rather than the shaft.
            Geometry polyGeometry;
            switch (arrowStyle)
            {
                case ArrowStyle.OpenAirArrow:
                    polyGeometry = this.OpenAirArrow(x, y, strokeThickness);
                    break;
                case ArrowStyle.BlackTriangle:
                    polyGeometry = this.BlackTriangleArrow(x, y, strokeThickness);
                    break;
                case ArrowStyle.BlackRound:
                    polyGeometry = this.BlackRound(x, y, strokeThickness);
                    break;
                default:
                    polyGeometry = this.OpenAirArrow(x, y, strokeThickness);
                    break;
            }
            pathname.Data = polyGeometry;
            RotateTransform trans = new RotateTransform();
            trans.Angle = angle;
            trans.CenterX = x;
            trans.CenterY = y;
            pathname.RenderTransform = trans;
        }

        /// <summary>
        /// 开放式箭头
        /// </summary>
        private Geometry OpenAirArrow(double x, double y, double strokeThickness)
        {
            // Builds a chevron whose tip is (x,y) and whose two arms end 3 * strokeThickness above
            // it and 2 * strokeThickness to either side. P0 only seeds the other points. With
            // thickness 2 and tip (0,0) this gives P2 (-3,-5), P1 (-2,-6), inner notch P3
            // (0,-2.6), P5 (2,-6) and P6 (3,-5).
            double P0x = x - 2 * strokeThickness;
            double P0y = y - 3 * strokeThickness;
            double P1x = P0x + strokeThickness;
            double P1y = y - 3 * strokeThickness;
            double P2x = P0x + (P1x - P0x) / 2;
            double P2y = P0y + (P1x - P0x) / 2;
            double P3x = x;
            double P3y = y - 1.3 * strokeThickness;
            double P5x = x + 2 * strokeThickness - strokeThickness;
            double P5y = y - 3 * strokeThickness;
            double P6x = x + 2 * strokeThickness - (P1x - P0x) / 2;
            double P6y = P2y;

            PathGeometry polyGeometry = new PathGeometry();
            PathFigure polyFigure = new PathFigure();

            LineSegment lineSegment1 = new LineSegment(new Point(P2x, P2y), true);

            ArcSegment arcSegment = new ArcSegment();
            arcSegment.IsLargeArc = false;
            arcSegment.Size = new Size(1, 1);
            arcSegment.Point = new Point(P1x, P1y);
            arcSegment.SweepDirection = SweepDirection.Clockwise;

            LineSegment lineSegment2 = new LineSegment(new Point(P3x, P3y), true);
            LineSegment lineSegment3 = new LineSegment(new Point(P5x, P5y), true);

            ArcSegment arcSegment2 = new ArcSegment();
            arcSegment2.IsLargeArc = false;
            arcSegment2.Size = new Size(1, 1);
            arcSegment2.Point = new Point(P6x, P6y);
            arcSegment2.SweepDirection = SweepDirection.Clockwise;

            LineSegment lineSegment4 = new LineSegment(new Point(x, y), true);

            // The outline runs from the tip to P2, along a radius-1 arc to P1, in to the notch P3,
            // out to P5, along a radius-1 arc to P6 and back to the tip. Each arm therefore ends
            // in a rounded corner whose radius is fixed whatever the thickness. The figure can
            // stay open because its last segment already returns to the start point.
            polyFigure.StartPoint = new Point(x, y);
            polyFigure.Segments.Add(lineSegment1);
            polyFigure.Segments.Add(arcSegment);
            polyFigure.Segments.Add(lineSegment2);
            polyFigure.Segments.Add(lineSegment3);
            polyFigure.Segments.Add(arcSegment2);
            polyFigure.Segments.Add(lineSegment4);
            polyFigure.IsClosed = false;

            polyGeometry.Figures.Add(polyFigure);

            return polyGeometry;
        }

        /// <summary>
        /// 实心黑
        /// </summary>
        private Geometry BlackTriangleArrow(double x, double y, double strokeThickness)
        {
            // Closed triangle with its tip at (x,y) and a base 4 * strokeThickness wide, 3 *
            // strokeThickness above the tip; thickness 2 gives base corners (x+4, y-6) and (x-4,
            // y-6).
            double P1x = x + 2 * strokeThickness;
            double P1y = y - 3 * strokeThickness;

            double P2x = x - 2 * strokeThickness;
            double P2y = y - 3 * strokeThickness;

            PathGeometry polyGeometry = new PathGeometry();
            PathFigure polyFigure = new PathFigure();

            LineSegment lineSegment1 = new LineSegment(new Point(P1x, P1y), true);
            LineSegment lineSegment2 = new LineSegment(new Point(P2x, P2y), true);

            polyFigure.StartPoint = new Point(x, y);
            polyFigure.Segments.Add(lineSegment1);
            polyFigure.Segments.Add(lineSegment2);
            polyFigure.IsClosed = true;
            polyGeometry.Figures.Add(polyFigure);

            return polyGeometry;
        }

        /// <summary>
        /// 实心圆
        /// </summary>
        private Geometry BlackRound(double x, double y, double strokeThickness)
        {
            // Disc centred on the end point with radius 1.5 * strokeThickness, never less than 3:
            // thickness 1 gives 3 and thickness 4 gives 6. It gets the same rotation as the other
            // heads, which leaves a circle unchanged.
            EllipseGeometry circle = new EllipseGeometry();
            circle.Center = new Point(x, y);
            circle.RadiusX = strokeThickness * 1.5 <= 3 ? 3 : strokeThickness * 1.5;
            circle.RadiusY = strokeThickness * 1.5 <= 3 ? 3 : strokeThickness * 1.5;
            return circle;
        }
        #endregion

        #region 设置定点位置
        /// <summary>
        /// Places the thumbs point-symmetric about the canvas origin. After this call the line's
        /// midpoint is at (0,0), and EndPointX and EndPointY are half the line's extent.
        /// </summary>
        private void SetPointPosition()
        {
            Canvas.SetLeft(Thumb1, -EndPointX);
            Canvas.SetLeft(Thumb2, EndPointX);
            Canvas.SetTop(Thumb1, -EndPointY);
            Canvas.SetTop(Thumb2, EndPointY);
        }

        /// <summary>
        /// Recentres the line on the canvas origin after a thumb has moved, keeping its length and
        /// direction. Thumbs at (-50,0) and (70,10) give EndPointX 60 and EndPointY 5, and the
        /// thumbs move to (-60,-5) and (60,5).
        /// </summary>
        private void ResetPositionAndLength()
        {
            double leftThumb1 = Canvas.GetLeft(Thumb1);
            double topThumb1 = Canvas.GetTop(Thumb1);
            double leftThumb2 = Canvas.GetLeft(Thumb2);
            double topThumb2 = Canvas.GetTop(Thumb2);
            EndPointX = (leftThumb2 - leftThumb1) / 2;
            EndPointY = (topThumb2 - topThumb1) / 2;
            SetPointPosition();
        }
        #endregion

        #region 定点对象选择时

        #region 定点偏移

        /// <summary>
        /// Mouse drag steps go through the same ThumbDragMove as touch manipulation steps.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            ThumbDragMove(sender, e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// Marks mouse moves over a thumb as handled so they do not bubble up to the enclosing
        /// elements.
        /// </summary>
        private void Thumb_MouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Redraws shaft and heads when the shaft path changes size. Before Loaded it returns,
        /// leaving the first draw to DataTransform.
        /// </summary>
        private void path_M_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!this.IsLoaded) return;
            this.DrawWideArrowPoly(Canvas.GetLeft(Thumb1), Canvas.GetTop(Thumb1), Canvas.GetLeft(Thumb2), Canvas.GetTop(Thumb2), this.path_M.StrokeThickness, this.ArrowHeadAndTail);
        }
        /// <summary>
        /// Ends a drag. It hides the guide line and works out the line's bounding box in the
        /// coordinates of the container the shape lives in. It also snapshots layout positions so
        /// the next Grid_OnSizeChanged can correct ShapeX and ShapeY.
        /// </summary>
        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            this.Line.Visibility = Visibility.Collapsed;
            var Thumb1location = new Point(0, 0);
            var Thumb2location = new Point(0, 0);
            // A free shape (ShapeGroupId -1) is measured against the editor's shape list content,
            // and a grouped one against its enclosing GroupShapeList ItemsControl.
            if (this.ShapeGroupId == -1)
            {
                Thumb1location = this.Thumb1.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.PrepareEditorShapeListContent);
                Thumb2location = this.Thumb2.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.PrepareEditorShapeListContent);
            }
            else
            {
                var groupItemsControl = UIFindHelper.FindParent<ItemsControl>(this, "GroupShapeList");
                Thumb1location = this.Thumb1.TranslatePoint(new Point(0, 0), groupItemsControl);
                Thumb2location = this.Thumb2.TranslatePoint(new Point(0, 0), groupItemsControl);
            }
            // The +13 is half of the 26-pixel thumb: the -13 margin centres each thumb on its
            // point, so its top-left corner is 13 off the real end. Ends that share an X or a Y
            // fall into the branches that allow equal values.
            if ((Thumb1location.X <= Thumb2location.X) && (Thumb1location.Y > Thumb2location.Y))//第一个点左下方
            {
                this.ShapeX = Thumb1location.X + 13;
                this.ShapeY = Thumb2location.Y + 13;
            }
            else if ((Thumb1location.X <= Thumb2location.X) && (Thumb1location.Y <= Thumb2location.Y))//第一个点左上方
            {
                this.ShapeX = Thumb1location.X + 13;
                this.ShapeY = Thumb1location.Y + 13;
            }
            else if ((Thumb1location.X > Thumb2location.X) && (Thumb1location.Y < Thumb2location.Y))//第一个点右上方
            {
                this.ShapeX = Thumb2location.X + 13;
                this.ShapeY = Thumb1location.Y + 13;
            }
            else if ((Thumb1location.X > Thumb2location.X) && (Thumb1location.Y >= Thumb2location.Y))//第一个点右下方
            {
                this.ShapeX = Thumb2location.X + 13;
                this.ShapeY = Thumb2location.Y + 13;
            }
            // Because the thumbs sit symmetric about the origin, |left1| + |left2| is the line's
            // horizontal extent. Thumbs at (-60,-5) and (60,5) give a width of 120 and a height of
            // 10.
            this.ShapeWidth = Math.Abs(Canvas.GetLeft(Thumb1)) + Math.Abs(Canvas.GetLeft(Thumb2));
            this.ShapeHeight = Math.Abs(Canvas.GetTop(Thumb1)) + Math.Abs(Canvas.GetTop(Thumb2));
            // ifChange tells the next Grid_OnSizeChanged to treat that size change as following
            // this drag rather than as an outside resize.
            this.ifChange = true;

            // Snapshots the canvas origin and the grid centre in main-window coordinates.
            // Grid_OnSizeChanged subtracts these from the new positions to find how far the layout
            // shifted the line.
            this.canvasStartPoint = this.canvas.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.GetMainWindow());
            this.gridStartPoint = this.grid.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.GetMainWindow());
            gridStartPoint.X += this.grid.ActualWidth / 2;
            gridStartPoint.Y += this.grid.ActualHeight / 2;

            // Records the change with the editor before the group and selection views are
            // refreshed.
            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ShapeChange);
            //如果是组合图形则进入重绘流程
            if (this.ShapeGroupId != -1)
            {
                // A grouped shape asks its group to redraw with this shape's new bounds.
                MessengerHelper.Send(PrepareEvents.RefreshGroupShape, this.ShapeGroupId);
            }

            ShapeEditVM.Instance.RaiseProperty();
            //尺寸显示
            SelectShapeVMManager.RefreshRect();
        }


        /// <summary>
        /// Handles two cases after the grid is resized. After a drag (ifChange set) it offsets
        /// ShapeX and ShapeY by the layout shift measured against the drag-end snapshots; otherwise
        /// it stretches the thumbs to fill the new size. Both cases end by reclassifying the slope
        /// and asking for the alignment guides to refresh.
        /// </summary>
        private void Grid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!this.IsLoaded) return;

            if (ifChange)
            {
                // Cleared first, so only the first size change after a drag is treated as a drag
                // correction.
                ifChange = false;
                var CYX = this.canvas.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.GetMainWindow());
                var GEX = this.grid.TranslatePoint(new Point(0, 0), ShapesEditParams.PrepareEditorVM.GetMainWindow());
                GEX.X += this.grid.ActualWidth / 2;
                GEX.Y += this.grid.ActualHeight / 2;

                var ShapeXdis = CYX.X - this.canvasStartPoint.X;
                var ShapeYdis = CYX.Y - this.canvasStartPoint.Y;
                var GridShapeXdis = GEX.X - this.gridStartPoint.X;
                var GridShapeYdis = GEX.Y - this.gridStartPoint.Y;
                // A canvas shift under 4 pixels on both axes is used as the offset, and a larger
                // shift falls back to the movement of the grid centre. For example, a canvas that
                // moved by (2,-1) lowers ShapeX by 2 and raises ShapeY by 1.
                if (Math.Abs(ShapeXdis) < 4 && Math.Abs(ShapeYdis) < 4)
                {
                    this.ShapeX -= ShapeXdis;
                    this.ShapeY -= ShapeYdis;
                }
                else
                {
                    this.ShapeX -= GridShapeXdis;
                    this.ShapeY -= GridShapeYdis;
                }

                // A level or upright line has zero extent on one axis, so each side is raised to
                // at least LineWidth and grown equally about the line. Width 100, height 0 and
                // LineWidth 10 reduce ShapeY by 5 and set ShapeHeight to 10.
                if (ShapeWidth < LineWidth)
                {
                    this.ShapeX -= (LineWidth - ShapeWidth) / 2;
                    this.ShapeWidth = LineWidth;
                }
                if (ShapeHeight < LineWidth)
                {

                    this.ShapeY -= (LineWidth - ShapeHeight) / 2;
                    this.ShapeHeight = LineWidth;
                }

                //更新的时候，重绘渲染路径
                this.Shape.shapeStyle.RenderPath = null;
                // When a rotation animation is set, each scale factor is capped so that half the
                // side times the factor is at most 500. ShapeWidth 400 with PlayRotateX 3 gives
                // 600, so PlayRotateX becomes 1000 / 400 = 2.5 and the product becomes 500.
                if (Shape.shapeStyle.IsPlayRotate)
                {
                    //避免执行旋转动画超出画面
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

                // Outside a drag, the thumbs move to the edges of the new size, each keeping
                // whether it is the left or top one. HorizontalOrVertical holds the class set by
                // the last CalculateShapeSlope.
                double tempTopThumb1 = Canvas.GetTop(Thumb1);
                double tempLeftThumb1 = Canvas.GetLeft(Thumb1);
                double tempTopThumb2 = Canvas.GetTop(Thumb2);
                double tempLeftThumb2 = Canvas.GetLeft(Thumb2);
                // A level line follows only width changes: its ends go to 0 and to the new width,
                // and the shape height is pinned to LineWidth.
                if (HorizontalOrVertical == 0)//水平
                {
                    if (e.WidthChanged)
                    {
                        Canvas.SetTop(Thumb1, tempTopThumb1);
                        Canvas.SetLeft(Thumb1, tempLeftThumb1 < tempLeftThumb2 ? 0 : e.NewSize.Width);

                        Canvas.SetTop(Thumb2, tempTopThumb2);
                        Canvas.SetLeft(Thumb2, tempLeftThumb1 < tempLeftThumb2 ? e.NewSize.Width : 0);
                    }
                    ShapeHeight = LineWidth;
                }
                else if (HorizontalOrVertical == 1)//垂直
                {
                    // An upright line follows height changes in the same way, and the width is
                    // pinned to LineWidth.
                    if (e.HeightChanged)
                    {
                        Canvas.SetTop(Thumb1, tempTopThumb1 < tempTopThumb2 ? 0 : e.NewSize.Height);
                        Canvas.SetLeft(Thumb1, tempLeftThumb1);

                        Canvas.SetTop(Thumb2, tempTopThumb1 < tempTopThumb2 ? e.NewSize.Height : 0);
                        Canvas.SetLeft(Thumb2, tempLeftThumb2);
                    }
                    ShapeWidth = LineWidth;

                }
                else //倾斜
                {
                    // A slanted line is stretched to the new box's corners, with thumb order on
                    // each axis deciding which corner each thumb takes. A thumb1 above and left of
                    // thumb2 goes to (0,0) and thumb2 to (width,height).
                    if (tempTopThumb1 < tempTopThumb2)
                    {
                        Canvas.SetTop(Thumb1, 0);
                        Canvas.SetTop(Thumb2, e.NewSize.Height);
                    }
                    else
                    {
                        Canvas.SetTop(Thumb2, 0);
                        Canvas.SetTop(Thumb1, e.NewSize.Height);
                    }
                    if (tempLeftThumb1 < tempLeftThumb2)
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
                // Recentres the thumbs and redraws the shaft; a 200 by 100 box from the slanted
                // case gives thumbs at (-100,-50) and (100,50).
                ResetPositionAndLength();
                DrawWideArrowPolyNew(Canvas.GetLeft(Thumb1), Canvas.GetTop(Thumb1), Canvas.GetLeft(Thumb2), Canvas.GetTop(Thumb2));

            }

            this.CalculateShapeSlope();
            MessengerHelper.Send(QuickToolEvent.RefreshGraghicAlignment);
        }

        /// <summary>
        /// Sets HorizontalOrVertical to 1 when both thumbs share a left position, 0 when they share
        /// a top, and 2 otherwise. Coincident thumbs count as 1 because the left test runs first.
        /// Exact equality can occur because ThumbDragMove snaps near-level and near-upright lines
        /// to the same coordinate.
        /// </summary>
        public void CalculateShapeSlope()
        {
            if (Canvas.GetLeft(Thumb1) == Canvas.GetLeft(Thumb2))
            {
                HorizontalOrVertical = 1;
            }
            else if (Canvas.GetTop(Thumb1) == Canvas.GetTop(Thumb2))
            {
                HorizontalOrVertical = 0;
            }
            else
            {
                HorizontalOrVertical = 2;
            }
            GraphicEditorVM.Instance.RaiseProperty();
            GraphicEditorVM.Instance.Refresh();
        }

        /// <summary>
        /// Touch drags feed the same per-step handler as mouse drags, using the translation since
        /// the last manipulation event.
        /// </summary>
        private void Thumb_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            ThumbDragMove(sender, e.DeltaManipulation.Translation.X, e.DeltaManipulation.Translation.Y);
        }

        /// <summary>
        /// Moves the dragged thumb by one step and snaps it level or upright with the other thumb
        /// when the two are close. It then recentres both thumbs and redraws the shaft and heads.
        /// </summary>
        private void ThumbDragMove(object sender, double horiChange, double vertiChange)
        {
            Thumb thumb = sender as Thumb;
            double numX = horiChange;
            double numY = vertiChange;
            //先考虑改变了的点
            double newY = Canvas.GetTop(thumb) + numY;
            double newX = Canvas.GetLeft(thumb) + numX;
            Canvas.SetTop(thumb, newY);
            Canvas.SetLeft(thumb, newX);

            //考虑其他点和改点的高度匹配
            Thumb otherThumb = thumb == Thumb1 ? Thumb2 : Thumb1;
            double otherY = Canvas.GetTop(otherThumb);
            double otherX = Canvas.GetLeft(otherThumb);

            // More than 40 pixels apart horizontally and under 10 vertically snaps the line level,
            // and the mirror test snaps it upright. numX and numY are corrected to the step
            // actually applied: a thumb at top 3 dragged by 2 lands at 5, snaps to the other
            // thumb's top of 0, and numY becomes 0 - 5 + 2 = -3.
            if (Math.Abs(newX - otherX) > 40 && Math.Abs(newY - otherY) < 10)
            {
                Canvas.SetTop(thumb, otherY);
                numY = otherY - newY + numY;
            }
            if (Math.Abs(newY - otherY) > 40 && Math.Abs(newX - otherX) < 10)
            {
                Canvas.SetLeft(thumb, otherX);
                numX = otherX - newX + numX;
            }
            // The guide line is shown from the unsnapped positions, while OffsetShapePos gets the
            // corrected step.
            ShapeLineAxisManager.ShowAxisLine(ref Line, newX, otherX, newY, otherY);

            this.OffsetShapePos = new Point(numX, numY);

            // Recentring must come before drawing, because the arrow angles and the shaft are read
            // from the thumbs' final canvas positions.
            ResetPositionAndLength();

            this.DrawWideArrowPoly(Canvas.GetLeft(Thumb1), Canvas.GetTop(Thumb1), Canvas.GetLeft(Thumb2), Canvas.GetTop(Thumb2), this.path_M.StrokeThickness, this.ArrowHeadAndTail);
        }

        #endregion
        // 阻止该控件在接收触控后产生的单击和鼠标事件，
        // 给另一个触控目标提供了通过单击或者移动鼠标来接收手势的机会
        private void Thumb_TouchDown(object sender, TouchEventArgs e)
        {
            e.Handled = true;
        }
        #endregion


        /// <summary>
        /// Step applied by the last ThumbDragMove after snapping, in canvas units.
        /// </summary>
        public static readonly DependencyProperty OffsetShapePosProperty = DependencyProperty.Register("OffsetShapePos", typeof(Point), typeof(GraphicArrowLine));

        public Point OffsetShapePos
        {
            get
            {
                return (Point)this.GetValue(GraphicArrowLine.OffsetShapePosProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.OffsetShapePosProperty, value);
            }
        }


        /// <summary>
        /// Smallest side that ShapeWidth and ShapeHeight may have after a drag, and the side a
        /// level or upright line is pinned to on resize.
        /// </summary>
        public static readonly DependencyProperty LineWidthProperty = DependencyProperty.Register("LineWidth", typeof(int), typeof(GraphicArrowLine));

        public int LineWidth
        {
            get
            {
                return (int)this.GetValue(GraphicArrowLine.LineWidthProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.LineWidthProperty, value);
            }
        }

        /// <summary>
        /// Half the line's horizontal extent: thumb1 sits at -EndPointX and thumb2 at +EndPointX.
        /// ResetPositionAndLength writes it back after every drag step and resize.
        /// </summary>
        public static readonly DependencyProperty EndPointXProperty = DependencyProperty.Register("EndPointX", typeof(double), typeof(GraphicArrowLine));

        public double EndPointX
        {
            get
            {
                return (double)this.GetValue(GraphicArrowLine.EndPointXProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.EndPointXProperty, value);
            }
        }

        /// <summary>
        /// Half the line's vertical extent, paired with EndPointX.
        /// </summary>
        public static readonly DependencyProperty EndPointYProperty = DependencyProperty.Register("EndPointY", typeof(double), typeof(GraphicArrowLine));

        public double EndPointY
        {
            get
            {
                return (double)this.GetValue(GraphicArrowLine.EndPointYProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.EndPointYProperty, value);
            }
        }


        /// <summary>
        /// Which ends carry heads: arrowBoth for both ends, arrowStartS or arrowStartP for one end
        /// chosen with ArrowOrientation, and any other value for none.
        /// </summary>
        public static readonly DependencyProperty ArrowHeadAndTailProperty = DependencyProperty.Register("ArrowHeadAndTail", typeof(LineArrowType), typeof(GraphicArrowLine));

        public LineArrowType ArrowHeadAndTail
        {
            get
            {
                return (LineArrowType)this.GetValue(GraphicArrowLine.ArrowHeadAndTailProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.ArrowHeadAndTailProperty, value);
            }
        }
        /// <summary>
        /// Consulted only for single-headed lines, to decide which thumb gets the head.
        /// </summary>
        public static readonly DependencyProperty ArrowOrientationProperty = DependencyProperty.Register("ArrowOrientation", typeof(LineArrowOrientationType), typeof(GraphicArrowLine));

        public LineArrowOrientationType ArrowOrientation
        {
            get
            {
                return (LineArrowOrientationType)this.GetValue(GraphicArrowLine.ArrowOrientationProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.ArrowOrientationProperty, value);
            }
        }
        /// <summary>
        /// Decides whether the thumb1 end of the shaft is pulled back, and the style of the thumb1
        /// head except in the right-side orientations.
        /// </summary>
        public static readonly DependencyProperty HeadArrowTypeProperty = DependencyProperty.Register("HeadArrowType", typeof(ArrowStyle), typeof(GraphicArrowLine));

        public ArrowStyle HeadArrowType
        {
            get
            {
                return (ArrowStyle)this.GetValue(GraphicArrowLine.HeadArrowTypeProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.HeadArrowTypeProperty, value);
            }
        }
        /// <summary>
        /// Decides whether the thumb2 end of the shaft is pulled back, and the style of the thumb2
        /// head except in the right-side orientations.
        /// </summary>
        public static readonly DependencyProperty TailArrowTypeProperty = DependencyProperty.Register("TailArrowType", typeof(ArrowStyle), typeof(GraphicArrowLine));

        public ArrowStyle TailArrowType
        {
            get
            {
                return (ArrowStyle)this.GetValue(GraphicArrowLine.TailArrowTypeProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.TailArrowTypeProperty, value);
            }
        }

        /// <summary>
        /// Left of the line's bounding box in the owning container's coordinates, as set at drag
        /// end and corrected in Grid_OnSizeChanged.
        /// </summary>
        public static readonly DependencyProperty ShapeXProperty = DependencyProperty.Register("ShapeX", typeof(double), typeof(GraphicArrowLine));

        public double ShapeX
        {
            get
            {
                return (double)this.GetValue(GraphicArrowLine.ShapeXProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.ShapeXProperty, value);
            }
        }

        public static readonly DependencyProperty ShapeYProperty = DependencyProperty.Register("ShapeY", typeof(double), typeof(GraphicArrowLine));

        public double ShapeY
        {
            get
            {
                return (double)this.GetValue(GraphicArrowLine.ShapeYProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.ShapeYProperty, value);
            }
        }
        /// <summary>
        /// Bounding box width. When it and ShapeHeight are both zero, DataTransform derives both
        /// from the thumbs.
        /// </summary>
        public static readonly DependencyProperty ShapeWidthProperty = DependencyProperty.Register("ShapeWidth", typeof(double), typeof(GraphicArrowLine));

        public double ShapeWidth
        {
            get
            {
                return (double)this.GetValue(GraphicArrowLine.ShapeWidthProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.ShapeWidthProperty, value);
            }
        }

        public static readonly DependencyProperty ShapeHeightProperty = DependencyProperty.Register("ShapeHeight", typeof(double), typeof(GraphicArrowLine));

        public double ShapeHeight
        {
            get
            {
                return (double)this.GetValue(GraphicArrowLine.ShapeHeightProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.ShapeHeightProperty, value);
            }
        }

        /// <summary>
        /// -1 for a free shape. Any other value names the group to refresh and makes the drag-end
        /// code measure against the GroupShapeList container.
        /// </summary>
        public static readonly DependencyProperty ShapeGroupIdProperty = DependencyProperty.Register("ShapeGroupId", typeof(int), typeof(GraphicArrowLine));

        public int ShapeGroupId
        {
            get
            {
                return (int)this.GetValue(GraphicArrowLine.ShapeGroupIdProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.ShapeGroupIdProperty, value);
            }
        }


        /// <summary>
        /// Shape model whose style is updated when the line is resized after a drag.
        /// </summary>
        public static readonly DependencyProperty ShapeProperty = DependencyProperty.Register("Shape", typeof(Shape), typeof(GraphicArrowLine));

        public Shape Shape
        {
            get
            {
                return (Shape)this.GetValue(GraphicArrowLine.ShapeProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.ShapeProperty, value);
            }
        }

        /// <summary>
        /// 0 for level, 1 for upright and 2 for slanted; set by CalculateShapeSlope and read by
        /// Grid_OnSizeChanged.
        /// </summary>
        public static readonly DependencyProperty HorizontalOrVerticalProperty = DependencyProperty.Register("HorizontalOrVertical", typeof(int), typeof(GraphicArrowLine));

        public int HorizontalOrVertical
        {
            get
            {
                return (int)this.GetValue(GraphicArrowLine.HorizontalOrVerticalProperty);
            }
            set
            {
                this.SetValue(GraphicArrowLine.HorizontalOrVerticalProperty, value);
            }
        }

        /// <summary>
        /// Half-length given on X to a line whose end values are both zero.
        /// </summary>
        private const int DEFAULTVALUE = 50;
        /// <summary>
        /// Distance by which the path_M2 copy of the shaft is pulled in at each end.
        /// </summary>
        private double radius = 6; //半径
        double ArrowLength = 20; //箭头长度
        double ArrowHeight = 2; //箭头最高点与最低点连线距离
        /// <summary>
        /// Canvas origin and grid centre in main-window coordinates, taken at the end of the last
        /// drag.
        /// </summary>
        private Point canvasStartPoint;
        private Point gridStartPoint;
        /// <summary>
        /// Set at drag end and cleared by the next grid size change.
        /// </summary>
        private bool ifChange;
    }
}
