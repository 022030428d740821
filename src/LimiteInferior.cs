/*
 * Reloads the scene named Juego when an object tagged jugador collides with this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LimiteInferior : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag.Equals("jugador"))
            SceneManager.LoadScene("Juego");
    }
}
