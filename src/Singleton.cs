/*
 * Gives each type T one lazily created shared instance, reached through GetInstance.
 */
using System;

public class Singleton<T> where T : class, new()
{
    private static object _syncobj = new Object();
    /// <summary>
    /// Each closed type, such as Singleton&lt;ObjectPool&gt;, holds its own separate instance.
    /// </summary>
    private static volatile T _instance = null;

    public static T GetInstance
    {
        get
        {
            if (_instance == null)
            {
                lock (_syncobj)
                {
                    _instance = new T();
                }
            }
            return _instance;
        }
    }
}
