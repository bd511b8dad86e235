/*
 * MonoBehaviour singleton that survives scene loads; its instance hosts the request coroutines,
 * and it also offers a network-availability check based on Application.internetReachability.
 */
using UnityEngine;

public class SOLRIVANTool : MonoBehaviour {

    private static SOLRIVANTool instance;

    public SOLRIVANTool()
    {
    }

    public static SOLRIVANTool Instance {
        get {
            if (!instance) {
                GameObject app = new GameObject("SOLRIVANTool");
                instance = app.AddComponent<SOLRIVANTool>();
                DontDestroyOnLoad(app);
            }
            return instance;
        }
    }

	void Start () {
	
	}

    public static bool IsNetWorkOK {
        get {
            // Any reachability other than NotReachable, whether carrier data or local network,
            // counts as available.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                return false;
            }
            return true;
        }
    }

    void Awake()
    {
    }

    void Update () {
	
	}
}
