using UnityEngine;

public class ARError : MonoBehaviour
{

    #region Editor
    public UnityEngine.UI.Image mImage;
    #endregion

    #region Params
    //点击回调
	public System.Action<UnityEngine.UI.Button> action;
    #endregion


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

	public void TryButtonClick()
	{
        action(null);
	}

	//设置
	public void SetImage(Sprite image)
	{
		mImage.sprite = image;
	}

}
