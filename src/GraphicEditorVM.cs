/*
 * Backs the graphic-shape attribute panel by reading and writing the shapes in
 * SelectShapeVMManager.CurrentSelectShapeVMs rather than stored values, so each getter recomputes
 * on every read and falls back to a fixed value when the selected shapes disagree. Setters apply a
 * value to the selected shapes (directly, through ShapeStyleChangeManager, or by sending one
 * SetGraphicLineLength message per shape), record an undo action through
 * ShapesEditParams.PrepareEditorVM.AddAction, and raise notifications. After a selection change,
 * RaiseProperty works out which size inputs are enabled and visible, then calls Refresh so bound
 * controls query the new selection.
 */
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DalviTra
{
    public class GraphicEditorVM : EditorInstance<GraphicEditorVM>
    {
        #region 绑定属性
        /// <summary>
        /// Starts as BorderLinesPicker.BorderBrushStyleList; SelectedIndexBorderBrushType indexes
        /// into whatever collection this holds.
        /// </summary>
        private ObservableCollection<BorderLine> borderBrushTypes = BorderLinesPicker.BorderBrushStyleList;

        public ObservableCollection<BorderLine> BorderBrushTypes
        {
            get
            {
                return borderBrushTypes;
            }

            set
            {
                Set(ref borderBrushTypes, value);
            }
        }

        private int selectedIndexBorderBrushType = 0;
        /// <summary>
        /// Not a stored value: the getter resets the field to 0, then returns the index of the
        /// first entry whose BorderDashArray equals the dash array reported by
        /// ShapeStyleChangeManager. A null or unmatched dash array therefore shows as index 0.
        /// </summary>
        public int SelectedIndexBorderBrushType
        {
            get
            {
                this.selectedIndexBorderBrushType = 0;
                string borderBrushDashArray = ShapeStyleChangeManager.GetBorderBrushDashArray();
                if (borderBrushDashArray != null)
                {
                    for (int i = 0; i < this.BorderBrushTypes.Count; i++)
                    {
                        if (BorderBrushTypes[i].BorderDashArray == borderBrushDashArray)
                        {
                            this.selectedIndexBorderBrushType = i;
                            break;
                        }
                    }
                }
                return this.selectedIndexBorderBrushType;

            }
            // value must be a valid index into BorderBrushTypes, because it picks the dash array
            // that is passed to ShapeStyleChangeManager; the notification makes bindings re-run
            // the getter, which reads the applied style back.
            set
            {
                this.selectedIndexBorderBrushType = value;
                ShapeStyleChangeManager.SetBorderBrushDashArray(BorderBrushTypes[selectedIndexBorderBrushType].BorderDashArray);
                RaisePropertyChanged("SelectedIndexBorderBrushType");
            }
        }

        /// <summary>
        /// These flags are public fields behind notifying properties; assigning a field directly
        /// skips RaisePropertyChanged. RaiseProperty resets all three enable flags to true before
        /// disabling some of them.
        /// </summary>
        public bool isEnabledLineWidth = true;
        public bool IsEnabledLineWidth
        {
            get
            {
                return isEnabledLineWidth;
            }
            set
            {
                isEnabledLineWidth = value;
                RaisePropertyChanged("IsEnabledLineWidth");
            }
        }

        public bool isEnabledLineLength = true;
        public bool IsEnabledLineLength
        {
            get
            {
                return isEnabledLineLength;
            }
            set
            {
                isEnabledLineLength = value;
                RaisePropertyChanged("IsEnabledLineLength");
            }

        }

        public bool isEnabledLineHeight = true;
        public bool IsEnabledLineHeight
        {
            get
            {
                return isEnabledLineHeight;
            }
            set
            {
                isEnabledLineHeight = value;
                RaisePropertyChanged("IsEnabledLineHeight");
            }

        }

        /// <summary>
        /// Set as a pair with StrokeHeightVisibility by RaiseProperty, depending on whether any
        /// selected shape is a FrameTop graphic.
        /// </summary>
        public bool strokeWidthVisibility = true;
        public bool StrokeWidthVisibility
        {
            get
            {
                return strokeWidthVisibility;
            }
            set
            {
                strokeWidthVisibility = value;
                RaisePropertyChanged("StrokeWidthVisibility");
            }
        }

        public bool strokeHeightVisibility = true;
        public bool StrokeHeightVisibility
        {
            get
            {
                return strokeHeightVisibility;
            }
            set
            {
                strokeHeightVisibility = value;
                RaisePropertyChanged("StrokeHeightVisibility");
            }
        }



        /// <summary>
        /// Only shapes with a TextRange count: the first seeds the value and any different FontSize
        /// turns it into 1, as does having no such shape. For example, sizes 12, 12 give 12 and
        /// sizes 12, 12, 14 give 1.
        /// </summary>
        public int LineWidth
        {
            get
            { //获取文本字号大小
                //尽量是文字
                int lineWidth = 1;
                bool seeded = false;
                for (int i = 0; i < SelectShapeVMManager.CurrentSelectShapeVMs.Count; i++)
                {
                    var vm = SelectShapeVMManager.CurrentSelectShapeVMs[i];
                    if (vm.Shape.TextRange != null)
                    {
                        // The first shape with a TextRange seeds the comparison.
                        if (!seeded)
                        {
                            lineWidth = vm.Shape.TextRange.FontSize;
                            seeded = true;
                        }
                        if (lineWidth != vm.Shape.TextRange.FontSize)
                        {
                            lineWidth = 1;
                            break;
                        }
                    }
                }
                return lineWidth;
            }
            set
            {//设置文本大小
                // While the input is disabled, an assignment changes no shape, records no action
                // and raises nothing.
                if (IsEnabledLineWidth)
                {
                    foreach (var e in SelectShapeVMManager.CurrentSelectShapeVMs)
                    {
                        // A shape without a TextRange has no size to set, as in the getter.
                        if (e.Shape.TextRange == null) continue;
                        e.Shape.TextRange.FontSize = value;
                        // Grows the box to at least the font size and moves X or Y back by half
                        // the growth so the box stays centred; for example, Width 10 with FontSize
                        // 16 shifts X left by 3 and sets Width to 16.
                        if (e.Shape.shapeStyle.Width < e.Shape.TextRange.FontSize)
                        {
                            e.Shape.shapeStyle.X -= (e.Shape.TextRange.FontSize - e.Shape.shapeStyle.Width) / 2;
                            e.Shape.shapeStyle.Width = e.Shape.TextRange.FontSize;
                        }
                        if (e.Shape.shapeStyle.Height < e.Shape.TextRange.FontSize)
                        {
                            e.Shape.shapeStyle.Y -= (e.Shape.TextRange.FontSize - e.Shape.shapeStyle.Height) / 2;
                            e.Shape.shapeStyle.Height = e.Shape.TextRange.FontSize;
                        }
                    }
                    // One undo action is recorded for the whole selection after every shape is
                    // changed; RefreshMovingRect then refits the selection rectangle to the
                    // enlarged boxes.
                    ShapesEditParams.PrepareEditorVM.AddAction(ActionType.shape, "ShapeTextAttributeLineWidth");
                    RaisePropertyChanged("LineWidth");
                    ShapeAttachManager.RefreshMovingRect();
                }
            }
        }

        /// <summary>
        /// Returns 100 for an empty selection and the shared Width when all shapes match; one
        /// differing width makes it 1. Only index 0 seeds the value, so every shape is compared
        /// with the first selected shape's width.
        /// </summary>
        public double LineLength
        {
            get
            {
                double lineLength = 100;
                for (int i = 0; i < SelectShapeVMManager.CurrentSelectShapeVMs.Count; i++)
                {
                    var vm = SelectShapeVMManager.CurrentSelectShapeVMs[i];
                    if (vm.Shape.shapeStyle != null)
                    {
                        if (i == 0)
                        {
                            lineLength = vm.Shape.shapeStyle.Width;
                        }
                        if (lineLength != vm.Shape.shapeStyle.Width)
                        {
                            lineLength = 1;
                            break;
                        }
                    }
                }
                return lineLength;
            }
            set
            {
                if (IsEnabledLineLength)
                {
                    // The width is not written here. Each shape gets a message carrying its id,
                    // the value and Type 0, and the receiver applies the change; Refresh then
                    // re-raises every derived property.
                    foreach (var e in SelectShapeVMManager.CurrentSelectShapeVMs)
                    {
                        MessengerHelper.Send(PrepareEvents.SetGraphicLineLength, new GraphicLineLengthInfo
                        {
                            ShapeId = e.Shape.id,
                            ShapeWidth = value,
                            Type = 0
                        });
                    }
                    ShapesEditParams.PrepareEditorVM.AddAction(ActionType.shape, "ShapeTextAttributeLineLength");
                    Refresh();
                    ShapeAttachManager.RefreshMovingRect();
                }
            }
        }

        /// <summary>
        /// Follows the LineLength rule over shapeStyle.Height, but an empty selection gives 5.
        /// </summary>
        public double LineHeight
        {
            get
            {
                double lineHeight = 5;
                for (int i = 0; i < SelectShapeVMManager.CurrentSelectShapeVMs.Count; i++)
                {
                    var vm = SelectShapeVMManager.CurrentSelectShapeVMs[i];
                    if (vm.Shape.shapeStyle != null)
                    {
                        if (i == 0)
                        {
                            lineHeight = vm.Shape.shapeStyle.Height;
                        }
                        if (lineHeight != vm.Shape.shapeStyle.Height)
                        {
                            lineHeight = 1;
                            break;
                        }
                    }
                }
                return lineHeight;
            }
            set
            {
                if (IsEnabledLineHeight)
                {
                    // Reuses the LineLength message: the height travels in ShapeWidth, and Type 1
                    // selects the dimension.
                    foreach (var e in SelectShapeVMManager.CurrentSelectShapeVMs)
                    {

                        MessengerHelper.Send(PrepareEvents.SetGraphicLineLength, new GraphicLineLengthInfo
                        {
                            ShapeId = e.Shape.id,
                            ShapeWidth = value,
                            Type = 1
                        });
                    }
                    ShapesEditParams.PrepareEditorVM.AddAction(ActionType.shape, "ShapeTextAttributeLineHeight");
                    Refresh();
                    ShapeAttachManager.RefreshMovingRect();

                }
            }
        }

        /// <summary>
        /// The line colour, kept in TextBackgroundColor. Transparent black means the colours differ
        /// or nothing is selected.
        /// </summary>
        public string LineColor
        {
            get
            { //获取文字颜色
                string colorStr = "#00000000";
                bool seeded = false;
                for (int i = 0; i < SelectShapeVMManager.CurrentSelectShapeVMs.Count; i++)
                {
                    var vm = SelectShapeVMManager.CurrentSelectShapeVMs[i];
                    if (vm.Shape.TextRange != null)
                    {
                        if (!seeded)
                        {
                            colorStr = vm.Shape.TextRange.TextBackgroundColor;
                            seeded = true;
                        }
                        if (colorStr != vm.Shape.TextRange.TextBackgroundColor)
                        {
                            colorStr = "#00000000";
                            break;
                        }
                    }
                }
                return colorStr;
            }
            set
            {//设置文字颜色
                // Unlike the size setters, this one has no enable flag, and it records an unnamed
                // undo action even when no selected shape has a TextRange.
                foreach (var e in SelectShapeVMManager.CurrentSelectShapeVMs)
                {
                    if (e.Shape.TextRange == null) continue;
                    e.Shape.TextRange.TextBackgroundColor = value;
                }
                ShapesEditParams.PrepareEditorVM.AddAction(ActionType.shape);
                RaisePropertyChanged("LineColor");
            }
        }
        private RelayCommand<FrameworkElement> lineColorClick;
        public RelayCommand<FrameworkElement> LineColorClick
        {
            get
            {
                // The command is created on first read and reused after that. The picker opens at
                // the clicked element with the current colour, and its callback goes through the
                // LineColor setter, so the picked colour is applied and recorded.
                return lineColorClick = lineColorClick ?? new RelayCommand<FrameworkElement>((element) =>
                {
                    Singleton<ColorPickerVM>.Instance.Show(element, LineColor,
                        (string color) =>
                        {
                            LineColor = color;
                        }, false);
                });
            }
        }

        #endregion
        public GraphicEditorVM()
        {
            // Each constructed editor overwrites the static instance, so that static refers to the
            // newest one.
            EditorInstance<GraphicEditorVM>.instance = this;
            this.RegisterPage(this);
        }
        public override void RaiseProperty()
        {

            IsEnabledLineWidth = true;
            IsEnabledLineLength = true;
            IsEnabledLineHeight = true;
            // An empty selection passes this All check, so the stroke inputs stay visible.
            if (SelectShapeVMManager.CurrentSelectShapeVMs.All((e) => (e.Shape.extensionStyle as GraphicExtStyle).type != GraphicExtType.FrameTop))
            {
                StrokeWidthVisibility = true;
                StrokeHeightVisibility = true;
            }
            else
            {
                StrokeWidthVisibility = false;
                StrokeHeightVisibility = false;
            }
            // For one shape, HorizontalOrVertical 1 (vertical) disables length and 0 disables
            // height; any other value leaves both inputs enabled.
            if (SelectShapeVMManager.CurrentSelectShapeVMs.Count == 1)
            {
                if (SelectShapeVMManager.CurrentSelectShapeVMs[0].Shape.shapeStyle.HorizontalOrVertical == 1)//竖向
                {
                    IsEnabledLineLength = false;
                }
                if (SelectShapeVMManager.CurrentSelectShapeVMs[0].Shape.shapeStyle.HorizontalOrVertical == 0)
                {
                    IsEnabledLineHeight = false;
                }

            }
            // For several shapes, all 0 leaves only length enabled, all 1 disables only length,
            // and any mix or other value disables all three; for example, orientations 0, 1
            // disable everything.
            if (SelectShapeVMManager.CurrentSelectShapeVMs.Count() > 1)
            {
                if (SelectShapeVMManager.CurrentSelectShapeVMs.Any((e) => e.Shape.shapeStyle.HorizontalOrVertical != 0))
                {
                    if (SelectShapeVMManager.CurrentSelectShapeVMs.Any((e) => (e.Shape.shapeStyle.HorizontalOrVertical != 1)))
                    {
                        IsEnabledLineWidth = false;
                        IsEnabledLineLength = false;
                        IsEnabledLineHeight = false;
                    }
                    else
                    {
                        IsEnabledLineLength = false;
                    }
                }
                else
                {
                    IsEnabledLineWidth = false;
                    IsEnabledLineHeight = false;
                }
            }
            Refresh();
        }

        /// <summary>
        /// Nothing is cached, so raising these names is what makes bindings re-run the getters
        /// against the current selection, including after message-driven changes from LineLength
        /// and LineHeight.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged("LineHeight");
            RaisePropertyChanged("LineWidth");
            RaisePropertyChanged("LineLength");
            RaisePropertyChanged("LineColor");
            RaisePropertyChanged("SelectedIndexBorderBrushType");
            RaisePropertyChanged("IsEnabledLineWidth");
            RaisePropertyChanged("IsEnabledLineLength");
            RaisePropertyChanged("IsEnabledLineHeight");
        }
    }
}
