// Sustituto sencillo del motor de Unity: la parte del anfitrión que corre los scripts de la escena
// (fotogramas, mensajes, corrutinas, física y carga de escenas). No dibuja nada.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Motor
    {
        public static List<GameObject> objetos = new List<GameObject>();
        // Código que construye cada escena, por su nombre
        public static Dictionary<string, Action> escenas = new Dictionary<string, Action>();
        public static float tiempo;
        public static bool salir;
        internal static string escenaPendiente;
        // Los mensajes se buscan por nombre, también los privados, como hace Unity
        internal const BindingFlags todos = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static List<(IEnumerator pasos, float despertar)> corrutinas = new List<(IEnumerator, float)>();
        private static HashSet<MonoBehaviour> iniciados = new HashSet<MonoBehaviour>();

        // Tira la escena actual y construye la pedida
        public static void Cargar(string nombre)
        {
            objetos.Clear();
            corrutinas.Clear();
            iniciados.Clear();
            Physics2D.contactos.Clear();
            escenaPendiente = null;
            escenas[nombre]();
        }

        // Un fotograma de 0.02 s escalado por Time.timeScale
        public static void Paso()
        {
            tiempo += Time.deltaTime;
            EnviarATodos("Start");
            if (Time.timeScale > 0) {
                EnviarATodos("FixedUpdate");
                // Exactly one physics step runs per frame; Unity may run several or none.
                Physics2D.Paso(Time.deltaTime);
            }
            EnviarATodos("Update");
            var esperando = corrutinas;
            corrutinas = new List<(IEnumerator, float)>();
            foreach (var c in esperando) {
                if (c.despertar <= tiempo)
                    Seguir(c.pasos);
                else
                    corrutinas.Add(c);
            }
            Input.teclaPulsada = KeyCode.None;
            Input.botonPulsado = -1;
            if (escenaPendiente != null)
                Cargar(escenaPendiente);
        }

        // Avanza la corrutina hasta su siguiente espera
        internal static void Seguir(IEnumerator pasos)
        {
            if (pasos.MoveNext())
                corrutinas.Add((pasos, tiempo + (pasos.Current is WaitForSeconds espera ? espera.segundos : 0)));
        }

        private static void EnviarATodos(string mensaje)
        {
            foreach (GameObject o in objetos.ToArray())
                Enviar(o, mensaje);
        }

        // Start solo llega una vez a cada script; los objetos inactivos no reciben nada
        internal static void Enviar(GameObject o, string mensaje, params object[] argumentos)
        {
            if (!o.activeSelf)
                return;
            foreach (MonoBehaviour m in o.componentes.OfType<MonoBehaviour>().ToArray()) {
                if (mensaje != "Start" || iniciados.Add(m))
                    m.GetType().GetMethod(mensaje, todos)?.Invoke(m, argumentos);
            }
        }
    }
}
