namespace Jalrinor.Cs
{
    /// <summary>
    /// Lazily created single instance; both Singleton&lt;X&gt;.Instance and X.Instance (for a
    /// class deriving from it) reach the same object.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        static T sInstance;

        public static T Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new T();
                }
                return sInstance;
            }
        }
    }
}
