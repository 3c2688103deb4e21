// Stand-in for the editor host: its shared-instance holder.
namespace DalviTra
{
    public static class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get { return instance ?? (instance = new T()); }
        }
    }
}
