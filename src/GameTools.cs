/*
 * Instantiates prefabs under a parent. The loading variants read the prefab from Resources by path
 * and then delegate to the instantiating ones.
 */
using UnityEngine;

public static class GameTools
{ 
    public static GameObject AddChild(Transform parent, GameObject prefab)
    {
        GameObject go = GameObject.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent rather than preserving its world placement.
            t.SetParent(parent, false);
            // Only the root object gets the parent's layer; children keep the layers stored in the
            // prefab.
            go.layer = parent.gameObject.layer;
        }
        // When parent is null the instance is returned unparented, with its own layer.
        return go; 
    }

	//动态加载预制件
	public static GameObject DyNamicLoadPrefabs(Transform parent, string path)
	{
        GameObject prefab = Resources.Load(path) as GameObject;
        return AddChild(parent, prefab);
	}

    public static  GameObject AddPrefabs(Transform parent, GameObject prefab, float PosX, float PosY)
    {
        GameObject go = GameObject.Instantiate(prefab);
        if (go != null && parent != null)
        {
            // The position is set before parenting, but because SetParent keeps local values,
            // (PosX, PosY, 0) ends up as the local position under the parent.
            go.transform.localPosition = new Vector3(PosX, PosY, 0);
            Transform t = go.transform;
            t.SetParent(parent, false);
            go.layer = parent.gameObject.layer;
        }
        return go;
    }

    //动态加载预制件并且修改预制件位置
    public static GameObject ModifyTransformPrefabs(Transform parent, string path, float PosX, float PosY)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        return AddPrefabs(parent, prefab, PosX, PosY);
    }
}
