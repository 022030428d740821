using UnityEngine;

public class Trozo : MonoBehaviour
{
    public float velocidadRotacion = 120f;

    // Update is called once per frame
    void Update()
    {
        // Spins about z at velocidadRotacion degrees per second, independent of frame rate.
        transform.Rotate(Vector3.forward * velocidadRotacion * Time.deltaTime);
    }
}
