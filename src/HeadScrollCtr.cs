/*
 * On Start, fetches the default avatar list and gives it to the scroller through an
 * AvatarsAdapter. A null result leaves the scroller as it was.
 */
using MisaFen.UI;
using UnityEngine;

public class HeadScrollCtr : MonoBehaviour
{
    public Scroller mScrollView;
    private AvatarsAdapter mAdapter = new AvatarsAdapter();
    // Use this for initialization
    void Start ()
    {
        GetUserAvatars();
    }

    public void GetUserAvatars() {
        AccountModel.GetDefaultAvatars((data, err) => {
            if (data != null)
            {
                if (mAdapter != null) {
                    mAdapter.setData(data.list);
                }
                if (mScrollView != null) {
                    // The adapter already holds the new data when it is attached to the scroller.
                    mScrollView.SetAdapter(mAdapter);
                }
            }
            else {
            }
        });
    }
}
