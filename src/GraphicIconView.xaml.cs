using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// An icon: its outline path, stretched to the view, and its text.
    /// </summary>
    public partial class GraphicIconView : UserControl
    {
        public GraphicIconView()
        {
            InitializeComponent();
        }
    }
}
