using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class ABLoadProgressCtrl : MonoBehaviour
{
    public Image mProgressImage;
    public Text mProgressText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetProgress(float progress)
    {
        mProgressText.text = ((int)(progress * 100)).ToString() + "%";
        mProgressImage.fillAmount = progress;
    }
}
