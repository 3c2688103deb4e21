/*
 * Code-behind for the line editor panel, bound to the shared GraphicEditorVM instance.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// GraphicLineEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphicLineEditorView : UserControl
    {

        public GraphicLineEditorView()
        {
            InitializeComponent();
            this.DataContext = EditorInstance<GraphicEditorVM>.Instance;
        }

        private void TextInputFilter(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled rejects any typed text that RegexHelper.IsDigit does not
            // accept.
            e.Handled = !RegexHelper.IsDigit(e.Text);
        }
    }
}
