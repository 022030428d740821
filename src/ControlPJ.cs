using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player controller. Key presses are latched in Update and consumed once per FixedUpdate.
/// </summary>
public class ControlPJ : MonoBehaviour
{
    public float fuerzaSalto = 12;
    public float fuerzaDash = 25;
    public float aceleracionTerrestre = 50;
    public float aceleracionAerea = 15;
    public float maxVelocidad = 6;
    public float distanciaComer = 10f;

    private Rigidbody2D rb;
    private SpriteRenderer sprRen;
    private Animator animator;
    private ParticleSystem particleSys;
    public GameObject plataforma;

    // Movimiento booleans
    public bool saltando;
    public bool dashDisponible;
    public bool movimientoDisponible;
    public bool enElAire;
    private int numDashes;
    private int trozos;
    // Pulsaciones guardadas en Update hasta el siguiente paso de física
    private bool pulsadoSalto;
    private bool pulsadoComer;
    private bool pulsadoConstruir;
    // ----

    // AUDIOS
    public GameObject audioSourceSalto;
    public GameObject audioSourceDash;
    public GameObject audioSourceAndar;
    public GameObject audioSourceCaida;
    public GameObject audioSourceComer;
    // ----

    private float aceleracion;

    public GameObject panelCongrats;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sprRen = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        particleSys = GetComponent<ParticleSystem>();
        // Particles are stopped at start and only played when a dash begins.
        particleSys.Stop();
        saltando = false;
        dashDisponible = false;
        movimientoDisponible = true;
        enElAire = true;
        numDashes = 0;
        trozos = 0;
        aceleracion = aceleracionTerrestre;
    }

    // En pausa no hay pasos de física y no se guarda nada
    void Update()
    {
        if (Time.timeScale > 0) {
            // |= keeps a press from a frame with no physics step until FixedUpdate consumes it, so
            // quick presses are not lost.
            pulsadoSalto |= Input.GetKeyDown(KeyCode.Space);
            pulsadoComer |= Input.GetMouseButtonDown(0);
            pulsadoConstruir |= Input.GetMouseButtonDown(1);
        }
    }

    void FixedUpdate()
    {
        animator.ResetTrigger("Cayendo");

        // Si se puede mover horizontalmente el personaje
        if (movimientoDisponible && Input.GetKey("a")) {
            animator.ResetTrigger("Cayendo");
            animator.ResetTrigger("Idle");
            if (!enElAire) {
                animator.SetTrigger("Andar");
            }
            
            
            // El personaje siempre gira hacia el lado en el que se mueve
            if (rb.velocity.x > 0) {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            gameObject.transform.rotation = Quaternion.Euler(0, 180, 0);

            // Mientras se pulse solo se aumenta su velocidad hasta cierta velocidad máxima
            rb.AddForce(Vector2.left * aceleracion);
            // Clamp after the force so horizontal speed never exceeds maxVelocidad; vertical speed
            // is untouched.
            if (rb.velocity.x < -maxVelocidad)
                rb.velocity = new Vector2(-maxVelocidad, rb.velocity.y);
        }

        else if (movimientoDisponible && Input.GetKey("d")) {
            animator.ResetTrigger("Cayendo");
            animator.ResetTrigger("Idle");
            if (!enElAire) {
                animator.SetTrigger("Andar");
            }

            // El personaje siempre gira hacia el lado en el que se mueve
            if (rb.velocity.x < 0) {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
            
            // Mientras se pulse solo se aumenta su velocidad hasta cierta velocidad máxima
            rb.AddForce(Vector2.right * aceleracion);
            if (rb.velocity.x > maxVelocidad)
                rb.velocity = new Vector2(maxVelocidad, rb.velocity.y);
        }

        // Si no se mueve porque está haciendo dash
        else if (dashDisponible) {
            // Resistencia del aire según el sentido del movimiento
            if (rb.velocity.x > 0) {
                // This braking only runs while a dash is available, that is from 0.6 s after a
                // jump until landing or dashing.
                rb.AddForce(Vector2.left * aceleracion);
            }
            else if (rb.velocity.x < 0) {
                rb.AddForce(Vector2.right * aceleracion);
            }
        }
        
        // Si no se mueve ni hace dash, el personaje va despacio y pasa al estado Cayendo o Idle si está en el suelo
        else if (rb.velocity.x < 0.5f && rb.velocity.x > -0.5f) {
            animator.ResetTrigger("Andar");
            if (!enElAire) {
                animator.ResetTrigger("Cayendo");
                animator.SetTrigger("Idle");
            } else {
                animator.ResetTrigger("Idle");
            }
        }



        // Si se pulsa el botón de salto en una plataforma se realiza el salto
        if (pulsadoSalto && !saltando) {
            // Set at once, not when the impulse arrives, so a second press during the 0.3 s wait
            // cannot start another jump.
            saltando = true;
            audioSourceSalto.GetComponent<AudioSource>().Play();
            animator.ResetTrigger("Idle");
            animator.ResetTrigger("Andar");
            animator.ResetTrigger("Caida");
            animator.SetTrigger("Saltar");
            StartCoroutine("saltar");
            StartCoroutine("activarDash");
        }
        
        // Si se está saltando y tienes al menos un dash para propulsarte con movimientos libres
        else if (pulsadoSalto && saltando && dashDisponible && numDashes > 0) {
            audioSourceDash.GetComponent<AudioSource>().Play();
            // Velocity is zeroed so the dash direction comes only from the cursor. If the cursor
            // is exactly on the frog, the normalized direction is zero and the dash just stops it.
            rb.velocity = new Vector2(0, 0);

            // Add a force in the mouse direction
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 posAux = new Vector2(mousePos.x, mousePos.y);
            Vector2 dirAux = posAux - new Vector2(transform.position.x, transform.position.y);
            Vector2 dir = dirAux.normalized;
            rb.AddForce(dir * fuerzaDash, ForceMode2D.Impulse);
            // Steering and further dashes stay off until OnCollisionEnter2D restores them on
            // landing.
            dashDisponible = false;
            movimientoDisponible = false;
            numDashes--;

            // Activo el sistema de partículas
            particleSys.Play();

            // Activo la animación de dash
            animator.SetTrigger("Dash");

            // Detenemos el dash
            StartCoroutine("pararDash");
        }

        // Si se pulsa el botón para comer y se está sobre un trozo, se consume y se gana un dash más
        if (pulsadoComer)
        {
            audioSourceComer.GetComponent<AudioSource>().Play();
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 posAux = new Vector2(mousePos.x, mousePos.y);
            Vector2 posPJ = new Vector2(transform.position.x, transform.position.y);
            Vector2 dirAux = posAux - posPJ;
            // Lanza un rayo en la dirección de la pulsación del ratón para detectar trozos o secciones de plataforma
            RaycastHit2D[] hits = Physics2D.RaycastAll(posPJ, dirAux, distanciaComer);
            for (int i = 0; i < hits.Length; i++) {
                // Selecciona un objeto comida (trozo o sección de plataforma) y lo desactiva
                if (hits[i].collider.tag.Equals("trozo") || hits[i].collider.tag.Equals("pieza")) {
                    RaycastHit2D theHit = hits[i];
                    // La rana se gira hacia el lado en el que está el trozo
                    if (theHit.transform.position.x < transform.position.x) {
                        gameObject.transform.rotation = Quaternion.Euler(0, 180, 0);
                    } else {
                        gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                    }

                    // Pasa a la animación de comer independientemente del estado
                    animator.ResetTrigger("Cayendo");
                    if (enElAire)
                        animator.SetTrigger("Caida");
                    
                    animator.SetTrigger("Comer");

                    // Desactiva el objeto comida
                    theHit.collider.gameObject.SetActive(false);

                    // A trozo gives one dash and one trozo. A pieza gives three trozos and no
                    // dash, so eating a built platform refunds exactly its cost of 3.
                    if (hits[i].collider.tag.Equals("trozo"))
                        numDashes++;

                    trozos++;
                    if (hits[i].collider.tag.Equals("pieza"))
                        trozos += 2;
                    break;
                }
            }
        }

        // Si se pulsa click derecho y se tiene al menos 3 trozos
        if (pulsadoConstruir && trozos >= 3) {
            // Se crea una plataforma en la casilla desde donde se pulsa el click
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 position = new Vector3(mousePos.x, mousePos.y, 0);

            GameObject obj = (GameObject)Instantiate(plataforma, position, new Quaternion());
            // Tagging it pieza makes it count as ground in the collision handlers and makes it
            // edible again.
            obj.tag = "pieza";

            trozos -= 3;
        }
        // Every latched press acts at most once. A press that could not act, such as a jump in
        // mid-air with no dash, is dropped here.
        pulsadoSalto = pulsadoComer = pulsadoConstruir = false;

        // Cambios que solo ocurren cuando cae
        if (rb.velocity.y < 0) {
            // La gravedad se aumenta cuando cae, para que la caída sea más natural
            rb.AddForce(new Vector2(0, Physics2D.gravity.y * 2.5f));

            animator.ResetTrigger("Andar");
            animator.ResetTrigger("Idle");
            animator.ResetTrigger("Caida");
            if (enElAire)
                animator.SetTrigger("Cayendo");
        }
    }

    // Detecta las colisiones con las plataformas y con el techo
    private void OnCollisionEnter2D(Collision2D collision) {
        // Si el objeto del que sale el script colisiona con una plataforma
        if (collision.otherCollider.gameObject == gameObject && (collision.gameObject.tag.Equals("plataforma") || collision.gameObject.tag.Equals("pieza") || collision.gameObject.tag.Equals("Respawn"))) {
            animator.ResetTrigger("Dash");
            animator.ResetTrigger("Saltar");
            // Sound and the Caida trigger only fire on a real landing, not on extra contacts while
            // already grounded.
            if (enElAire) {
                animator.SetTrigger("Caida");
                audioSourceCaida.GetComponent<AudioSource>().Play();
            }
            saltando = false;
            dashDisponible = false;
            movimientoDisponible = true;
            enElAire = false;
            aceleracion = aceleracionTerrestre;
        }

        // Si choca con el techo, se termina el nivel
        else if (collision.gameObject.tag.Equals("techo")) {
            panelCongrats.SetActive(true);
            // A timeScale of 0 stops physics steps and input latching, so the frog freezes behind
            // the panel.
            Time.timeScale = 0f;
        }
    }

    // Cuando deja de tocar una plataforma y pasa a estar en estado de no saltando
    private void OnCollisionExit2D(Collision2D collision) {
        // Comprueba que es el objeto del que sale el script el que colisiona
        if (collision.otherCollider.gameObject == gameObject) {
            // Si la colisión es con una plataforma pasa a saltando
            if (collision.gameObject.tag.Equals("plataforma") || collision.gameObject.tag.Equals("pieza")) {
                animator.ResetTrigger("Idle");
                saltando = true;
                dashDisponible = false;
                movimientoDisponible = true;
                enElAire = true;
                aceleracion = aceleracionAerea;
            }
        }
    }

    // Se detiene el dash para que vaya disminuyendo su velocidad durante un rato,
    // si la velocidad no es alta la detiene completamente
    IEnumerator pararDash() {
        // Ten steps each remove 10% of x speed and 20% of upward speed. About 0.9^10 ≈ 35% of x
        // and 0.8^10 ≈ 11% of upward y remain.
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < 10; i++) {
            rb.velocity -= new Vector2(rb.velocity.x * 0.1f, 0);
            if (rb.velocity.y > 0)
                rb.velocity -= new Vector2(0, rb.velocity.y * 0.2f);
            yield return new WaitForSeconds(0.01f);
        }
    }

    // Se activa el dash después de cierto tiempo desde que lanza el salto
    IEnumerator activarDash() {
        // Fires 0.6 s after the press, which is 0.3 s after the jump impulse.
        yield return new WaitForSeconds(0.6f);
        dashDisponible = true;
    }

    // Aplica la fuerza de salto vertical y pasa a estado de saltando
    IEnumerator saltar() {
        yield return new WaitForSeconds(0.3f);
        rb.AddForce(Vector2.up * fuerzaSalto, ForceMode2D.Impulse);
        saltando = true;
    }
}
