/*
 * Data bean for a list of avatars together with a count field.
 */
using Pathfinding.Serialization.JsonFx;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityImageLoader;

public class AvatarsBean : BaseBean
{
    public int count;
    public List<Avatars> list;
}
