// Stand-in for the editor host: the base view models of shapes and editor pages.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;

namespace DalviTra
{
    public class BaseVM : ViewModelBase
    {
    }

    public abstract class ShapeBaseVM : BaseVM, IShapeBaseVM
    {
        public Shape Shape { get; set; }
        public ShapeType ShapeType { get; set; }
        /// <summary>
        /// False once the host has retired this view model.
        /// </summary>
        public bool IfCanUse { get; set; } = true;
        /// <summary>
        /// The visibility of the selection frame's ten thumbs.
        /// </summary>
        public ObservableCollection<Visibility> ThumbVisibilities { get; } = new ObservableCollection<Visibility>(Enumerable.Repeat(Visibility.Visible, 10));
        public abstract string SmartIcon { get; }

        /// <summary>
        /// Called once the shape is set: every thumb of the frame shows.
        /// </summary>
        public virtual void OnDataLoaded()
        {
            for (int i = 0; i < ThumbVisibilities.Count; i++)
            {
                ThumbVisibilities[i] = Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// A page of the editor's property panel.
    /// </summary>
    public class EditorPage : BaseVM
    {
        private static readonly List<EditorPage> pages = new List<EditorPage>();

        /// <summary>
        /// The page last shown; null for the host's own page, which a new selection brings back.
        /// </summary>
        public static EditorPage ShownPage { get; internal set; }

        /// <summary>
        /// Registers the page, so that it is refreshed whenever the selection changes.
        /// </summary>
        public void RegisterPage(EditorPage page)
        {
            if (!pages.Contains(page))
            {
                pages.Add(page);
            }
        }

        public static void RaiseRegisteredPages()
        {
            foreach (var page in pages)
            {
                page.RaiseProperty();
            }
        }

        /// <summary>
        /// Brings the page forward; the panel then shows the current selection.
        /// </summary>
        public void Show()
        {
            ShownPage = this;
            RaiseProperty();
        }

        public virtual void RaiseProperty()
        {
            RaisePropertyChanged(string.Empty);
        }
    }

    public class EditorInstance<T> : EditorPage where T : EditorPage, new()
    {
        public static T instance;

        /// <summary>
        /// The page's one instance, made on first use.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// The page with the selected shapes' size and position.
    /// </summary>
    public class ShapeEditVM : EditorInstance<ShapeEditVM>
    {
    }
}
