// Stand-in for the editor host: its colour picker, here the system colour dialog.
using System;
using System.Windows;
using System.Windows.Media;
using Forms = System.Windows.Forms;

namespace DalviTra
{
    public class ColorPickerVM
    {
        /// <summary>
        /// Opens the colour dialog on the given colour and hands the chosen one to the callback as
        /// #AARRGGBB. The host shows its picker beside the target; the system dialog places itself.
        /// </summary>
        public void Show(FrameworkElement target, string color, Action<string> callback, bool fullOpen)
        {
            using (var dialog = new Forms.ColorDialog { FullOpen = fullOpen })
            {
                Color current = (Color)ColorConverter.ConvertFromString(color ?? "#FF000000");
                dialog.Color = System.Drawing.Color.FromArgb(current.A, current.R, current.G, current.B);
                if (dialog.ShowDialog() == Forms.DialogResult.OK)
                {
                    var chosen = dialog.Color;
                    callback(Color.FromArgb(chosen.A, chosen.R, chosen.G, chosen.B).ToString());
                }
            }
        }
    }
}
