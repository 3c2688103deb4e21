/*
 * Hosts the drawing element for one graphic shape and reuses those elements across views. When a
 * Grid in the template loads, a deferred callback fetches an element for the shape's
 * GraphicExtType and puts it in the grid; when the grid unloads, its first child is detached and
 * stored back. The store is a static dictionary of weak references keyed by type and shared by all
 * instances, and an element's Tag records its type so it can be filed on the way back. New
 * elements get bindings with relative paths, so a reused element follows whatever view model its
 * new parent supplies.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalviTra
{
    /// <summary>
    /// GraphicShapeView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphicShapeView : UserControl
    {
        public GraphicShapeView()
        {
            InitializeComponent();
        }


        private void GraphicBack_Loaded(object sender, RoutedEventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid != null)
            {
                // The callback is queued through DispatcherHelper and may run after the grid has
                // unloaded; the IsLoaded check stops an element from being attached to a grid no
                // longer in the tree.
                DispatcherHelper.BeginBackGroundInvoke(() =>
                {
                    if (!grid.IsLoaded)
                        return;

                    FrameworkElement element = null;
                    var vm = DataContext as IShapeBaseVM;
                    if (vm != null)
                    {
                        var type = vm.Shape.extensionStyle as GraphicExtStyle;
                        if (type != null)
                            element = GetCache(type.type);
                    }

                    // When no element is found, because there is no GraphicExtStyle or
                    // CreateNewView has no case for the type, the grid keeps its existing content.
                    if (element != null)
                    {
                        grid.Children.Clear();
                        grid.Children.Add(element);
                    }
                });
            }
        }

        /// <summary>
        /// Only the first child is returned to the pool; the cleared grid is filled again on its
        /// next Loaded.
        /// </summary>
        private void GraphicBack_Unloaded(object sender, RoutedEventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid != null && grid.Children.Count > 0)
            {
                FrameworkElement element = grid.Children[0] as FrameworkElement;
                // Clearing the grid detaches the element from its parent, which a WPF element
                // needs before it can be added to another grid.
                grid.Children.Clear();

                SaveCache(element);
            }
        }

        /// <summary>
        /// Per-type pools of spare elements; the weak references let unused elements be collected,
        /// and dead entries are dropped in GetCache.
        /// </summary>
        static Dictionary<GraphicExtType, List<WeakReference>> CacheDic = new Dictionary<GraphicExtType, List<WeakReference>>();

        private static void SaveCache(FrameworkElement view)
        {
            // Only elements whose Tag is a GraphicExtType, as set by CreateNewView, are pooled;
            // anything else is dropped.
            if (view != null && view.Tag != null)
            {
                object tag = view.Tag;
                if (tag is GraphicExtType)
                {
                    GraphicExtType type = (GraphicExtType)tag;
                    if (!CacheDic.ContainsKey(type))
                    {
                        CacheDic.Add(type, new List<WeakReference>());
                    }
                    CacheDic[type].Add(new WeakReference(view));
                }
            }
        }

        private static FrameworkElement GetCache(GraphicExtType gType)
        {
            // The pool list is created on first request even when a new element ends up being
            // returned.
            if (!CacheDic.ContainsKey(gType))
            {
                CacheDic.Add(gType, new List<WeakReference>());
            }
            var list = CacheDic[gType];
            // The increment clause i--, i++ leaves i unchanged, and each pass either returns or
            // removes list[i], so the loop always inspects index 0, discarding null or collected
            // entries until it finds a live element or the list is empty.
            for (int i = 0; i < list.Count; i--, i++)
            {
                if (list[i] != null && list[i].Target != null)
                {
                    FrameworkElement element = list[i].Target as FrameworkElement;
                    if (element != null)
                    {
                        // The element is taken out of the pool while in use, and
                        // GraphicBack_Unloaded puts it back.
                        list.RemoveAt(i);
                        return element;
                    }
                }
                list.RemoveAt(i);
            }

            // An empty pool falls through to a new element, which joins the pool only after its
            // first unload.
            return CreateNewView(gType);
        }

        /// <summary>
        /// Returns null for types without a case here, and GraphicBack_Loaded then leaves the grid
        /// as it is.
        /// </summary>
        private static FrameworkElement CreateNewView(GraphicExtType gType)
        {
            FrameworkElement element = null;

            switch (gType)
            {
                case GraphicExtType.Rect:
                    {
                        element = new GraphicRectDialogView();
                        // The bindings have no source, so they resolve against the element's
                        // inherited DataContext, the shape view model; a pooled element therefore
                        // rebinds to whichever shape's view it is placed in.
                        element.SetBinding(GraphicRectDialogView.EndPointXProperty,
                            new Binding("Shape.extensionStyle.controlPointScaleX") { Mode = BindingMode.TwoWay });

                        // Both control-point bindings are TwoWay, so values the element sets flow
                        // back to the extension style.
                        element.SetBinding(GraphicRectDialogView.EndPointYProperty,
                            new Binding("Shape.extensionStyle.controlPointScaleY") { Mode = BindingMode.TwoWay });
                        break;
                    }
                case GraphicExtType.Circle:
                    {
                        element = new GraphicCircleDialogView();
                        element.SetBinding(GraphicCircleDialogView.EndPointXProperty,
                            new Binding("Shape.extensionStyle.controlPointScaleX") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicCircleDialogView.EndPointYProperty,
                                new Binding("Shape.extensionStyle.controlPointScaleY") { Mode = BindingMode.TwoWay });
                        break;
                    }
                case GraphicExtType.Line:
                    {
                        element = new GraphicLineView();
                        // Shape and groupId use the default mode, while position, size, end point,
                        // line width, OffsetShape and HorizontalOrVertical are TwoWay, so changes
                        // made in the line view write back to the model.
                        element.SetBinding(GraphicLineView.ShapeProperty, new Binding("Shape"));
                        element.SetBinding(GraphicLineView.ShapeGroupIdProperty, new Binding("Shape.groupId"));

                        element.SetBinding(GraphicLineView.ShapeXProperty,
                            new Binding("Shape.shapeStyle.X") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicLineView.ShapeYProperty,
                            new Binding("Shape.shapeStyle.Y") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicLineView.ShapeWidthProperty,
                            new Binding("Shape.shapeStyle.Width") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicLineView.ShapeHeightProperty,
                            new Binding("Shape.shapeStyle.Height") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicLineView.EndPointXProperty,
                            new Binding("Shape.extensionStyle.controlPointScaleX") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicLineView.EndPointYProperty,
                            new Binding("Shape.extensionStyle.controlPointScaleY") { Mode = BindingMode.TwoWay });

                        // Line thickness lives in TextRange.FontSize, the same value
                        // GraphicShapeManager.ToGeometry uses as a line's width.
                        element.SetBinding(GraphicLineView.LineWidthProperty,
                            new Binding(@"Shape.TextRange.FontSize") { Mode = BindingMode.TwoWay });

                        // OffsetShape is a property of the view model itself, not of Shape.
                        element.SetBinding(GraphicLineView.OffsetShapePosProperty,
                            new Binding(@"OffsetShape") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicLineView.HorizontalOrVerticalProperty,
                            new Binding(@"Shape.shapeStyle.HorizontalOrVertical") { Mode = BindingMode.TwoWay });

                        break;
                    }


                case GraphicExtType.ArrowLine:
                    {
                        // The arrow line repeats the line bindings and adds the arrow head and
                        // tail settings from the extension style, bound without an explicit mode.
                        element = new GraphicArrowLine();
                        element.SetBinding(GraphicArrowLine.ShapeProperty, new Binding("Shape"));
                        element.SetBinding(GraphicArrowLine.ShapeGroupIdProperty, new Binding("Shape.groupId"));

                        element.SetBinding(GraphicArrowLine.ShapeXProperty,
                            new Binding("Shape.shapeStyle.X") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.ShapeYProperty,
                            new Binding("Shape.shapeStyle.Y") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.ShapeWidthProperty,
                            new Binding("Shape.shapeStyle.Width") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.ShapeHeightProperty,
                            new Binding("Shape.shapeStyle.Height") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.EndPointXProperty,
                            new Binding("Shape.extensionStyle.controlPointScaleX") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.EndPointYProperty,
                            new Binding("Shape.extensionStyle.controlPointScaleY") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.LineWidthProperty,
                            new Binding(@"Shape.TextRange.FontSize") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.OffsetShapePosProperty,
                            new Binding(@"OffsetShape") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.HorizontalOrVerticalProperty,
                            new Binding(@"Shape.shapeStyle.HorizontalOrVertical") { Mode = BindingMode.TwoWay });

                        element.SetBinding(GraphicArrowLine.ArrowHeadAndTailProperty,
                            new Binding(@"Shape.extensionStyle.LineArrowHeadAndTail"));

                        element.SetBinding(GraphicArrowLine.ArrowOrientationProperty,
                            new Binding(@"Shape.extensionStyle.LineArrowOrientation"));

                        element.SetBinding(GraphicArrowLine.HeadArrowTypeProperty,
                            new Binding(@"Shape.extensionStyle.ArrowHeadType"));

                        element.SetBinding(GraphicArrowLine.TailArrowTypeProperty,
                            new Binding(@"Shape.extensionStyle.ArrowTailType"));

                        break;
                    }
                // Arrow, Circle_Arrow and the two triangle types get an element with no bindings
                // set here.
                case GraphicExtType.Arrow:
                    {
                        element = new GraphicRectView();
                        break;
                    }
                case GraphicExtType.Circle_Arrow:
                    {
                        element = new GraphicCircleView();
                        break;
                    }
                case GraphicExtType.TriangleIscosceles:
                    {
                        element = new GraphicTriangleIsoscelesView();
                        break;
                    }
                case GraphicExtType.TriangleRightAngled:
                    {
                        element = new GraphicTriangleRightAngledView();
                        break;
                    }
                case GraphicExtType.LadderType:
                    {
                        element = new GraphicLadderTypeView();
                        // Ladder and parallelogram elements read IsUseBorder and, explicitly one
                        // way, BorderThickness, so the element never writes thickness back.
                        element.SetBinding(GraphicLadderTypeView.IsUseBorderProperty,
                            new Binding("Shape.shapeStyle.IsUseBorder"));
                        element.SetBinding(GraphicLadderTypeView.OneWayStrokeThicknessProperty,
                            new Binding("Shape.shapeStyle.BorderThickness")
                            {Mode = BindingMode.OneWay});
                        break;
                    }
                case GraphicExtType.Parallelogram:
                    {
                        element = new GraphicParallelogramView();
                        element.SetBinding(GraphicParallelogramView.IsUseBorderProperty,
                            new Binding("Shape.shapeStyle.IsUseBorder"));
                        element.SetBinding(GraphicParallelogramView.OneWayStrokeThicknessProperty,
                            new Binding("Shape.shapeStyle.BorderThickness")
                            {Mode = BindingMode.OneWay});
                        break;
                    }
                case GraphicExtType.Icon:
                    {
                        element = new GraphicIconView();
                        break;
                    }
            }

            // The Tag stores the type so SaveCache can file the element in the right pool on
            // unload.
            if (element!=null)
            {
                element.Tag = gType;
            }

            return element;
        }

    }
}
