/*
 * Runs the sign-in screen. On start it plays a sound, adds a title bar, requests this month's
 * reward list and attaches the adapter, and the request callback later fills the list. One button
 * has two roles: it sends a sign-in first, then acts as a back button once the user has signed in
 * or is found already signed. After a successful sign-in the local bean is updated and redrawn
 * without fetching the list again.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using AssemblyCSharp;

public class SignInCtr : MonoBehaviour {

    public GameObject mMainCanvas;
    public Scroller signScroller;
    public Text monthTitleText;
    public Button signButton ;

    private SignInAdapter adapter = new SignInAdapter();
    private SignInBean mSignBean = null;

    /// <summary>
    /// Blocks repeated taps while a SignIn request is pending; the callback clears it whatever the
    /// result.
    /// </summary>
    private bool hasClicked = false;
	private enum signButtonClickType{
		signButtonClickToSignType = 0,
		signButtonClickToBackType = 1
	}
	/// <summary>
	/// Starts as sign-in; ChangeSignButtonText switches it to back and it is never switched again.
	/// </summary>
	private signButtonClickType signType;

    // Use this for initialization
    void Start () {

		MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/SignInSound"));
		signType = signButtonClickType.signButtonClickToSignType;
        TitleBarCtr.initTitleTab(this.mMainCanvas.transform, string.Empty);
        LoadData();


        // The adapter is attached after LoadData starts; the callback supplies the data and
        // refreshes the scroller.
        if (this.signScroller != null)
        {
            this.signScroller.SetAdapter(adapter);
        }        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	//按钮签到
	public void SignButtonClick()
	{
        if(hasClicked){
            return ;
        }
		if (signType == signButtonClickType.signButtonClickToSignType) {
			MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button003"));
			UmengConn.UmengSingleStatistic ("Dplus_CheckedId");
			hasClicked = true;
			this.SignIn ();
		} else {
			SceneStateCtrl.instance.Back (null);
		}
	}

	//签到请求
	void SignIn(){
        int userId = PlayerPrefs.GetInt("userId");
		SignInModel.SignIn(userId, (bool succ, ErrorBean errorBean) => {
            hasClicked = false;
            if(succ){
				// The follow-up sound plays one second later through Invoke.
				this.Invoke("PlaySound",1.0f);
                this.ChangeSignButtonText();
                if(mSignBean == null){
                    return;
                }
                var signRewardList = mSignBean.rewardList;
                // The count is incremented locally: days 4 becomes 5, entries 0 to 4 are marked
                // signed, entry 4 loses the next-day mark and entry 5 gains it. days must not
                // exceed the list size.
                mSignBean.days += 1;
                for(int i = 0; i < mSignBean.days; i++){
                    signRewardList[i].items[0].isSigned = true;
                }
				if(mSignBean.days < signRewardList.Count){
					signRewardList [mSignBean.days - 1].items [0].isNextDay = false;
					signRewardList [mSignBean.days].items [0].isNextDay = true;

				}
                adapter.setData(mSignBean.rewardList);
                signScroller.Refresh();            
            }
        });
	}


	//查询奖励列表
	void LoadData(){
        int userId = PlayerPrefs.GetInt("userId");
		SignInModel.SignRewardList(userId, (SignInBean signBean, ErrorBean errorBean) => {

            if (signBean != null)
            {
                mSignBean = signBean;
                if (signBean.isSigned)
                {
                    this.ChangeSignButtonText();
                }
                // The title uses the device's current month.
                monthTitleText.text = System.DateTime.Now.Month + " 月    签 到 奖 励";
                adapter.setData(signBean.rewardList);
                signScroller.Refresh();
            }else if (errorBean != null){
                Debug.Log(errorBean.errMsg);
            }
        });
	}

	void ChangeSignButtonText()
	{
		signType = signButtonClickType.signButtonClickToBackType;
        // The label is the button's child named "Text".
        Text signButtonText = this.signButton.transform.Find("Text").GetComponent<Text>(); 
		signButtonText.text = "返回";
	}

	private void PlaySound(){
		MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/SignInTomorrowSouncd"));
	}
}
