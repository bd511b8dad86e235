// Stand-in for the EnhanceScrollView carousel (namespace UMG): the items are the EnhanceItem children of the view; one is in the
// centre (the first at start), and a tap on another item brings that one to the centre on the next frame, as the scroll settles.
using System.Collections.Generic;
using UnityEngine;

namespace UMG
{
    public class EnhancelScrollView : MonoBehaviour
    {
        public delegate void OnCenterChange();

        static EnhancelScrollView instance;
        public OnCenterChange onCenterChange;
        EnhanceItem target;

        public EnhanceItem centerItem { get; private set; }

        public static EnhancelScrollView GetInstance()
        {
            return instance;
        }

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            EnhanceItem[] items = GetComponentsInChildren<EnhanceItem>();
            if (target == null && items.Length > 0)
                target = items[0];
        }

        void Update()
        {
            if (target != null && target != centerItem)
            {
                centerItem = target;
                if (onCenterChange != null)
                    onCenterChange();
            }
        }

        internal void MoveTo(EnhanceItem item)
        {
            target = item;
        }
    }

    public class EnhanceItem : MonoBehaviour
    {
        void OnClick()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
                foreach (EnhancelScrollView view in t.GetComponents<EnhancelScrollView>())
                {
                    view.MoveTo(this);
                    return;
                }
        }
    }
}
