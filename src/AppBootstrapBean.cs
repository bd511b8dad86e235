/*
 * Data classes for the startup configuration reply. AppBootstrapBean is the root and holds upgrade
 * details, hook rules with minimum durations, an A/B flag, two feature switches, a string list and
 * several numeric settings. AppBootstrapManager reads them through null-checked getters.
 */
using System.Xml.Serialization;
using UnityEngine;


public class AppBootstrapBean:BaseBean {
    public long awardPoolId {
        get;
        set;
    }

    public UpgradeInfoBean upgrade
    {
        get;
        set;
    }

    public HookBean[] hooks
    {
        get;
        set;
    }

    public AbTestBean abTest;

    public string[] acknowledgement
    {
        get;
        set;
    }

    public SwitchConfBean switchConf
    {
        get;
        set;
    }

    public int scanPeriod;

    public int exchangeSoulPower;

    public int practiceSoulPower;
}

public class UpgradeInfoBean
{
    public bool needUpgrade
    {
        get;
        set;
    }

    public string downloadUrl
    {
        get;
        set;
    }

    /// <summary>
    /// When true, UpgradeCtrl hides the dialog's exit button, so the upgrade dialog cannot be
    /// closed through that button.
    /// </summary>
    public bool forceUpdate
    {
        get;
        set;
    }

    public string versionName
    {
        get;
        set;
    }

    public int versionCode
    {
        get;
        set;
    }

    public string updateRemark
    {
        get;
        set;
    }
}

public class SwitchConfBean
{
    public bool store
    {
        get;
        set;
    }

    public bool game
    {
        get;
        set;
    }
}

public class HookBean
{
    /// <summary>
    /// AppBootstrapManager matches hook entries by this type and returns the minSeconds of the
    /// first match.
    /// </summary>
    public hookType type
    {
        get;
        set;
    }

    public AcceptCondBean acceptCond
    {
        get;
        set;
    }
}

public class AcceptCondBean
{
    public int minSeconds
    {
        get;
        set;
    }
}

public class AbTestBean
{
    public bool sound
    {
        get;
        set;
    }
}
