/*
 * Drops the platform three seconds after the jugador-tagged object touches it, parks it 50 units
 * right three seconds later, and restores its start pose five seconds after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlataformaInestable : MonoBehaviour
{
    private Vector3 posicionInicial;
    private bool tocada;
    void Start()
    {
        posicionInicial = transform.position;
        tocada = false;
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag.Equals("jugador") && !tocada) {
            tocada = true;
            StartCoroutine("caerydestruir");
        }
    }

    IEnumerator caerydestruir() {
        // Tiempo de espera hasta que caiga
        yield return new WaitForSeconds(3);

        // Gravity now acts through the added Rigidbody2D.
        gameObject.AddComponent<Rigidbody2D>();

        // Tiempo de espera hasta que reaparezca en otro sitio
        yield return new WaitForSeconds(3);

        gameObject.transform.position = posicionInicial + (Vector3.right * 50);
        Destroy(gameObject.GetComponent<Rigidbody2D>());

        yield return new WaitForSeconds(5);
        transform.position = posicionInicial;
        transform.rotation = new Quaternion();
        // Clearing the flag only at the end keeps further touches from starting overlapping
        // sequences.
        tocada = false;
    }
}
