using UnityEngine;

public class ObjectRotator : MonoBehaviour
{
    public float xAxis = 0;
    public float yAxis = 0;
    public float zAxis = 0;
    // Update is called once per frame
    void Update()
    {
        // Speeds are in degrees per second on each axis, scaled by frame time so they do not
        // depend on frame rate.
        gameObject.transform.Rotate(xAxis * Time.deltaTime, yAxis * Time.deltaTime, zAxis * Time.deltaTime);
    }
}
