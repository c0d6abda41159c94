/*
 * Bobs the object vertically by adding a sine-shaped offset each frame. Frequency sets the cycle
 * speed and Amplitude the largest per-frame step.
 */
using UnityEngine;

public class SpaceCarScript : MonoBehaviour
{

    [SerializeField] private float Frequency = 4.0f;
    [SerializeField] private float Amplitude = 0.002f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = transform.position + new Vector3(0, Mathf.Sin(Time.time * Frequency)* Amplitude , 0);
    }
}
