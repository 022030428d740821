// Sustituto sencillo del motor de Unity: objetos, componentes y transformaciones de la escena.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        // Copia el objeto con copias de sus componentes y la añade a la escena
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject origen = (GameObject)original, copia = new GameObject { tag = origen.tag };
            copia.SetActive(origen.activeSelf);
            // Shallow copies: reference fields stay shared and children are not cloned, unlike
            // Unity.
            foreach (Component c in origen.componentes)
                copia.componentes.Add(c.Copiar(copia));
            copia.transform.position = position;
            copia.transform.rotation = rotation;
            Motor.objetos.Add(copia);
            return copia;
        }

        public static void Destroy(Object obj)
        {
            // A GameObject passed here stays in the scene, where Unity would destroy it.
            if (obj is Component c)
                c.gameObject.componentes.Remove(c);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copiar(GameObject destino)
        {
            Component copia = (Component)MemberwiseClone();
            copia.gameObject = destino;
            return copia;
        }
    }

    public class MonoBehaviour : Component
    {
        // Como en Unity, la corrutina corre hasta su primer yield al empezarla
        public void StartCoroutine(string methodName)
        {
            Motor.Seguir((IEnumerator)GetType().GetMethod(methodName, Motor.todos).Invoke(this, null));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal List<Component> componentes = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject()
        {
            transform = new Transform { gameObject = this };
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            componentes.Add(c);
            return c;
        }
    }

    public class Transform : Component
    {
        private Vector3 posicion;
        private Transform padre;
        private List<Transform> hijos = new List<Transform>();
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);

        // Posición en el mundo: los hijos se mueven con ella
        public Vector3 position {
            get => posicion;
            set {
                Vector3 desplazamiento = value - posicion;
                posicion = value;
                foreach (Transform hijo in hijos)
                    hijo.position += desplazamiento;
            }
        }

        // Al cambiar de padre se mantiene la posición en el mundo
        public Transform parent {
            get => padre;
            set {
                padre?.hijos.Remove(this);
                padre = value;
                value?.hijos.Add(this);
            }
        }

        // Las plataformas no giran: su espacio local coincide con el del mundo
        public void Translate(Vector3 translation) => position += translation;

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }
}
