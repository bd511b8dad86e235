using UnityEngine;

/// <summary>
/// This interface is used to pass data to the main scene.The implementation classes of this interface will jump to the main scene, giving priority to the incoming data.
/// </summary>
public interface IJumpMainScene
{
    int propertyId { get; set; }
    string fromScene { get; set; }
}

/// <summary>
/// Main scene data.
/// </summary>
public class MainSceneData : IJumpMainScene
{
    public int propertyId { get; set; }
    public string fromScene { get; set; }
}
