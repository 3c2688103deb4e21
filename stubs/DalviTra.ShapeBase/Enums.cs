// Stand-in for the editor host: the enumerations the graphic plug-in uses, with the names it uses.
namespace DalviTra
{
    public enum ShapeType
    {
        Graphic,
    }

    public enum GraphicExtType
    {
        Line,
        ArrowLine,
        Rect,
        Circle,
        Arrow,
        Circle_Arrow,
        TriangleIscosceles,
        TriangleRightAngled,
        LadderType,
        Parallelogram,
        Icon,
        Sign,
        Symbol,
        FrameTop,
        公式编辑器,
        文本标签,
        图像标注,
        图示化,
    }

    public enum GraphicIconType
    {
        Rectangle,
        RightTriangle,
        Triangle,
        FiveStarGraphic,
        Circle,
        Plastic,
        Cylinder,
        HalfCylinder,
        Pentagon,
        Parallelogram,
        Barrel,
        Trapezoid,
        LShape,
        RightArrow,
        Pie,
        Cube,
        Arrow,
        Arc,
        Ellipse,
        Oval,
        BluntTriangle,
        Indent,
        Hexagon,
        Diamond,
        Trapezoidal,
    }

    /// <summary>
    /// A line's slope, as stored in ShapeStyle.HorizontalOrVertical.
    /// </summary>
    public enum GraphicLinkStyle
    {
        Horizontal = 0,
        Vertical = 1,
        Tilt = 2,
    }

    public enum ActionType
    {
        shape,
        Size,
        ShapeChange,
        extension,
        ChangeShapeAttribute,
        ToGeometry,
    }

    public enum RightMenuType
    {
        ReplaceImage,
        ToGeometry,
    }

    public enum PrepareEvents
    {
        SelectShape,
        RefreshShape,
        RefreshGroupShape,
        reset_global_param,
        SetGraphicLineLength,
        on_right_select_shape_group,
        quick_tool_show_operater_cell,
        MacroAttributeChange,
    }
}

namespace DalviTraManager
{
    public enum QuickToolEvent
    {
        RefreshGraghicAlignment,
        IconCheckRefresh,
    }
}

namespace DalviTraModel.Param
{
    public enum LineArrowType
    {
        arrowStartS,
        arrowStartP,
        arrowBoth,
    }

    public enum LineArrowOrientationType
    {
        LeftSPoint,
        TopSPoint,
        TopPPoint,
        TopLeftPostion,
        BottomLeftPostion,
        BottomRightPostion,
        RightSPostion,
        RightTPostion,
    }

    public enum ArrowStyle
    {
        OpenAirArrow,
        BlackTriangle,
        BlackRound,
    }
}
