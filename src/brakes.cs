/*
 * Tilts the object about its local x axis from brakes input.
 */
using System;
using UnityEngine;

[Serializable]
public class brakes : MonoBehaviour
{
    public float speed;

    public virtual void Update()
    {
        // Degrees per second equal speed times the raw axis value.
        transform.Rotate(new Vector3(Input.GetAxisRaw("brakes"), 0f, 0f) * Time.deltaTime * speed);
    }
}
