// Stand-in for the EasyTouch plugin (HedgehogTeam.EasyTouch): the scripts only import the namespace, so only its main component is here.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
    }
}
