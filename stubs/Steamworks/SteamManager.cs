// Stand-in for Steamworks.NET's SteamManager component: Initialized from the moment one wakes until it is destroyed.
// Like the original it outlives scene loads, and a second one destroys itself.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;

    public static bool Initialized { get { return instance != null; } }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
