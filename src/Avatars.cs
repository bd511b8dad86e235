/*
 * Data bean for one avatar entry, holding its image URL.
 */
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using UnityImageLoader;

public class Avatars : BaseBean {
    public string url;
}
