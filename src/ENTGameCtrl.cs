/*
 * Game tab list. Start wires an ENTGameScrollAdapter to the scroller and requests the user's game
 * topics and history, page 1 with up to 500 entries. A non-empty reply hides the placeholder,
 * loads the adapter and refreshes the scroller.
 */
using UnityEngine;
using MisaFen.UI;
using UnityEngine.UI;

/// <summary>
/// E n t game ctrl.
/// </summary>
public class ENTGameCtrl : MonoBehaviour
{
    public IrregularScroller mScroller;

    public Image mPlaceholderImage;

    ENTGameScrollAdapter mAdapter;
    // Use this for initialization
    void Start()
    {
        // The adapter is created before the request, so the reply callback always has one to fill.
        mAdapter = new ENTGameScrollAdapter(mScroller);
        if (mScroller != null)
        {        
            mScroller.SetAdapter(mAdapter);
        }  
        LoadData();
    }

    // Update is called once per frame
    void Update()
    {
    }
    #region 数据加载

    /// <summary>
    /// Loads the data.
    /// </summary>
    void LoadData()
    {
        int userId = PlayerPrefs.GetInt("userId");
        ENTGameModel.GetGameTopicsAndHistoryList(userId, 1, 500,(listBean, errorBean) => {
            // A null, empty or failed reply keeps the placeholder visible and leaves the list
            // unchanged.
            if (listBean!= null && listBean.Count>0 )
            {
                mPlaceholderImage.gameObject.SetActive(false);
                mAdapter.setData(listBean);
                mScroller.Refresh();
            }
        });
    }
    #endregion

}
