// Stand-in for the editor host: its visual tree search.
using System.Windows;
using System.Windows.Media;

namespace DalviTra
{
    public static class UIFindHelper
    {
        /// <summary>
        /// Walks up the visual tree from the element to the first ancestor of type T with the
        /// given name; null when there is none.
        /// </summary>
        public static T FindParent<T>(DependencyObject element, string name) where T : FrameworkElement
        {
            DependencyObject parent = VisualTreeHelper.GetParent(element);
            while (parent != null)
            {
                T found = parent as T;
                if (found != null && found.Name == name)
                {
                    return found;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }
    }
}
