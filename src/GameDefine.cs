/*
 * Holds global constants: the target frame rate, maps from sound and background-music types to
 * keys, integer socket state codes and scene names.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDefine
{
    public static int GameFrameRate = 60;

    /// <summary>
    /// Starts empty, so lookups find nothing until entries are added.
    /// </summary>
    public static Dictionary<
        SoundManager.SoundType, string>
        soundKeyList = new Dictionary<SoundManager.SoundType, string>();

    public static Dictionary<
        SoundManager.BgmType, string>
        BgmKeyList = new Dictionary<SoundManager.BgmType, string>()
    {
        {SoundManager.BgmType.BGM_UI_MAIN,"mainBgm"}
    };

    /// <summary>
    /// The socket states are distinct codes from 0 to 4, with 0 for the OK state.
    /// </summary>
    public static int SocketStateOK = 0;
    public static int SocketStateTimeOut = 1;
    public static int SocketStateDisconnected = 2;
    public static int SocketStatePacketWrong = 3;
    public static int SocketStateError = 4;

    public static string SceneNameLogin = "LoginScene";
    public static string SceneNameUI = "MainUIScene";
    public static string SceneNameGamePlay = "GamePlayScene";
}
