// Sustituto sencillo del motor de Unity: física 2D de cajas sin rotación, colisiones y rayos.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    // Cuerpo de masa 1
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    // Caja centrada en la posición del objeto
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Collider2D otherCollider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // Frenado horizontal de un cuerpo apoyado
        private const float rozamiento = 20;
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> contactos = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // Todas las cajas activas que cruza el rayo, de la más cercana a la más lejana
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 dir = direction.normalized;
            var golpes = new List<(float distancia, Collider2D caja)>();
            foreach (BoxCollider2D caja in Cajas()) {
                // Tramo del rayo dentro de la caja en x y en y
                Vector2 centro = caja.transform.position, medio = caja.size * 0.5f;
                float x1 = (centro.x - medio.x - origin.x) / dir.x, x2 = (centro.x + medio.x - origin.x) / dir.x;
                float y1 = (centro.y - medio.y - origin.y) / dir.y, y2 = (centro.y + medio.y - origin.y) / dir.y;
                float entrada = Math.Max(0, Math.Max(Math.Min(x1, x2), Math.Min(y1, y2)));
                if (entrada <= Math.Min(distance, Math.Min(Math.Max(x1, x2), Math.Max(y1, y2))))
                    golpes.Add((entrada, caja));
            }
            // Hits carry only the collider; Unity's hits also give point, normal and distance.
            return golpes.OrderBy(g => g.distancia).Select(g => new RaycastHit2D { collider = g.caja }).ToArray();
        }

        private static List<BoxCollider2D> Cajas() =>
            Motor.objetos.Where(o => o.activeSelf).Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null).ToList();

        // Mueve los cuerpos, los saca de las cajas fijas que tocan y avisa de los contactos
        internal static void Paso(float dt)
        {
            var ahora = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            List<BoxCollider2D> cajas = Cajas();
            // Bodies collide only with static non-trigger boxes: unlike Unity, bodies never push
            // each other and triggers send no OnTrigger messages.
            var fijas = cajas.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (BoxCollider2D caja in cajas) {
                Rigidbody2D rb = caja.GetComponent<Rigidbody2D>();
                if (rb == null)
                    continue;
                Transform t = caja.transform;
                rb.velocity += gravity * dt;
                t.position += (Vector3)(rb.velocity * dt);
                foreach (BoxCollider2D fija in fijas) {
                    Vector2 d = t.position - fija.transform.position;
                    Vector2 solape = (caja.size + fija.size) * 0.5f - new Vector2(Math.Abs(d.x), Math.Abs(d.y));
                    if (solape.x < 0 || solape.y < 0)
                        continue;
                    ahora.Add((caja, fija));
                    // Sale por el eje de menor solape y pierde la velocidad en ese eje; si está encima, la frena el rozamiento
                    Vector2 v = rb.velocity;
                    if (solape.x < solape.y) {
                        t.position += new Vector3(Math.Sign(d.x) * solape.x, 0, 0);
                        rb.velocity = new Vector2(0, v.y);
                    } else {
                        t.position += new Vector3(0, Math.Sign(d.y) * solape.y, 0);
                        rb.velocity = new Vector2(d.y > 0 ? Math.Sign(v.x) * Math.Max(0, Math.Abs(v.x) - rozamiento * dt) : v.x, 0);
                    }
                }
            }
            foreach (var par in ahora)
                Avisar(par, contactos.Contains(par) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            foreach (var par in contactos.Except(ahora))
                Avisar(par, "OnCollisionExit2D");
            contactos = ahora;
        }

        private static void Avisar((BoxCollider2D a, BoxCollider2D b) par, string mensaje)
        {
            Motor.Enviar(par.a.gameObject, mensaje, new Collision2D { gameObject = par.b.gameObject, otherCollider = par.a });
            Motor.Enviar(par.b.gameObject, mensaje, new Collision2D { gameObject = par.a.gameObject, otherCollider = par.b });
        }
    }
}
