// Stand-in for the editor host: its shared text toggle button.
using System.Windows.Controls.Primitives;

namespace DalviTra
{
    public class TextToggleButton : ToggleButton
    {
    }
}
