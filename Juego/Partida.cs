/*
 * Builds the level as game objects in Motor and plays it from text commands, one per line, read
 * from the file named by the first argument or from standard input. Main registers ConstruirNivel
 * as the "Juego" scene, so every later load rebuilds the level and reassigns the static fields.
 * Jugar turns each line into Input state or a menu call and then steps Motor frame by frame.
 * Estado reads the result back for printing. The static fields hold objects only after the scene
 * has been built once.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// Hace lo que en Unity hacen la escena "Juego" y el jugador: construye el nivel y lo juega con la entrada escrita
public static class Partida
{
    /// <summary>
    /// Reassigned on every scene load, so a reference kept from before a reload still points at the
    /// discarded frog; the tests compare against one to detect a restart.
    /// </summary>
    public static GameObject rana;
    public static GameObject camara;
    public static GameObject movil;
    public static GameObject inestable;
    public static MenuPausa menu;

    public static void Main(string[] args)
    {
        // Makes float.Parse of the commands and the "0.00" formats in Estado use a dot as the
        // decimal separator whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Motor.escenas["Juego"] = ConstruirNivel;
        Motor.Cargar("Juego");
        TextReader entrada = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        // Ends at end of input or once Application.Quit, reached through the "salir" command, sets
        // Motor.salir.
        for (string linea; !Motor.salir && (linea = entrada.ReadLine()) != null;) {
            if (Jugar(linea))
                Console.WriteLine(linea + " -> " + Estado());
        }
    }

    // El nivel "Juego", como lo tendría su escena
    public static void ConstruirNivel()
    {
        // Prefab de la plataforma que construye la rana: no está en el nivel
        GameObject plataforma = new GameObject();
        // Never added to Motor.objetos, so it takes no physics or messages and is not counted; 2
        // by 0.5 is the size each copy of it inherits.
        plataforma.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);

        // The frog is 1 by 1 at y 1, so its bottom at 0.5 rests exactly on the top of the 20-wide
        // ground centred at y 0 with height 1.
        rana = Crear("jugador", 0, 1, 1, 1);
        rana.AddComponent<Rigidbody2D>();
        rana.AddComponent<SpriteRenderer>();
        rana.AddComponent<Animator>();
        rana.AddComponent<ParticleSystem>();
        ControlPJ control = rana.AddComponent<ControlPJ>();
        control.plataforma = plataforma;
        // These sound and panel objects are not in Motor.objetos either, so they get no messages;
        // panels start inactive, so activeSelf shows when the game turns them on.
        control.audioSourceSalto = Audio();
        control.audioSourceDash = Audio();
        control.audioSourceAndar = Audio();
        control.audioSourceCaida = Audio();
        control.audioSourceComer = Audio();
        control.panelCongrats = Panel();

        camara = Crear("MainCamera", 0, 3);
        camara.AddComponent<Camera>();
        camara.AddComponent<Camara>().naughtyFrog = rana;

        Crear("Respawn", 0, 0, 20, 1);
        Crear("plataforma", 5, 4, 3, 0.5f);
        movil = Crear("plataforma", -5, 4, 3, 0.5f);
        movil.AddComponent<PlataformaMovimiento>();
        inestable = Crear("plataforma", 0, 10, 3, 0.5f);
        inestable.AddComponent<PlataformaInestable>();
        // Triggers are left out of the fixed boxes in Physics2D.Paso, so the frog passes through
        // these pieces, while raycasts still hit them.
        foreach ((float x, float y) in new[] { (2f, 2f), (-2f, 2f), (0f, 5f) }) {
            GameObject trozo = Crear("trozo", x, y, 0.5f, 0.5f);
            trozo.GetComponent<BoxCollider2D>().isTrigger = true;
            trozo.AddComponent<Trozo>();
        }

        Crear("techo", 0, 20, 40, 1);
        Crear("Untagged", 0, -30, 200, 2).AddComponent<LimiteInferior>();
        menu = Crear("Untagged", 0, 0).AddComponent<MenuPausa>();
        menu.menuPausa = Panel();
    }

    private static GameObject Crear(string tag, float x, float y, float ancho = 0, float alto = 0)
    {
        GameObject o = new GameObject { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        // A zero width means no collider, so the camera and menu objects take no part in physics
        // or raycasts.
        if (ancho > 0)
            o.AddComponent<BoxCollider2D>().size = new Vector2(ancho, alto);
        Motor.objetos.Add(o);
        return o;
    }

    private static GameObject Audio()
    {
        GameObject o = new GameObject();
        o.AddComponent<AudioSource>();
        return o;
    }

    private static GameObject Panel()
    {
        GameObject o = new GameObject();
        o.SetActive(false);
        return o;
    }

    // Juega una línea de la entrada fotograma a fotograma; false si no se entiende
    public static bool Jugar(string linea)
    {
        // A blank line leaves p empty, so p[0] throws IndexOutOfRangeException and the line is
        // reported as unknown; a missing or non-numeric count after "a", "d" or "esperar" fails
        // the same way.
        string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // La rana atiende una pulsación en el paso de física del fotograma siguiente
        int fotogramas = 2;
        try {
            switch (p[0]) {
                // The key stays in Input.teclas for all requested frames and is cleared after
                // them; "d 30" holds d for 30 frames, 0.6 s at timeScale 1.
                case "a": case "d": fotogramas = int.Parse(p[1]); Input.teclas.Add(p[0]); break;
                case "esperar": fotogramas = int.Parse(p[1]); break;
                // Single presses are reset by Motor.Paso at the end of the first frame.
                case "espacio": Input.teclaPulsada = KeyCode.Space; break;
                case "esc": Input.teclaPulsada = KeyCode.Escape; break;
                case "clic": case "clicder":
                    // Screen coordinates: the camera stub adds them to the camera position, so
                    // "clic 2 -1" with the camera at (0,3) aims at world (2,2).
                    Input.mousePosition = new Vector3(float.Parse(p[1]), float.Parse(p[2]), 0);
                    Input.botonPulsado = p[0] == "clic" ? 0 : 1;
                    break;
                // Menu calls act at once; the two frames then run like for any other command.
                case "continuar": menu.Continuar(); break;
                case "reiniciar": menu.Reiniciar(); break;
                case "salir": menu.Salir(); break;
                default: throw new FormatException();
            }
        } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
            Console.WriteLine("Línea desconocida: " + linea);
            return false;
        }
        // A zero or negative count runs no frames.
        for (int i = 0; i < fotogramas; i++)
            Motor.Paso();
        Input.teclas.Clear();
        return true;
    }

    public static string Estado()
    {
        ControlPJ control = rana.GetComponent<ControlPJ>();
        Vector3 p = rana.transform.position;
        Vector2 v = rana.GetComponent<Rigidbody2D>().velocity;
        return $"t={Motor.tiempo:0.00} rana=({p.x:0.00}, {p.y:0.00}) v=({v.x:0.00}, {v.y:0.00}) " +
            $"mira={(rana.transform.rotation.y != 0 ? "izquierda" : "derecha")} saltando={control.saltando} enElAire={control.enElAire} " +
            $"dashDisponible={control.dashDisponible} movimientoDisponible={control.movimientoDisponible} " +
            $"trozos={Activos("trozo")} piezas={Activos("pieza")} camara={camara.transform.position.y:0.00} " +
            $"movil={movil.transform.position.x:0.00} inestable=({inestable.transform.position.x:0.00}, {inestable.transform.position.y:0.00}) " +
            $"pausa={menu.pausa} congrats={control.panelCongrats.activeSelf} timeScale={Time.timeScale}";
    }

    /// <summary>
    /// Inactive objects stay in Motor.objetos until the next load, so only activeSelf tells present
    /// objects from removed ones.
    /// </summary>
    private static int Activos(string tag) => Motor.objetos.Count(o => o.activeSelf && o.tag == tag);
}
