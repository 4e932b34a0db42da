/*
 * Eases the camera's x each LateUpdate toward the target's x plus xOffset, then clamps it between
 * minX and maxX, leaving y and z unchanged.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    [Header("Follow")]
    public float smooth = 5f;
    public float xOffset = 5f;

    [Header("Limits")]
    public float minX;
    public float maxX;

    void LateUpdate()
    {
        if (!target) return;

        Vector3 pos = transform.position;

        float targetX = target.position.x + xOffset;

        pos.x = Mathf.Lerp(pos.x, targetX, Time.deltaTime * smooth);

        // limit kamera
        pos.x = Mathf.Clamp(pos.x, minX, maxX);

        transform.position = pos;
    }
}
