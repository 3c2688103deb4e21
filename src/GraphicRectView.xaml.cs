/*
 * Gives this rectangle view one behaviour: when a SelectShape message carries the shape id of its
 * GraphicShapeVM and IfCanUse is true, MainTextBox is focused through FocusLast after a
 * TimerHelper delay of 100.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace DalviTra
{
    /// <summary>
    /// GraphicRectView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphicRectView : UserControl
    {

        public GraphicRectView()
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
