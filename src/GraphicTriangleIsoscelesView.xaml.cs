/*
 * Its only behaviour is focusing the text: a SelectShape message with this view model's shape id,
 * while IfCanUse holds, calls MainTextBox.FocusLast after a TimerHelper delay of 100, and messages
 * for other shapes do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace DalviTra
{
    /// <summary>
    /// GraphicTriangleIsoscelesView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphicTriangleIsoscelesView : UserControl
    {
        public GraphicTriangleIsoscelesView()
        {
            InitializeComponent();
            MessengerHelper.Register(this, PrepareEvents.SelectShape, (MsgBase msg) =>
            {
                var vm = this.DataContext as GraphicShapeVM;
                if (vm != null && vm.IfCanUse && vm.Shape.id == (int)msg.data)
                {
                    TimerHelper.Deley(100, () =>
                    {
                        MainTextBox.FocusLast();
                    });
                }
            });
        }
    }
}
