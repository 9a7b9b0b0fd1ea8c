namespace QuameVex
{
    /// <summary>
    /// 单例基类
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        /// <summary>
        /// One instance per closed type T, shared by all threads. The new() constraint requires T
        /// to have a public parameterless constructor.
        /// </summary>
        private static T _instance;
        private static object _lockHelper = new object();

        public static T Instance
        {
            get
            {
                // The outer check avoids locking once the instance exists. The inner check stops
                // two waiting threads from both constructing it. The field is read once into a
                // local, so a FreeInstance on another thread cannot make this return null.
                T instance = _instance;
                if (instance == null)
                {
                    lock (_lockHelper)
                    {
                        if (_instance == null)
                            _instance = new T();
                        instance = _instance;
                    }
                }
                return instance;
            }
        }

        public void FreeInstance()
        {
            // The next Instance access builds a new T. References already held keep pointing at
            // the old one.
            _instance = null;
        }
    }
}
