using UnityEngine;

public class PlataformaMovimiento : MonoBehaviour
{
    public float rangoMovimiento = 2;
    public float velocidad = 1;
    private Vector2 posicionInicial;
    // 1 derecha, -1 izquierda
    private int sentido;

    // Start is called before the first frame update
    void Start()
    {
        posicionInicial = new Vector2(transform.position.x, transform.position.y);
        sentido = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // With rangoMovimiento 2, x swings between start−2 and start+2. It can overshoot by one
        // frame's step before the direction flips.
        if (sentido == 1) {
            if (transform.position.x < posicionInicial.x + rangoMovimiento) {
                // Translate uses local space by default, so a rotated platform moves along its own
                // x axis.
                transform.Translate(Vector2.right * velocidad * Time.deltaTime);
            } else {
                sentido = -1;
            }
        } else if (sentido == -1) {
            if (transform.position.x > posicionInicial.x - rangoMovimiento) {
                transform.Translate(Vector2.left * velocidad * Time.deltaTime);
            } else {
                sentido = 1;
            }
        }
    }

    // Mientras el jugador está encima de la plataforma se mueve con ella
    private void OnCollisionStay2D(Collision2D collision) {
        if (collision.gameObject.tag.Equals("jugador")) {
            // Reparenting on every contact frame makes the player inherit the platform's motion,
            // whichever side it touches.
            collision.transform.parent = transform;
        }
    }

    // Si deja de estar encima de la plataforma se borra el padre
    private void OnCollisionExit2D(Collision2D collision) {
        if (collision.gameObject.tag.Equals("jugador")) {
            // Detaches to the scene root, dropping any parent the player had before.
            collision.transform.parent = null;
        }
    }
}
