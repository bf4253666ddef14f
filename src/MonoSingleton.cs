/*
 * Gives each MonoBehaviour subclass T one shared instance. The getter returns the cached instance;
 * otherwise it takes the first T found in the scene; otherwise it creates a new GameObject
 * carrying T. Awake registers whichever instance wakes first. After the application quits, the
 * getter returns null.
 */
using UnityEngine;

/// <summary>
/// 单例基类
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance = null;
    private static bool isPlaying = true;

    public static T instance
    {
        get
        {
            if (!isPlaying)
            {
                return null;
            }
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;
                if (null == m_Instance)
                {
                    m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                    // Init runs only for objects created here, not for ones found in the scene or
                    // registered in Awake.
                    m_Instance.Init();
                }
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
        }
    }

    public void Create()
    {
    }
    

    public virtual void Init()
    {
    }

    void OnApplicationQuit()
    {
        m_Instance = null;
        isPlaying = false;
    }
}
