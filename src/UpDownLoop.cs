/*
 * Moves the object's local position up and down each frame by the sine of an angle that grows at
 * speed per second, scaled by kb.k and shifted by kb.b, while x and z are set to zero.
 */
using UnityEngine;
using static BMath;

public class UpDownLoop : MonoBehaviour {

    public float heightMax = 1f;
    public float heightMin;
    public float speed = 1.5f;

    private float radian;
    
    private Transform trans;
    private KB kb;

    void Awake () {

        trans = transform;

        kb = new KB(-1f, heightMin, 1f, heightMax);
    }
    void Update () {

        radian += speed * Time.deltaTime;
        Vector3 offset = new Vector3(0,kb.k*Mathf.Sin (radian) + kb.b,0);
        trans.localPosition = offset;
    }
}
