/*
 * A MonoBehaviour with an empty Start, so attaching it adds no behavior.
 */
using UnityEngine;

namespace cn.sharesdk.unity3d.sdkporter
{

	public class ManagePlatforms: MonoBehaviour
	{

		void Start ()
		{

		}

	}
}
