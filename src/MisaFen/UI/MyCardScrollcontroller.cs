/*
 * On Start, hands a MyCardAdapter to the assigned CardScroller, which sizes its cards and builds
 * the first visible window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MisaFen.UI
{
public class MyCardScrollController : MonoBehaviour
    {
        public CardScroller scroller;

        private ICardScrollAdapter adapter = new MyCardAdapter();

        // Use this for initialization
        void Start()
        {

            if (scroller != null)
                scroller.SetAdapter(adapter);
            
        }
    }
}
