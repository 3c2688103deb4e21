// Stand-in for the editor host: the page being edited, its selection and its undo record.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DalviTraManager.Prepare;

namespace DalviTra
{
    public static class ShapesEditParams
    {
        public static PrepareEditorVM PrepareEditorVM { get; set; }
    }

    public static class SelectShapeVMManager
    {
        public static List<IShapeBaseVM> CurrentSelectShapeVMs { get; } = new List<IShapeBaseVM>();

        /// <summary>
        /// Selects this shape alone, tells the views with SelectShape and the shape's id, brings
        /// back the host's own page and refreshes the registered editor pages.
        /// </summary>
        public static void SingleSelect(IShapeBaseVM vm)
        {
            EditorPage.ShownPage = null;
            CurrentSelectShapeVMs.Clear();
            CurrentSelectShapeVMs.Add(vm);
            MessengerHelper.Send(PrepareEvents.SelectShape, vm.Shape.id);
            EditorPage.RaiseRegisteredPages();
        }

        public static void RefreshRect()
        {
            // The host redraws its selection frame here; this stand-in draws none.
        }
    }

    public static class ShapeAttachManager
    {
        public static void RefreshMovingRect()
        {
            // The host redraws the frame of the shapes being moved here; this stand-in draws none.
        }
    }

    public static class ShapeStyleChangeManager
    {
        /// <summary>
        /// The selected shapes' common line dash array; null when they differ or none is selected.
        /// </summary>
        public static string GetBorderBrushDashArray()
        {
            var dashArrays = SelectShapeVMManager.CurrentSelectShapeVMs.Select(vm => vm.Shape.shapeStyle.LineDashArray).Distinct().ToList();
            return dashArrays.Count == 1 ? dashArrays[0] : null;
        }

        public static void SetBorderBrushDashArray(string dashArray)
        {
            foreach (var vm in SelectShapeVMManager.CurrentSelectShapeVMs)
            {
                vm.Shape.shapeStyle.LineDashArray = dashArray;
            }
            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.ChangeShapeAttribute, "Style,LineDashArray");
        }
    }
}

namespace DalviTraManager.Prepare
{
    using DalviTra;

    /// <summary>
    /// The page: its shapes, the element that lays them out, the main window and the undo record.
    /// </summary>
    public class PrepareEditorVM
    {
        private readonly Window mainWindow;

        public PrepareEditorVM(Window mainWindow, UIElement shapeListContent)
        {
            this.mainWindow = mainWindow;
            PrepareEditorShapeListContent = shapeListContent;
        }

        public ObservableCollection<Shape> Shapes { get; } = new ObservableCollection<Shape>();

        /// <summary>
        /// The recorded undo actions, the newest on top, each with what it changed.
        /// </summary>
        public Stack<KeyValuePair<ActionType, string>> UndoActions { get; } = new Stack<KeyValuePair<ActionType, string>>();

        public UIElement PrepareEditorShapeListContent { get; private set; }

        public Window GetMainWindow()
        {
            return mainWindow;
        }

        public void AddAction(ActionType type, string detail = null)
        {
            UndoActions.Push(new KeyValuePair<ActionType, string>(type, detail));
        }

        /// <summary>
        /// Removes the selected shapes from the page; the selection is emptied unless it is kept.
        /// </summary>
        public void DeleteShape(bool addAction, bool keepSelection)
        {
            foreach (var vm in SelectShapeVMManager.CurrentSelectShapeVMs)
            {
                Shapes.Remove(vm.Shape);
            }
            if (addAction)
            {
                AddAction(ActionType.shape, "DeleteShape");
            }
            if (!keepSelection)
            {
                SelectShapeVMManager.CurrentSelectShapeVMs.Clear();
            }
        }

        public void AddNewShape(Shape shape)
        {
            Shapes.Add(shape);
        }
    }
}
