/*
 * 旧版的声音管理：场景中常驻的对象，bgmSound 播放背景音乐，背景音乐按 GameDefine.BgmKeyList 的名字从 Resources/Sounds 加载。
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public enum SoundType
    {
    }

    public enum BgmType
    {
        BGM_UI_MAIN
    }

    public static SoundManager instance;

    public AudioSource bgmSound;

    void Awake()
    {
        // The last SoundManager to wake becomes instance and is kept across scene loads.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public AudioClip GetBgmAudioClip(BgmType type)
    {
        // Resources.Load returns null when no clip with that name exists under Resources/Sounds.
        return Resources.Load<AudioClip>("Sounds/" + GameDefine.BgmKeyList[type]);
    }
}
