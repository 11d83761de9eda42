/*
 * Slides this object backward along its forward axis at speed units per second for timeDuration
 * seconds after Start, then stops.
 */
using UnityEngine;

public class Projector : MonoBehaviour
{

    public bool move = false;
    float timer = 0;
    public float timeDuration = 1;
    public float speed=2;
    void Start()
    {
        timer = 0;
        move = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (!move) return;
        // The frame that reaches timeDuration clears move but still applies this frame's step
        // below.
        timer += Time.deltaTime;
        if (timer >= timeDuration)
        {
            timer = 0;
            move = false;
        }
        // With speed 2 and timeDuration 1 the object moves about 2 units in total.
        transform.position -= transform.forward * speed * Time.deltaTime;
    }
}
