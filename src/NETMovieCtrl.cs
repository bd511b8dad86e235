/*
 * Shows the album list screen. Start attaches the adapter to the scroller, then requests up to 500
 * albums on page 1 for the userId stored in PlayerPrefs. A non-null result hides the placeholder
 * and refreshes the scroller; otherwise only a log message is written.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using AssemblyCSharp;
using System.Collections.Generic;

public class NETMovieCtrl:MonoBehaviour
{
	public IrregularScroller mScroller;
	public Image mPlaceholderImage;

	ENTMovieScrollAdapter mAdapter;

	void Start ()
	{
		mAdapter = new ENTMovieScrollAdapter (mScroller);

		if (mScroller != null) {
			mScroller.SetAdapter (mAdapter);
		}

		LoadData ();

	}

	void Update ()
	{
	}

	public void LoadData ()
	{
		int userId = PlayerPrefs.GetInt ("userId");
		ENTMovieModel.GetAlbumPlayAndHistoryList (userId, 1, 500, delegate(List<ENTVideoAlbumDtoBean> listBean, ErrorBean errorBean) {
			if (listBean != null) {
				mPlaceholderImage.gameObject.SetActive(false);
				mAdapter.setData (listBean);
				mScroller.Refresh ();
			} else if (errorBean != null) {
				Debug.Log (errorBean.errMsg);
			} else {
				Debug.Log("动画王国列表数据问题");
			}
		});
	}
}
