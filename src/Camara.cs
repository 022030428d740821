/*
 * Tracks naughtyFrog's height each frame at x 0 and z offsetZ, never going below the camera's
 * starting height.
 */
using UnityEngine;

public class Camara : MonoBehaviour
{
    public GameObject naughtyFrog;

    public float offsetZ = -1;

    private float alturaInicial;

    private Vector3 offsetVector;

    void Start()
    {
        offsetVector = new Vector3(0, 0, offsetZ);
        alturaInicial = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(0, naughtyFrog.transform.position.y, 0) + offsetVector;
        // With a start height of 5 and the frog at y 2, the camera's y is clamped to 5.
        if (transform.position.y < alturaInicial)
            transform.position = new Vector3(0, alturaInicial, 0) + offsetVector;
    }
}
