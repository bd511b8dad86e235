/*
 * Reads the playlist id stored under toyMovieIPID (0 when absent), fetches its videos and shows
 * them. The adapter is attached to the scroller only after a non-empty result, so on failure or an
 * empty list the scroller gets no adapter and the placeholder stays.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;


public class ENTToyMovieIPCtrl : MonoBehaviour
{
    public IrregularScroller mIPScroller;
    public ENTToyMovieIPAdapter mAdapter;
    public Image mPlaceholderImage;
    void Start()
    {
        mAdapter = new ENTToyMovieIPAdapter(mIPScroller);
        LoadData();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LoadData()
    {

        int coverId = PlayerPrefs.GetInt("toyMovieIPID");

        ENTToyMovieModel.GetVideoByPlaylistId(coverId, (listBean, errorBean) =>
        {
            if (listBean != null && listBean.Count > 0)
            {
                mPlaceholderImage.gameObject.SetActive(false);
                mAdapter.setData(listBean);
                if (mIPScroller != null)
                {
                    mIPScroller.SetAdapter(mAdapter);
                }

            }
        });

    }
}
