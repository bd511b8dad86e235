using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace MisaFen.UI
{
    public interface ICardScrollAdapter {
        void OnBindItem(CardItem item, int index);
        void SetData(IList data);
        Vector2 GetItemSize();
        int GetItemCount ();
        CardItem GetItem (Transform parent, int index);
    }
}
