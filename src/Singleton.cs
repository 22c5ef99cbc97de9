/*
 * On first access, finds the first active object of type T in the scene and caches it. If none
 * exists, the assert logs, null is returned and the search runs again on the next access.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    /// <summary>
    /// Returns the instance of this singleton.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T) FindObjectOfType(typeof(T));
                
                DebugSystem.Assert(instance != null, "no object of type {0} was found in the scene", typeof(T));
                
            }
            
            return instance;
        }
    }

}
