/*
 * Lazily created holder for the bootstrap reply that survives scene loads. Once bootstrapData is
 * assigned, the getters expose its settings; until then each returns a neutral default of 0, false
 * or an empty UpgradeInfoBean. The hook getters scan hooks in order and return the minSeconds of
 * the first entry of the requested type, or 0 when none matches.
 */
using UnityEngine;
using LitJson;
using UnityEngine.Networking;

public class AppBootstrapManager : MonoBehaviour
{
    private static AppBootstrapManager instance;

    public AppBootstrapBean bootstrapData;

    public static AppBootstrapManager Instance
    {
        get
        {
            // Unity's overloaded bool test treats a destroyed component as false, so a destroyed
            // instance is replaced by a new GameObject marked to survive scene loads.
            if (!instance)
            {
                GameObject app = new GameObject("AppBootstrapManager");
                DontDestroyOnLoad(app);
                instance = app.AddComponent<AppBootstrapManager>();
            }
            return instance;
        }
    }

    public int GetScanPeriod() {
        if (bootstrapData != null) {
            return bootstrapData.scanPeriod;
        }
        return 0;
    }

    public int GetExchangeSoulPower()
    {
        if (bootstrapData != null)
        {
            return bootstrapData.exchangeSoulPower;
        }
        return 0;
    }

    public int GetPracticeSoulPower()
    {
        if (bootstrapData != null)
        {
            return bootstrapData.practiceSoulPower;
        }
        return 0;
    }

    public bool GetGameSwitchConf() {
        if (bootstrapData != null)
        {
            return bootstrapData.switchConf.game;
        }
        return false;
    }

    public bool GetStoreSwitchConf()
    {
        if (bootstrapData != null)
        {
            return bootstrapData.switchConf.store;
        }
        return false;
    }

    public UpgradeInfoBean GetUpgradeInfo() {
        if (bootstrapData != null)
        {
            return bootstrapData.upgrade;
        }
        // A fresh bean has needUpgrade and forceUpdate false and null strings, so callers see no
        // upgrade pending.
        UpgradeInfoBean b = new UpgradeInfoBean();
        return b;
    }

    public int GetMovieMinSecond()
    {
        if (bootstrapData != null)
        {
            // Example: hooks [game 30s, movie 10s, movie 20s] give 10 here, because the loop
            // returns on the first movie entry.
            foreach (HookBean h in bootstrapData.hooks)
            {
                if (h.type == hookType.hooksMovieType)
                {
                    return h.acceptCond.minSeconds;
                }
            }
        }
        return 0;
    }

    public int GetGameMinSecond()
    {
        if (bootstrapData != null)
        {
            foreach (HookBean h in bootstrapData.hooks)
            {
                if (h.type == hookType.hooksGameType)
                {
                    return h.acceptCond.minSeconds;
                }
            }
        }
        return 0;
    }
}
