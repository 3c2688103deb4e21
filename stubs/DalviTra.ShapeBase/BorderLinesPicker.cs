// Stand-in for the editor host: its line style picker.
using System.Collections.ObjectModel;

namespace DalviTra
{
    public class BorderLine
    {
        /// <summary>
        /// The dashes and gaps, in stroke widths; null for a solid line.
        /// </summary>
        public string BorderDashArray { get; set; }
    }

    public static class BorderLinesPicker
    {
        public static ObservableCollection<BorderLine> BorderBrushStyleList { get; } = new ObservableCollection<BorderLine>
        {
            new BorderLine(),
            new BorderLine { BorderDashArray = "1 1" },
            new BorderLine { BorderDashArray = "4 2" },
            new BorderLine { BorderDashArray = "4 2 1 2" },
        };
    }
}
