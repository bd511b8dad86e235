/*
 * Handles the buttons of the empty-state panel. Each handler stores a PlayerPrefs value, then asks
 * SceneStateCtrl.instance to open either the entertainment zone or the scan scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using MisaFen.UI;

public class UserHomeEmptyCtr : MonoBehaviour
{
    public Button mGoToy;
    public Text mBtnTitle;
    public Text mContent;
    public Action GoToPlay;
    void Start()
    {

    }


    void Update()
    {

    }


    public void OnMovieClick()
    {
        // The zone index is written before the scene call, so it is already set when the switch
        // starts.
        PlayerPrefs.SetInt("ENTZoneIndex", 0);
        SceneStateCtrl.instance.ShowENTZone();
    }


    public void OnPlayingMovieClick()
    {
        PlayerPrefs.SetInt("ENTZoneIndex", 1);
        SceneStateCtrl.instance.ShowENTZone();
    }



    public void OnGameClick()
    {
        PlayerPrefs.SetInt("ENTZoneIndex", 2);
        SceneStateCtrl.instance.ShowENTZone();
    }


    public void OnToyClick()
    {
        PlayerPrefs.SetInt("KeyEnableQRScanOnly", 1);
        SceneStateCtrl.instance.ShowScanScene();
    }


    public void OnBuyToy()
    {
        // Only this handler calls PlayerPrefs.Save, so its value is written to disk right away.
        PlayerPrefs.SetInt("ENTZoneIndex", (int)ENTZoneIndexType.MTMyOrder);
        PlayerPrefs.Save();
        SceneStateCtrl.instance.ShowENTZone();
    }
}
