using System;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// The one shared instance of <typeparamref name="T"/>, made on first use through its
    /// constructor, which may be protected (as the logon component's PasswordAPI keeps it).
    /// </summary>
    public class Singleton<T> where T : class
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), nonPublic: true));

        public static T Instance
        {
            get { return _instance.Value; }
        }
    }
}
