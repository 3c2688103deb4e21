/*
 * Handles the Graphic shape type for the editor and is exported through MEF under the contract
 * name "IShapeManager". It creates the view model, the view and the "format" attribute panel for
 * graphic shapes. It answers selection-based questions, such as whether the text editor or the
 * graphic editor panel applies, and lists the image resources a shape uses. Its right-click menu
 * is built from the shape's GraphicExtType and icon type. ExcuteMenu sends the chosen entry either
 * to ReplaceImage, which sets a compressed background image, or to ToGeometry, which computes an
 * equivalent line, circle or polygon, swaps it in for the selected shape and records an editor
 * action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    [Export("IShapeManager", typeof(DalviTra.IShapeManager))]
    public class GraphicShapeManager : IShapeManager, IShapeNeedTextEditor, IShapeDropCreate, IShapeRightMenu, IShapeAttribute
    {
        public ShapeType ShapeType
        {
            get { return ShapeType.Graphic; }
        }
        /// <summary>
        /// Collects the shape's own background image and, for each state in shapeStateList, the
        /// background image of the first text range of the first paragraph; other paragraphs and
        /// ranges are not read. Paths are not de-duplicated, and null rather than an empty list is
        /// returned when nothing is found.
        /// </summary>
        public List<string> GetUsedResources(Shape shape)
        {
            List<string> images = new List<string>();
            if (!string.IsNullOrEmpty(shape.TextRange.BackgroundImage))
            {
                images.Add(shape.TextRange.BackgroundImage);
            }
            if (shape.shapeStateList!=null && shape.shapeStateList.Count > 0)
            {
                foreach (var state in shape.shapeStateList)
                {
                    if (state.textParagraphs != null && state.textParagraphs.Count>0 && 
                        state.textParagraphs[0].textRangeList!=null && state.textParagraphs[0].textRangeList.Count>0 &&
                        !string.IsNullOrEmpty(state.textParagraphs[0].textRangeList[0].BackgroundImage)
                        )
                    {
                        images.Add(state.textParagraphs[0].textRangeList[0].BackgroundImage);
                    }
                }
            }

            if (images!=null && images.Count>0)
            {
                return images;
            }
            return null;
        }
        public bool IfNeedTextEditor
        {
            get
            {
                // Find returns null when no selected Graphic shape has a Line or ArrowLine style,
                // so the result is true only then and one selected line or arrow line makes it
                // false; an empty selection also gives true.
                return SelectShapeVMManager.CurrentSelectShapeVMs.Find(t =>
                {
                    if (t.ShapeType == ShapeType.Graphic)
                    {
                        GraphicExtStyle style = t.Shape.extensionStyle as GraphicExtStyle;
                        if (style != null)
                        {
                            return style.type == GraphicExtType.Line || style.type == GraphicExtType.ArrowLine;
                        }
                    }
                    return false;
                }) == null;
            }
        }
        public bool IfRichText
        {
            get
            {
                return true;
            }
        }
        public IShapeBaseVM CreateShapeVM()
        {
            return new GraphicShapeVM();
        }
        public UserControl CreateShapeView()
        {
            return new GraphicShapeView();
        }
        /// <summary>
        /// Only the "format" attribute type has a panel here; every other value, including null,
        /// gives null.
        /// </summary>
        public UserControl CreateAttributeView(string attributeType)
        {
            switch (attributeType)
            {
                case "format":
                    return new GraphicLineEditorView();
                default:
                    return null;
            }
        }
        /// <summary> 显示对应模块编辑页 </summary>
        /// <param name="type">可能为null，则为默认编辑</param>
        public void ShowAttribute(string type = null)
        {
            // The type argument is not read. The graphic editor is shown only when no selected
            // shape carries a GraphicExtStyle other than Line or ArrowLine; shapes without a
            // GraphicExtStyle do not block it, and unlike IfNeedTextEditor the ShapeType is not
            // checked. An empty selection also shows it.
            if (SelectShapeVMManager.CurrentSelectShapeVMs.Find(t =>
            {
                GraphicExtStyle style = t.Shape.extensionStyle as GraphicExtStyle;
                return style != null && style.type != GraphicExtType.Line && style.type != GraphicExtType.ArrowLine;
            }) == null)
            {
                EditorInstance<GraphicEditorVM>.Instance.Show(); 
            }
        }
        public bool IfSetLocation
        {
            get
            {
                return true;
            }
        }
        public Shape CreateDefaultShape(ShapeButton shapeButton)
        {
            // Passes the second space-separated word of shapeType to the factory, so a value "A B"
            // gives "B"; a value with no space makes the [1] index throw IndexOutOfRangeException.
            return ShapeFactory.GetGraphiShapeEvent(shapeButton.shapeType.Split(' ')[1]);
        }
        public List<MultiRightMenuModel> GetMenuList(IShapeBaseVM vm)
        {
            var backList = new List<MultiRightMenuModel>();
            GraphicExtStyle style = vm.Shape.extensionStyle as GraphicExtStyle;
            // flag decides whether the LocalImage entry is offered: it stays true for every type
            // except Rect, Circle, Line, ArrowLine and the Indent and Hexagon icons.
            bool flag = true;
            // style.type is read without a null check, so vm.Shape.extensionStyle must be a
            // GraphicExtStyle here.
            switch (style.type)
            {
                case GraphicExtType.Rect:
                    flag = false;
                    break;
                case GraphicExtType.Circle:
                    flag = false;
                    break;
                case GraphicExtType.Line:
                    flag = false;
                    break;
                case GraphicExtType.ArrowLine:
                    flag = false;
                    break;
                case GraphicExtType.Icon:
                    switch (style.IconType)
                    {
                        case GraphicIconType.Indent:
                        case GraphicIconType.Hexagon:
                            flag = false;
                            break;
                    }
                    break;
            }
            if (flag)
            {
                backList.Add(MultiRightMenuModel.LocalImage);
            }      
            // The ToGeometry entry is offered for Line, LadderType, Parallelogram and the
            // Pentagon, Diamond, Trapezoidal, RightTriangle and Parallelogram icons, each of which
            // has a conversion case in ToGeometry below.
            switch (style.type)
            {
                case GraphicExtType.Line:
                    backList.Add(MultiRightMenuModel.ToGeometry);
                    break;
                case GraphicExtType.LadderType:
                    backList.Add(MultiRightMenuModel.ToGeometry);
                    break;
                case GraphicExtType.Parallelogram:
                    backList.Add(MultiRightMenuModel.ToGeometry);
                    break;
                case GraphicExtType.Icon:
                    switch (style.IconType)
                    {
                        case GraphicIconType.Pentagon:
                        case GraphicIconType.Diamond:
                        case GraphicIconType.Trapezoidal:
                        case GraphicIconType.RightTriangle:
                        case GraphicIconType.Parallelogram:
                            backList.Add(MultiRightMenuModel.ToGeometry);
                            break;
                        // Ellipse qualifies only when width equals height, since ToGeometry turns
                        // it into a circle whose radius comes from the width alone.
                        case GraphicIconType.Ellipse:
                            // 若是圆的话
                            if (vm.Shape.shapeStyle.Width == vm.Shape.shapeStyle.Height)
                            {
                                backList.Add(MultiRightMenuModel.ToGeometry);
                            }
                            break;
                    }
                    break;
            }
            return backList;
        }
        public void ExcuteMenu(IShapeBaseVM vm, RightMenuType type)
        {
            // Menu types other than ReplaceImage and ToGeometry are ignored.
            switch (type)
            {
                case RightMenuType.ReplaceImage:
                    ReplaceImage(vm);
                    break;
                case RightMenuType.ToGeometry:
                    ToGeometry(vm);
                    break;
            }
        }
        private void ReplaceImage(IShapeBaseVM vm)
        {
            // The file is compressed before it is stored. The edit action is recorded only when
            // compression gives a file.
            string bgPicPath = FileManager.ImportFileByType(FileManager.LocalFileType.Picture, false);

            // An empty import path, like an empty compression result below, leaves the shape
            // unchanged.
            if (!string.IsNullOrEmpty(bgPicPath))
            {
                string newBgPicPath = ImageCompressHelper.CompressImageFileToPresentation(bgPicPath);
                if (!string.IsNullOrEmpty(newBgPicPath))
                {
                    // The text fills are replaced by a single stop of fully transparent white
                    // (alpha 00), and the image stretch mode is set to 拉伸 (stretch).
                    var textColors = new System.Collections.ObjectModel.ObservableCollection<GradualColor>();
                    GradualColor colors = new GradualColor { GradualChangeColor = "#00FFFFFF", GradualChangeColorAngle = 0f };
                    textColors.Add(colors);
                    vm.Shape.TextRange.TextFillColors = textColors;

                    vm.Shape.TextRange.BackgroundImage = newBgPicPath;
                    vm.Shape.TextRange.BackgroundStretch = "拉伸";

                    (vm as BaseVM).RaisePropertyChanged("IfHasBackground");
                    // The action text names both touched properties, Style and BackGroundImage, in
                    // one comma-separated string.
                    ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ChangeShapeAttribute, "Style,BackGroundImage");
                }
            }
        }

        private void ToGeometry(IShapeBaseVM currentVm)
        {
            // currentVm is made the only selection before the DeleteShape and AddNewShape calls
            // near the end, which are given no reference to it.
            SelectShapeVMManager.SingleSelect(currentVm);

            Shape shape = null;
            // isCopyFill is set only for Line: a line keeps its colour, dash pattern and width in
            // TextRange.TextBackgroundColor, LineDashArray and TextRange.FontSize, and these are
            // copied into the new shape's border.
            bool isCopyFill = false;
            if (currentVm.ShapeType == ShapeType.Graphic)
            {
                var gs = currentVm.Shape.extensionStyle as GraphicExtStyle;
                if (gs != null)
                {
                    // For lines, controlPointScaleX/Y hold the end point's offset from the shape
                    // centre, and the begin point uses the mirrored offset.
                    double beginX = gs.controlPointScaleX;
                    double beginY = gs.controlPointScaleY;
                    double width = currentVm.Shape.shapeStyle.Width;
                    double height = currentVm.Shape.shapeStyle.Height;

                    switch (gs.type)
                    {
                        case GraphicExtType.Line:
                        {
                            isCopyFill = true;
                            // With centre (100, 50) and offsets (30, -10), endPoint is (130, 40)
                            // and beginPoint (70, 60); no swap is needed then, and in general the
                            // swap keeps endPoint as the point with the larger X.
                            Point endPoint = new Point(beginX + currentVm.Shape.shapeStyle.CenterX,
                                beginY + currentVm.Shape.shapeStyle.CenterY);
                            Point beginPoint = new Point(-beginX + currentVm.Shape.shapeStyle.CenterX,
                                -beginY + currentVm.Shape.shapeStyle.CenterY);
                            if (endPoint.X < beginPoint.X)
                            {
                                var temp = endPoint;
                                endPoint = beginPoint;
                                beginPoint = temp;
                            }
                            // The width passed to the factory is TextRange.FontSize, the same
                            // property the line views bind as LineWidth.
                            shape = ShapeFactory.GeometryLine(endPoint, beginPoint, currentVm.Shape.TextRange.FontSize);
                        }
                            break;
                        case GraphicExtType.LadderType:
                        {
                            var s1 = currentVm.Shape.extensionStyle as GraphicExtStyle;
                            if (s1 == null)
                                break;
                            var leftPoint = s1.LadderTypeLeftPoint;
                            // delta insets both top corners: width 200 and LadderTypeLeftPoint.X
                            // 0.4 give delta 40, so the top edge runs from 40 to 160 while the
                            // bottom spans 0 to 200. The points are local, and the shape's X and Y
                            // are passed as the offset.
                            double delta = width / 2d * leftPoint.X;
                            // 计算4个点位置,可以根据偏移画出梯形
                            shape = ShapeFactory.GeometryPolygon(new List<Point>
                                {
                                    new Point(delta, 0),
                                    new Point(width - delta, 0),
                                    new Point(width, height),
                                    new Point(0, height),
                                }, currentVm.Shape.shapeStyle.X,
                                currentVm.Shape.shapeStyle.Y);
                        }
                            break;
                        case GraphicExtType.Parallelogram:
                        {
                            var s1 = currentVm.Shape.extensionStyle as GraphicExtStyle;
                            if (s1 == null)
                                break;
                            var topPoint = s1.ParallelogramTopPoint;
                            // A top point X within 0.01 of 0.3 selects a fixed 60-degree slant,
                            // delta = height / tan(60°), so height 100 gives about 57.7. Any other
                            // value scales delta from the width; for example, width 200 and X 0.25
                            // give 50.
                            if (Math.Abs(topPoint.X - 0.3) < 0.01)
                            {
                                var tan = Math.Tan(Math.PI / 3);
                                double delta = height / tan;
                                // Both branches build the same outline: the top edge runs from
                                // delta to width and the bottom edge from 0 to width - delta, so
                                // the left side leans right by delta.
                                shape = ShapeFactory.GeometryPolygon(new List<Point>
                                {
                                    new Point(delta, 0),
                                    new Point( width , 0),
                                    new Point( width - delta, height),
                                    new Point(0, height),
                                }, currentVm.Shape.shapeStyle.X,
                                    currentVm.Shape.shapeStyle.Y);
                            }
                            else
                            {
                                double delta = width * topPoint.X;
                                shape = ShapeFactory.GeometryPolygon(new List<Point>
                                {
                                    new Point(delta, 0),
                                    new Point( width , 0),
                                    new Point( width - delta, height),
                                    new Point(0, height),
                                }, currentVm.Shape.shapeStyle.X,
                                    currentVm.Shape.shapeStyle.Y);
                            }
                        }
                            break;
                        case GraphicExtType.Icon:
                        {
                            switch (gs.IconType)
                            {
                                case GraphicIconType.Ellipse:
                                    // The circle is centred on the box in page coordinates with
                                    // radius width / 2; height is not used.
                                    shape = ShapeFactory.GeometryCircle(new Point(width / 2d + currentVm.Shape.shapeStyle.X,
                                            height / 2d + currentVm.Shape.shapeStyle.Y), width / 2d,
                                        360);
                                    break;
                                case GraphicIconType.Pentagon:
                                {
                                    // w is a vertical distance (the y of the two side vertices)
                                    // and h a horizontal inset of the two bottom vertices, both
                                    // fixed fractions of the box; width 200 and height 100 give w
                                    // ≈ 38.1 and h ≈ 38.6.
                                    var wPercent = 0.38122;
                                    var hPercent = 0.38583;
                                    // 计算5个点位置,可以根据偏移画出5变形
                                    double w = height*wPercent;
                                    double h = width*hPercent/2;
                                    shape = ShapeFactory.GeometryPolygon(new List<Point>
                                    {
                                        new Point( width / 2d, 0),
                                        new Point( width, w),
                                        new Point(width - h, height),
                                        new Point(h, height),
                                        new Point(0, w),
                                    }, currentVm.Shape.shapeStyle.X,
                                        currentVm.Shape.shapeStyle.Y);
                                    }
                                    break;
                                case GraphicIconType.RightTriangle:
                                {
                                    // The apex sits at the top centre and the base at y = height /
                                    // 2 · tan 60°, about 0.866 · height, so height 100 puts the
                                    // base at 86.6.
                                    var tan = Math.Tan(Math.PI / 3);
                                    shape = ShapeFactory.GeometryPolygon(new List<Point>
                                         {
                                             new Point( width / 2d, 0),
                                             new Point( width, height / 2d * tan),
                                             new Point( 0, height / 2d * tan),
                                         }, currentVm.Shape.shapeStyle.X,
                                         currentVm.Shape.shapeStyle.Y);
                                    }
                                    break;
                                case GraphicIconType.Parallelogram:
                                {
                                    // Three points are built here: the top-left, bottom-right and
                                    // bottom-left corners of the box.
                                    shape = ShapeFactory.GeometryPolygon(new List<Point>
                                         {
                                             new Point( 0, 0),
                                             new Point( width, height),
                                             new Point( 0, height),
                                         }, currentVm.Shape.shapeStyle.X,
                                         currentVm.Shape.shapeStyle.Y);
                                    }
                                    break;
                                case GraphicIconType.Diamond:
                                {
                                    // The diamond joins the midpoints of the four box edges.
                                    shape = ShapeFactory.GeometryPolygon(new List<Point>
                                         {
                                             new Point( width / 2d, 0),
                                             new Point( width, height / 2d),
                                             new Point( width / 2d, height),
                                             new Point(0, height / 2d),
                                         }, currentVm.Shape.shapeStyle.X,
                                         currentVm.Shape.shapeStyle.Y);
                                    }
                                    break;
                                case GraphicIconType.Trapezoidal:
                                {
                                    // The four box corners are used, giving a rectangle the size
                                    // of the shape.
                                    shape = ShapeFactory.GeometryPolygon(new List<Point>
                                         {
                                             new Point( 0, 0),
                                             new Point( width, 0),
                                             new Point( width, height),
                                             new Point(0, height),
                                         }, currentVm.Shape.shapeStyle.X,
                                         currentVm.Shape.shapeStyle.Y);
                                    }
                                    break;
                            }
                        }
                            break;
                    }

                    // shape stays null for types with no conversion case, such as Rect, Circle or
                    // ArrowLine, and for icon types not listed; in that case nothing is replaced.
                    if (shape != null)
                    {
                        // The new shape takes over the id and name, so it replaces the old one
                        // under the same identity.
                        shape.id = currentVm.Shape.id;
                        shape.name = currentVm.Shape.name;
                        if (isCopyFill)
                        {
                            shape.shapeStyle.BorderColor = currentVm.Shape.TextRange.TextBackgroundColor;
                            shape.shapeStyle.BorderDashArray = currentVm.Shape.shapeStyle.LineDashArray;
                            shape.shapeStyle.BorderThickness = currentVm.Shape.TextRange.FontSize;
                        }
                        else
                        {
                            // Non-line shapes carry over their border settings, and
                            // TextRange.TextBackgroundColor becomes the new shape's Background.
                            shape.shapeStyle.BorderColor = currentVm.Shape.shapeStyle.BorderColor;
                            shape.shapeStyle.BorderDashArray = currentVm.Shape.shapeStyle.BorderDashArray;
                            shape.shapeStyle.BorderThickness = currentVm.Shape.shapeStyle.BorderThickness;
                            shape.shapeStyle.Background = currentVm.Shape.TextRange.TextBackgroundColor;
                        }
                        // The old shape is deleted before the new one, which shares its id, is
                        // added.
                        ShapesEditParams.PrepareEditorVM.DeleteShape(false, false);
                        ShapesEditParams.PrepareEditorVM.AddNewShape(shape);
                    }
                }
            }
            // The ToGeometry action is added on every call, whether or not a shape was replaced.
            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ToGeometry, null);
        }
    }
}
