// Sustituto sencillo del motor de Unity: entrada del jugador, cámara, tiempo, escenas y salida.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape }

    // El anfitrión dice qué teclas se mantienen y qué tecla y botón se pulsan en este fotograma
    public static class Input
    {
        public static HashSet<string> teclas = new HashSet<string>();
        public static KeyCode teclaPulsada;
        public static int botonPulsado = -1;
        public static Vector3 mousePosition;

        public static bool GetKey(string name) => teclas.Contains(name);
        public static bool GetKeyDown(KeyCode key) => key == teclaPulsada;
        public static bool GetMouseButtonDown(int button) => button == botonPulsado;
    }

    // Cámara ortográfica: un punto de pantalla se mide en unidades del mundo desde el centro de la vista
    public class Camera : Component
    {
        public static Camera main => Motor.objetos.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Adds the point to the camera position as world units, where Unity converts from pixels.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => 0.02f * timeScale;
    }

    public class WaitForSeconds
    {
        public float segundos;

        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public static class Application
    {
        public static void Quit() => Motor.salir = true;
    }
}

namespace UnityEngine.SceneManagement
{
    // La escena se vuelve a construir al acabar el fotograma
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Motor.escenaPendiente = sceneName;
    }
}
