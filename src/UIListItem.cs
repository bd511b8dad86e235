/*
 * Base list entry that stores its index on Init and returns its GameObject.
 */
using UnityEngine;

public class UIListItem : MonoBehaviour {
	protected int _index;

	public int index {
		get {
			return _index;
		}
	}

	public virtual GameObject Init (int index)
	{
		_index = index;
		return gameObject;
	}
}
