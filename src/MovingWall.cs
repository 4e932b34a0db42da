/*
 * Slides the object back and forth along x between minX and maxX at a steady speed, turning only
 * after passing a bound.
 */
using UnityEngine;

public class MovingWall : MonoBehaviour
{
    public float speed = 2f;
    public float minX;
    public float maxX;

    bool movingRight = true;

    void Update()
    {
        float dir = movingRight ? 1 : -1;

        transform.position += Vector3.right * dir * speed * Time.deltaTime;

        if (transform.position.x > maxX)
            movingRight = false;
        else if (transform.position.x < minX)
            movingRight = true;
    }
}
