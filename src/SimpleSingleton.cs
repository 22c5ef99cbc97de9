/*
 * Creates a single T with its parameterless constructor on first access to Instance, one for each
 * type T.
 */
using UnityEngine;

public class SimpleSingleton<T> where T : class, new()
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
