/*
 * Provides view-model behavior for graphic shapes. It picks an icon glyph from the shape's icon
 * type, shifts sign and symbol shapes by a rotated offset, and sets drag-thumb visibility, minimum
 * size and a default render path after loading. Apart from SmartIcon, the members write straight
 * into the Shape's shapeStyle, so their effects land on the model itself. OnDataLoaded runs the
 * base load first and then adjusts visibility and geometry. Each assignment to OffsetShape moves
 * the shape again.
 */
using GalaSoft.MvvmLight;
using System;
using System.Windows;

namespace DalviTra
{
    public class GraphicShapeVM : ShapeBaseVM
    {
        /// <summary>
        /// Last offset assigned through OffsetShape; TransformValue reads it to move the shape.
        /// </summary>
        private Point offsetShape;
        /// <summary>
        /// 获取智能图标
        /// </summary>
        public override string SmartIcon
        {
            get
            {
                // The `as` cast means a missing extension style, or one of another type, falls
                // through to the fallback glyph below instead of throwing.
                GraphicExtStyle extStyle = this.Shape.extensionStyle as GraphicExtStyle;
                if (extStyle != null)
                {
                    switch (extStyle.IconType)
                    {
                        case GraphicIconType.Rectangle:
                            return "\uE65C";
                        case GraphicIconType.RightTriangle:
                            return "\uE65D";
                        case GraphicIconType.Triangle:
                            return "\uE65B";
                        case GraphicIconType.FiveStarGraphic:
                            return "\uE66A";
                        case GraphicIconType.Circle:
                            return "\uE662";
                        case GraphicIconType.Plastic:
                            return "\uE669";
                        case GraphicIconType.Cylinder:
                            return "\uE661";
                        case GraphicIconType.HalfCylinder:
                            return "\uE67B";
                        case GraphicIconType.Pentagon:
                            return "\uE678";
                        case GraphicIconType.Parallelogram:
                            return "\uE67C";
                        case GraphicIconType.Barrel:
                            return "\uE663";
                        case GraphicIconType.Trapezoid:
                            return "\uE684";
                        case GraphicIconType.LShape:
                            return "\uE66C";
                        case GraphicIconType.RightArrow:
                            return "\uE67A";
                        case GraphicIconType.Pie:
                            return "\uE66E";
                        case GraphicIconType.Cube:
                            return "\uE680";
                        case GraphicIconType.Arrow:
                            return "\uE67E";
                        case GraphicIconType.Arc:
                            return "\uE685";
                        // Ellipse and Oval share one glyph.
                        case GraphicIconType.Ellipse:
                        case GraphicIconType.Oval:
                            return "\uE66B";
                        case GraphicIconType.BluntTriangle:
                            return "\uE6E4";
                        // Icon types without a case get the same glyph as a shape with no graphic
                        // extension style.
                        default:
                            return "\uE68B";
                    }
                }
                return "\uE68B";
            }
        }

        /// <summary>
        /// 图形左上角偏移
        /// </summary>
        public Point OffsetShape
        {
            get { return offsetShape; }
            set
            {
                // The field is stored before TransformValue runs, because TransformValue reads the
                // field, not the setter's argument.
                offsetShape = value;
                // The shift adds to X and Y each time, so assigning the same offset twice moves
                // the shape twice.
                TransformValue();
            }
        }

        /// <summary>
        /// 图形左上角偏移
        /// </summary>
        private void TransformValue()
        {
            // A null extension style skips the shift. The direct cast means a non-null style of
            // another type throws here.
            var extStyle = (GraphicExtStyle)this.Shape.extensionStyle;
            if (extStyle != null)
            {
                // Only sign and symbol shapes are moved; other graphic types keep their position
                // even though the offset is stored.
                if (extStyle.type == GraphicExtType.Sign || extStyle.type == GraphicExtType.Symbol)
                {
                    double rotation = this.Shape.shapeStyle.Rotation;
                    // Rotates half the offset by the shape's rotation, after converting degrees to
                    // radians. Example: offset (10, 0) at rotation 90 gives xOffset ≈ 0 and
                    // yOffset = 5.
                    double xOffset = this.offsetShape.X / 2 * Math.Cos(rotation / 180 * Math.PI) - this.offsetShape.Y / 2 * Math.Sin(rotation / 180 * Math.PI);
                    double yOffset = this.offsetShape.X / 2 *  Math.Sin(rotation / 180 * Math.PI) + this.offsetShape.Y / 2 * Math.Cos(rotation / 180 * Math.PI);
                    // The rotated offset is scaled by ScaleRatio before it is added. With
                    // ScaleRatio 2, the example above adds 10 to Y and about 0 to X.
                    this.Shape.shapeStyle.X += double.Parse(xOffset.ToString()) * this.Shape.shapeStyle.ScaleRatio;
                    this.Shape.shapeStyle.Y += double.Parse(yOffset.ToString()) * this.Shape.shapeStyle.ScaleRatio;
                }
            }
        }

        /// <summary>
        /// 数据加载后，基于图形类型进行拖拽点初始化
        /// </summary>
        public override void OnDataLoaded()
        {
            // The base load runs first, so the thumb settings below override whatever it set.
            base.OnDataLoaded();
            var extStyle = (GraphicExtStyle)this.Shape.extensionStyle;
            if (extStyle != null)
            {
                // Thumbs 1 to 9 are reset to visible so each type below starts from all visible;
                // index 0 is never touched here. Types that match no branch keep all nine visible.
                this.ThumbVisibilities[1] = Visibility.Visible;
                this.ThumbVisibilities[2] = Visibility.Visible;
                this.ThumbVisibilities[3] = Visibility.Visible;
                this.ThumbVisibilities[4] = Visibility.Visible;
                this.ThumbVisibilities[5] = Visibility.Visible;
                this.ThumbVisibilities[6] = Visibility.Visible;
                this.ThumbVisibilities[7] = Visibility.Visible;
                this.ThumbVisibilities[8] = Visibility.Visible;
                this.ThumbVisibilities[9] = Visibility.Visible;
                // Sign and symbol shapes hide every thumb from 1 to 9, so they cannot be resized
                // by dragging.
                if (extStyle.type == GraphicExtType.Sign || extStyle.type == GraphicExtType.Symbol)
                {
                    this.ThumbVisibilities[1] = Visibility.Hidden;
                    this.ThumbVisibilities[2] = Visibility.Hidden;
                    this.ThumbVisibilities[3] = Visibility.Hidden;
                    this.ThumbVisibilities[4] = Visibility.Hidden;
                    this.ThumbVisibilities[5] = Visibility.Hidden;
                    this.ThumbVisibilities[6] = Visibility.Hidden;
                    this.ThumbVisibilities[7] = Visibility.Hidden;
                    this.ThumbVisibilities[8] = Visibility.Hidden;
                    this.ThumbVisibilities[9] = Visibility.Hidden;
                    //加载时判断Shape大小小于符号文本大小则设置为文本大小
                    if (this.Shape.shapeStyle.Width < this.Shape.TextRange.FontSize)
                    {
                        // Grows the width to the font size while keeping the center fixed.
                        // Example: width 10 and font size 16 move X left by 3 and set width to 16.
                        // Height is handled the same way below.
                        this.Shape.shapeStyle.X -= (this.Shape.TextRange.FontSize - this.Shape.shapeStyle.Width) / 2;
                        this.Shape.shapeStyle.Width = (double)this.Shape.TextRange.FontSize;
                    }
                    if (this.Shape.shapeStyle.Height < this.Shape.TextRange.FontSize)
                    {
                        this.Shape.shapeStyle.Y -= (this.Shape.TextRange.FontSize - this.Shape.shapeStyle.Height) / 2;
                        this.Shape.shapeStyle.Height = (double)this.Shape.TextRange.FontSize;
                    }
                    // A render path is built only when none is stored, so a loaded path is kept as
                    // it is.
                    if (string.IsNullOrEmpty(this.Shape.shapeStyle.RenderPath))
                    {
                        this.Shape.shapeStyle.RenderPath = DrawShapePath.DrawLinePath(this.Shape);
                    }
                }
                else if (extStyle.type == GraphicExtType.公式编辑器)
                {
                    // The 公式编辑器 type leaves thumbs 5, 6 and 7 visible.
                    this.ThumbVisibilities[1] = Visibility.Hidden;
                    this.ThumbVisibilities[2] = Visibility.Hidden;
                    this.ThumbVisibilities[3] = Visibility.Hidden;
                    this.ThumbVisibilities[4] = Visibility.Hidden;
                    this.ThumbVisibilities[8] = Visibility.Hidden;
                    this.ThumbVisibilities[9] = Visibility.Hidden;
                }
                else if (extStyle.type == GraphicExtType.文本标签)
                {
                    // The 文本标签 type leaves only thumb 7 visible.
                    this.ThumbVisibilities[1] = Visibility.Hidden;
                    this.ThumbVisibilities[2] = Visibility.Hidden;
                    this.ThumbVisibilities[3] = Visibility.Hidden;
                    this.ThumbVisibilities[4] = Visibility.Hidden;
                    this.ThumbVisibilities[5] = Visibility.Hidden;
                    this.ThumbVisibilities[6] = Visibility.Hidden;
                    this.ThumbVisibilities[8] = Visibility.Hidden;
                    this.ThumbVisibilities[9] = Visibility.Hidden;
                }
                else if (extStyle.type == GraphicExtType.图像标注)
                {
                    // The 图像标注 type leaves thumbs 2, 5, 6 and 7 visible.
                    this.ThumbVisibilities[1] = Visibility.Hidden;
                    this.ThumbVisibilities[3] = Visibility.Hidden;
                    this.ThumbVisibilities[4] = Visibility.Hidden;
                    this.ThumbVisibilities[8] = Visibility.Hidden;
                    this.ThumbVisibilities[9] = Visibility.Hidden;
                }
                else if (extStyle.type == GraphicExtType.图示化)
                {
                    // The 图示化 type leaves thumbs 1, 5, 6, 7 and 8 visible.
                    this.ThumbVisibilities[2] = Visibility.Hidden;
                    this.ThumbVisibilities[3] = Visibility.Hidden;
                    this.ThumbVisibilities[4] = Visibility.Hidden;
                    this.ThumbVisibilities[9] = Visibility.Hidden;
                }
                else if (extStyle.IconType == GraphicIconType.Circle)
                {
                    // This circle branch is reached only when the type matched none of the
                    // branches above. The circle keeps all thumbs visible and gets a default path
                    // only if none is stored.
                    if (string.IsNullOrEmpty(this.Shape.shapeStyle.RenderPath))
                    {
                        this.Shape.shapeStyle.RenderPath = DrawShapePath.DrawCirclePath(this.Shape);
                    }
                }
            }
        }
    }
}
