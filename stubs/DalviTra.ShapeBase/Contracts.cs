// Stand-in for the editor host: the contracts through which it calls a shape plug-in.
using System.Collections.Generic;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// A shape plug-in, exported under the contract name "IShapeManager".
    /// </summary>
    public interface IShapeManager
    {
        ShapeType ShapeType { get; }
        /// <summary>
        /// The files the shape refers to; null when there are none.
        /// </summary>
        List<string> GetUsedResources(Shape shape);
        IShapeBaseVM CreateShapeVM();
        UserControl CreateShapeView();
    }

    public interface IShapeNeedTextEditor
    {
        bool IfNeedTextEditor { get; }
        bool IfRichText { get; }
    }

    public interface IShapeDropCreate
    {
        bool IfSetLocation { get; }
        Shape CreateDefaultShape(ShapeButton shapeButton);
    }

    public interface IShapeRightMenu
    {
        List<MultiRightMenuModel> GetMenuList(IShapeBaseVM vm);
        void ExcuteMenu(IShapeBaseVM vm, RightMenuType type);
    }

    public interface IShapeAttribute
    {
        UserControl CreateAttributeView(string attributeType);
        void ShowAttribute(string type = null);
    }

    public interface IShapeBaseVM
    {
        Shape Shape { get; set; }
        ShapeType ShapeType { get; set; }
    }

    /// <summary>
    /// A button of the shape bar; shapeType reads "manager name", e.g. "Graphic Line".
    /// </summary>
    public class ShapeButton
    {
        public string shapeType { get; set; }
    }

    public class MultiRightMenuModel
    {
        public static readonly MultiRightMenuModel LocalImage = new MultiRightMenuModel(RightMenuType.ReplaceImage);
        public static readonly MultiRightMenuModel ToGeometry = new MultiRightMenuModel(RightMenuType.ToGeometry);

        private MultiRightMenuModel(RightMenuType menuType)
        {
            MenuType = menuType;
        }

        public RightMenuType MenuType { get; private set; }
    }

    public class MsgBase
    {
        public object data { get; set; }
    }
}
