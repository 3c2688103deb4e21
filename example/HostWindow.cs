// The editor host's part, and no more: it composes the graphic shape plug-in, puts the shapes it
// creates on a page with their views, its format panel and its right-click menu.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DalviTraManager.Prepare;

namespace DalviTra
{
    public class HostWindow : Window
    {
        private static readonly string[] GraphicNames =
        {
            "Line", "ArrowLine", "Rect", "Circle", "Arrow", "Circle_Arrow", "TriangleIscosceles",
            "TriangleRightAngled", "LadderType", "Parallelogram", "Ellipse",
        };

        /// <summary>
        /// The view's place on the page, each bound to the ShapeStyle member so named.
        /// </summary>
        private static readonly Dictionary<DependencyProperty, string> PlaceBindings = new Dictionary<DependencyProperty, string>
        {
            { Canvas.LeftProperty, "X" }, { Canvas.TopProperty, "Y" }, { WidthProperty, "Width" }, { HeightProperty, "Height" },
        };

        private readonly IShapeManager manager;
        private readonly UserControl formatPanel;
        private readonly Canvas page = new Canvas { Background = Brushes.White, ClipToBounds = true };
        private readonly Dictionary<Shape, FrameworkElement> views = new Dictionary<Shape, FrameworkElement>();

        [STAThread]
        public static void Main()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(GraphicShapeManager).Assembly));
            IShapeManager graphic = container.GetExportedValues<IShapeManager>("IShapeManager").First(m => m.ShapeType == ShapeType.Graphic);
            new Application().Run(new HostWindow(graphic));
        }

        public HostWindow(IShapeManager manager)
        {
            this.manager = manager;
            Title = "Graphic shapes";
            Width = 1100;
            Height = 700;
            ShapesEditParams.PrepareEditorVM = new PrepareEditorVM(this, page);
            ShapesEditParams.PrepareEditorVM.Shapes.CollectionChanged += Shapes_CollectionChanged;

            var buttons = new StackPanel();
            foreach (string name in GraphicNames)
            {
                var button = new Button { Content = name };
                button.Click += (sender, e) => AddShape(name);
                buttons.Children.Add(button);
            }
            formatPanel = ((IShapeAttribute)manager).CreateAttributeView("format");
            formatPanel.Width = 200;
            formatPanel.Visibility = Visibility.Collapsed;
            DockPanel.SetDock(buttons, Dock.Left);
            DockPanel.SetDock(formatPanel, Dock.Right);
            var layout = new DockPanel();
            layout.Children.Add(buttons);
            layout.Children.Add(formatPanel);
            layout.Children.Add(page);
            Content = layout;
        }

        private void AddShape(string name)
        {
            Shape shape = ((IShapeDropCreate)manager).CreateDefaultShape(new ShapeButton { shapeType = "Graphic " + name });
            // The host puts a new shape where it is dropped; here each one gets a cell of its own,
            // four to a row, wide enough for a 160 wide shape or a line's 50 to the left, and tall
            // enough for a 100 high bubble with its tail 50 below.
            int cell = ShapesEditParams.PrepareEditorVM.Shapes.Count % 12;
            shape.shapeStyle.X = 60 + 170 * (cell % 4);
            shape.shapeStyle.Y = 20 + 170 * (cell / 4);
            ShapesEditParams.PrepareEditorVM.AddNewShape(shape);
        }

        private void Shapes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (Shape shape in e.OldItems ?? new Shape[0])
            {
                page.Children.Remove(views[shape]);
                views.Remove(shape);
            }
            foreach (Shape shape in e.NewItems ?? new Shape[0])
            {
                FrameworkElement view = shape.extensionStyle is GraphicExtStyle ? CreateGraphicView(shape) : CreateGeometryView(shape);
                foreach (var binding in PlaceBindings)
                {
                    view.SetBinding(binding.Key, new Binding(binding.Value) { Source = shape.shapeStyle, Mode = BindingMode.TwoWay });
                }
                views.Add(shape, view);
                page.Children.Add(view);
            }
        }

        private FrameworkElement CreateGraphicView(Shape shape)
        {
            IShapeBaseVM vm = manager.CreateShapeVM();
            vm.Shape = shape;
            vm.ShapeType = ShapeType.Graphic;
            ((ShapeBaseVM)vm).OnDataLoaded();
            UserControl view = manager.CreateShapeView();
            view.DataContext = vm;
            // A transparent background lets a click anywhere in the frame select the shape.
            view.Background = Brushes.Transparent;
            view.PreviewMouseLeftButtonDown += (sender, e) =>
            {
                SelectShapeVMManager.SingleSelect(vm);
                ((IShapeAttribute)manager).ShowAttribute();
                bool isGraphicPage = EditorPage.ShownPage == EditorInstance<GraphicEditorVM>.Instance;
                formatPanel.Visibility = isGraphicPage ? Visibility.Visible : Visibility.Collapsed;
            };
            // Drawing a shape's picture is the host's part: here it fills the view, stretched.
            ((BaseVM)vm).PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "IfHasBackground")
                {
                    view.Background = new ImageBrush(new BitmapImage(new Uri(shape.TextRange.BackgroundImage))) { Stretch = Stretch.Fill };
                }
            };
            view.MouseRightButtonUp += (sender, e) => ShowMenu(vm);
            return view;
        }

        private void ShowMenu(IShapeBaseVM vm)
        {
            var rightMenu = (IShapeRightMenu)manager;
            var menu = new ContextMenu();
            foreach (MultiRightMenuModel item in rightMenu.GetMenuList(vm))
            {
                var menuItem = new MenuItem { Header = item.MenuType };
                menuItem.Click += (sender, e) => rightMenu.ExcuteMenu(vm, item.MenuType);
                menu.Items.Add(menuItem);
            }
            menu.IsOpen = menu.Items.Count > 0;
        }

        /// <summary>
        /// No manager here draws a shape made by ToGeometry: it shows as its path, with its border.
        /// </summary>
        private static FrameworkElement CreateGeometryView(Shape shape)
        {
            return new System.Windows.Shapes.Path
            {
                Data = Geometry.Parse(shape.shapeStyle.RenderPath),
                Stroke = (Brush)new BrushConverter().ConvertFromString(shape.shapeStyle.BorderColor ?? "#FF000000"),
                StrokeThickness = shape.shapeStyle.BorderThickness,
                StrokeDashArray = shape.shapeStyle.BorderDashArray == null ? null : DoubleCollection.Parse(shape.shapeStyle.BorderDashArray),
            };
        }
    }
}
