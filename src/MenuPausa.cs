using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Escape toggles pause. A timeScale of 0 freezes physics and any waits in scaled time.
/// </summary>
public class MenuPausa : MonoBehaviour
{
    public GameObject menuPausa;
    public bool pausa = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (pausa) {
                Continuar();
            } else {
                Pausa();
            }
        }
    }

    /**
    Método para activar la pausa
    */
    private void Pausa() {
        menuPausa.SetActive(true);
        Time.timeScale = 0f;
        pausa = true;
    }

    /**
    Método para desactivar la pausa
    */
    public void Continuar() {
        menuPausa.SetActive(false);
        Time.timeScale = 1f;
        pausa = false;
    }

    /**
    Método para reiniciar por completo el nivel
    */
    public void Reiniciar() {
        // timeScale survives scene loads, so it must be restored or a restart from pause would
        // begin frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene("Juego");
    }

    /**
    Método para salir del juego
    */
    public void Salir() {
        // Has no effect when run inside the editor.
        Application.Quit();
    }
}
