/*
 * Hosts a text box in a shape and keeps its border thickness and text position in step with the
 * shape's settings. OneWayStrokeThickness forwards each value to StrokeThickness, whose coercion
 * returns 0 while IsUseBorder is false; turning IsUseBorder back on restores the forwarded value.
 * The text margin is recomputed on load and whenever the rich text box resizes. A
 * quick_tool_show_operater_cell message carrying this shape's id focuses the end of the text after
 * a delay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using DalviTraManager;

namespace DalviTra
{
    /// <summary>
    /// GraphicParallelogramView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphicParallelogramView : UserControl
    {
        public GraphicParallelogramView()
        {
            InitializeComponent();
            Loaded += GraphicLadderTypeView_Loaded;

            MainTextBox.RichTextBox.SizeChanged += RtBox_SizeChanged;

            // Only a usable view model whose Shape.id equals the message data reacts; every other
            // instance ignores the broadcast.
            MessengerHelper.Register(this, PrepareEvents.quick_tool_show_operater_cell, (MsgBase msg) =>
            {
                GraphicShapeVM vm = DataContext as GraphicShapeVM;
                if (vm != null && vm.IfCanUse)
                {
                    if (vm.Shape.id == (int)msg.data)
                    {
                        // Focusing is deferred through TimerHelper.Deley with 100 rather than done
                        // inside the message handler.
                        TimerHelper.Deley(100, () =>
                        {
                            MainTextBox.FocusLast();
                        });
                    }
                }

            });
        }

        /// <summary>
        /// Defaults to true, and every change goes through IsUseBorderChanr.
        /// </summary>
        public static readonly DependencyProperty IsUseBorderProperty = DependencyProperty.Register("IsUseBorder", typeof(bool), typeof(GraphicParallelogramView), new PropertyMetadata(true, IsUseBorderChanr));


        /// <summary>
        /// Coercion forces 0 while IsUseBorder is false, so no value set on StrokeThickness can
        /// show a border then.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(GraphicParallelogramView), new PropertyMetadata(0d, null, (DependencyObject sender, object baseValue) =>
      {
          GraphicParallelogramView vm = (GraphicParallelogramView)sender;

          double value = (double)baseValue;

          if (!vm.IsUseBorder)
          {
              return 0.0;
          }

          return value;
      }));



        /// <summary>
        /// Its coercion copies each incoming value into StrokeThickness, where the IsUseBorder rule
        /// applies, and returns the value unchanged. This property therefore keeps the requested
        /// thickness even while StrokeThickness is 0.
        /// </summary>
        public static readonly DependencyProperty OneWayStrokeThicknessProperty = DependencyProperty.Register("OneWayStrokeThickness", typeof(double), typeof(GraphicParallelogramView), new PropertyMetadata(0d, null, (DependencyObject sender, object baseValue) =>
        {
            GraphicParallelogramView vm = (GraphicParallelogramView)sender;

            double value = (double)baseValue;

            vm.StrokeThickness = value;

            return value;
        }));





        /// <summary>
        /// 当设置isusebord属性时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void IsUseBorderChanr(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                GraphicParallelogramView v = (GraphicParallelogramView)sender;

                bool b = (bool)e.NewValue;

                // Turning the border on restores the thickness from OneWayStrokeThickness; turning
                // it off sets 0, which coercion would enforce anyway.
                if (b)
                {
                    v.StrokeThickness = v.OneWayStrokeThickness;
                }
                else
                {
                    v.StrokeThickness = 0;
                }
            }
        }



        public bool IsUseBorder
        {
            get { return (bool)GetValue(IsUseBorderProperty); }
            set
            {
                SetValue(IsUseBorderProperty, value);

            }
        }


        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }


        public double OneWayStrokeThickness
        {
            get { return (double)GetValue(OneWayStrokeThicknessProperty); }
            set { SetValue(OneWayStrokeThicknessProperty, value); }
        }

        private void RtBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AutoMarginForText();
        }

        private void GraphicLadderTypeView_Loaded(object sender, RoutedEventArgs e)
        {
            AutoMarginForText();
        }

        /// <summary>
        /// 字体向中间移动
        /// </summary>
        private void AutoMarginForText()
        {

            double containerHeight = this.ActualHeight;
            double textHeight = MainTextBox.AdjustHeight(MainTextBox.RichTextBox);

            // Text taller than the control gets equal negative top and bottom margins to stay
            // centred: container 80 and text 120 give margins of -20 each. Otherwise the margins
            // are reset to 0.
            if (textHeight > containerHeight)
            {
                MainTextBox.Margin = new Thickness(0, (containerHeight - textHeight) / 2, 0, (containerHeight - textHeight) / 2);
            }
            else
            {
                MainTextBox.Margin = new Thickness(0, 0, 0, 0);
            }

        }

        private void textBox_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Accepts every drop effect and marks the event handled so it stops here.
            e.Effects = DragDropEffects.All;
            e.Handled = true;
        }

        private void Slider_MouseMove(object sender, MouseEventArgs e)
        {
            // Slider mouse moves, and touch downs through Slider_TouchDown, are marked handled so
            // they do not bubble to parent elements.
            e.Handled = true;
        }

        private void Slider_TouchDown(object sender, TouchEventArgs e)
        {
            e.Handled = true;
        }
    }
}
