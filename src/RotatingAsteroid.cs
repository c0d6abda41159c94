/*
 * Spins the object about its local up axis each frame at RotateSpeed times 5 degrees per second,
 * which is 20 by default.
 */
using UnityEngine;

public class RotatingAsteroid : MonoBehaviour
{
    [SerializeField] private float RotateSpeed = 4.0f;

    float GlobalSpeedModifier = 5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * RotateSpeed * GlobalSpeedModifier);
    }
}
