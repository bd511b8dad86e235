/*
 * Forwards each of the alert's three button clicks to the scene object named QRCodeManager by
 * method name; when that object is missing, the click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 二维码完善信息提示
/// </summary>
public class CompleteInfoAlert : MonoBehaviour
{
    private void Start()
    {
  
    }

    private void Update()
    {

    }

    public void CompleteInofClick()
    {
        GameObject parentObject = GameObject.Find("QRCodeManager");
        if (parentObject != null)
        {
            // SendMessage calls a method with this name on every component of the found object, so
            // the receiving method must be named exactly this.
            parentObject.SendMessage("CompleteInfoClick");
        }
    }

    public void LoginCick()
    {
        GameObject parentObject = GameObject.Find("QRCodeManager");
        if (parentObject != null)
        {
            parentObject.SendMessage("LoginClick");
        }
    }

    public void CloseButtonClick()
    {
        GameObject parentObject = GameObject.Find("QRCodeManager");
        if (parentObject != null)
        {
            parentObject.SendMessage("CloseAlert");
        }
    }
}
