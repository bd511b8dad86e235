/*
 * Sets up the title bar with an empty title when this panel starts.
 */
using UnityEngine;

/// <summary>
/// 扫描NFC或条码成功后返回Pn
/// </summary>
public class BattleScanBack : MonoBehaviour {

    void Start() {
        TitleBarCtr.initTitleTab(transform, string.Empty);
    }

    void Update() {
    }
	

}
