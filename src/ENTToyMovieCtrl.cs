/*
 * Fills the toy-video scroller at Start with playlist rows and up to two history rows for the
 * stored user. The placeholder is hidden only when at least one row arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;


public class ENTToyMovieCtrl : MonoBehaviour
{
	public Scroller   mScroller;
    public Image mPlaceholderImage;
    private  ENTToyMovieScrollAdapter mAdapter;

	void Start()
	{
		mAdapter = new ENTToyMovieScrollAdapter(mScroller);
		if(mScroller != null)
		{
			mScroller.SetAdapter(mAdapter);
		}
		LoadData();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void LoadData()
	{
        // GetInt without a default yields 0 when no userId is stored.
        int userId = PlayerPrefs.GetInt("userId");
        // Page 1 with size 500 asks for the playlists in a single page.
        ENTToyMovieModel.GetToyMovieAndHistoryList(userId,1,500,(listBean,errorBean)=>
        {
            if (listBean != null && listBean.Count > 0)
            {
                mPlaceholderImage.gameObject.SetActive(false);

                mAdapter.setData(listBean);
                mScroller.Refresh();
            }
        });

	}
}
