/*
 * Plays the level through Partida.Jugar, the same command path the console uses, and checks frog,
 * camera, platform and menu state afterwards. xUnit makes a new instance for each test, so the
 * constructor reloads the scene before every test. Helpers read Partida.rana anew on each use
 * because a reload replaces the frog. Positions are set directly with Colocar before frames run;
 * each frame is 0.02 s, so "esperar 50" is one second.
 */
using System;
using UnityEngine;
using Xunit;

// Cada prueba juega el nivel "Juego" con la entrada del ejemplo; el motor es estático y van de una en una
public class PruebasJuego
{
    public PruebasJuego()
    {
        // Motor.Paso skips physics while timeScale is 0, and pausing or finishing the level leaves
        // it at 0, which would freeze the next test.
        Time.timeScale = 1;
        Motor.escenas["Juego"] = Partida.ConstruirNivel;
        Motor.Cargar("Juego");
    }

    private static ControlPJ Control => Partida.rana.GetComponent<ControlPJ>();
    private static Vector3 Posicion => Partida.rana.transform.position;
    private static Vector2 Velocidad => Partida.rana.GetComponent<Rigidbody2D>().velocity;
    private static int Activos(string tag) => Motor.objetos.FindAll(o => o.activeSelf && o.tag == tag).Count;

    /// <summary>
    /// Fails the test on any line Partida.Jugar rejects, naming that line.
    /// </summary>
    private static void Jugar(params string[] lineas)
    {
        foreach (string linea in lineas)
            Assert.True(Partida.Jugar(linea), linea);
    }

    // Pone la rana donde empieza lo que se prueba
    private static void Colocar(float x, float y) => Partida.rana.transform.position = new Vector3(x, y, 0);

    [Fact]
    public void AndaHastaLaVelocidadMaximaYSeGira()
    {
        // Five frames let the frog settle; holding d for 30 frames is 0.6 s of walking.
        Jugar("esperar 5", "d 30");
        Assert.True(Posicion.x > 2 && Velocidad.x > 1 && Velocidad.x <= Control.maxVelocidad);
        Jugar("a 5");
        // A y component above 0.99 means a 180 degree turn about y, whose y component is sin 90°.
        Assert.True(Velocidad.x < 0 && Partida.rana.transform.rotation.y > 0.99f);
    }

    [Fact]
    public void SaltaDesdeUnaPlataformaYAterriza()
    {
        // The platform at y 4 has its top at 4.25, so a frog of height 1 rests with its centre at
        // 4.75.
        Colocar(5, 4.75f);
        // Pulsar otra vez antes del impulso no salta dos veces
        Jugar("esperar 5", "espacio", "esperar 10", "espacio");
        Assert.Equal(4.75f, Posicion.y, 2);
        Jugar("esperar 20");
        // Twenty frames later it still rises, but slower than the jump force because gravity has
        // been slowing it.
        Assert.True(Velocidad.y > 0 && Velocidad.y < Control.fuerzaSalto && Control.saltando && Control.enElAire);
        Jugar("esperar 150");
        Assert.Equal(4.75f, Posicion.y, 2);
        Assert.False(Control.saltando || Control.enElAire);
    }

    [Fact]
    public void ComeConClicSoloLoQueEstaEnElRayoYAlAlcance()
    {
        // With the camera at (0,3) this aims at world (5,1), where no piece lies, so all three
        // remain; the next click aims at the piece at (2,2).
        Jugar("esperar 2", "clic 5 -2");
        Assert.Equal(3, Activos("trozo"));
        Jugar("clic 2 -1");
        Assert.Equal(2, Activos("trozo"));
        // From x 9 the piece at (-2,2) is out of reach, so the click eats nothing.
        Colocar(9, 1);
        Jugar("esperar 2", "clic -2 -1");
        Assert.Equal(2, Activos("trozo"));
    }

    [Fact]
    public void HaceDashHaciaElRatonSoloConUnTrozoComido()
    {
        // Without an eaten piece the second press in the air gives no dash, so horizontal speed
        // stays 0 and the dash stays available.
        Jugar("esperar 2", "espacio", "esperar 35", "espacio");
        Assert.True(Velocidad.x == 0 && Control.dashDisponible);
        // Reloading restores all three pieces for the second part.
        Motor.Cargar("Juego");
        // El ratón se queda en el trozo comido, abajo a la derecha de la rana en el aire
        Jugar("esperar 2", "clic 2 -1", "espacio", "esperar 35", "espacio");
        Assert.True(Velocidad.x > 20 && Velocidad.y < 0);
        Assert.False(Control.dashDisponible || Control.movimientoDisponible);
    }

    [Fact]
    public void ConstruyeConTresTrozosYSeComeLaPieza()
    {
        // Two eaten pieces are not enough, so right-clicking at world (3,3) builds nothing.
        Jugar("esperar 2", "clic 2 -1", "clic -2 -1", "clicder 3 0");
        Assert.Equal(0, Activos("pieza"));
        // The third piece sits at (0,5), where "clic 0 2" aims; the build then lands exactly at
        // (3,3).
        Jugar("clic 0 2", "clicder 3 0");
        GameObject pieza = Motor.objetos.Find(o => o.tag == "pieza");
        Assert.True(pieza.transform.position.x == 3 && pieza.transform.position.y == 3);
        // Eating the built piece deactivates it and a new one can be built at world (-3,3),
        // leaving one active.
        Jugar("clic 3 0", "clicder -3 0");
        Assert.False(pieza.activeSelf);
        Assert.Equal(1, Activos("pieza"));
    }

    [Fact]
    public void AlLlegarAlTechoTerminaElNivel()
    {
        // The ceiling's bottom is at 19.5 and the frog's top at 18.5; starting upward at 5, it
        // covers that unit well within the 30 frames.
        Colocar(0, 18);
        Partida.rana.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 5);
        Jugar("esperar 30");
        Assert.True(Control.panelCongrats.activeSelf && Time.timeScale == 0);
    }

    [Fact]
    public void AlCaerAlLimiteInferiorSeReiniciaElNivel()
    {
        GameObject rana = Partida.rana;
        // At x 15 the frog is past the ground, which spans x -10 to 10, so within 3 s it falls to
        // the lower limit near y -30 and the level reloads with a new frog near (0,1).
        Colocar(15, 1);
        Jugar("esperar 150");
        Assert.NotSame(rana, Partida.rana);
        Assert.True(Posicion.x == 0 && Math.Abs(Posicion.y - 1) < 0.1f);
    }

    [Fact]
    public void PausaContinuaReiniciaYSale()
    {
        // While paused, Motor.Paso skips FixedUpdate and physics, so holding d for 10 frames
        // leaves the frog at x 0.
        Jugar("esperar 2", "esc", "d 10");
        Assert.True(Partida.menu.menuPausa.activeSelf && Time.timeScale == 0 && Posicion.x == 0);
        Jugar("esc");
        Assert.Equal(1, Time.timeScale);
        // A click during the pause eats nothing, so all three pieces remain after resuming.
        Jugar("esc", "clic 2 -1", "continuar");
        Assert.False(Activos("trozo") < 3 || Partida.menu.pausa || Partida.menu.menuPausa.activeSelf || Time.timeScale == 0);
        GameObject rana = Partida.rana;
        Jugar("esc", "reiniciar", "salir");
        Assert.True(rana != Partida.rana && Time.timeScale == 1 && Motor.salir);
        // Motor.salir is static; clearing it keeps it from reaching later tests.
        Motor.salir = false;
    }

    [Fact]
    public void LaCamaraSigueALaRanaHaciaArribaPeroNoBajaDeSuInicio()
    {
        // At x 8 the frog is clear of both high platforms and falls to the ground; the camera
        // matches it after one frame, then stays at its starting height 3 instead of following it
        // down.
        Colocar(8, 10);
        Jugar("esperar 1");
        Assert.Equal(Posicion.y, Partida.camara.transform.position.y);
        Jugar("esperar 100");
        Assert.Equal(3, Partida.camara.transform.position.y);
    }

    [Fact]
    public void LaPlataformaMovilVaYVieneYLlevaALaRana()
    {
        // Va 2 a la derecha y vuelve hasta 2 a la izquierda de su inicio, a 1 por segundo
        Jugar("esperar 100");
        // From x -5, two seconds at 1 per second reach -3, then four more seconds bring it back to
        // -7.
        Assert.Equal(-3, Partida.movil.transform.position.x, 0.1);
        Jugar("esperar 200");
        Assert.Equal(-7, Partida.movil.transform.position.x, 0.1);
        Colocar(Partida.movil.transform.position.x, 4.75f);
        Jugar("esperar 1");
        // The offset measured after one frame must hold for the next second while the platform
        // carries the frog.
        float distancia = Posicion.x - Partida.movil.transform.position.x;
        Jugar("esperar 50");
        Assert.Equal(distancia, Posicion.x - Partida.movil.transform.position.x, 3);
    }

    [Fact]
    public void LaPlataformaInestableCaeSeApartaYVuelve()
    {
        // Standing on the platform whose top is at 10.25: it holds still through 2.8 s, has
        // started falling by 3.2 s, stands at x 50 by 6.2 s and is back at (0,10) by 11.2 s.
        Colocar(0, 10.75f);
        Jugar("esperar 140");
        Assert.Equal(10, Partida.inestable.transform.position.y);
        Jugar("esperar 20");
        Assert.True(Partida.inestable.transform.position.y < 10);
        Jugar("esperar 150");
        Assert.True(Partida.inestable.transform.position.x == 50);
        Jugar("esperar 250");
        Assert.True(Partida.inestable.transform.position.x == 0 && Partida.inestable.transform.position.y == 10);
    }

    [Fact]
    public void ElTrozoGira()
    {
        // 120 grados por segundo alrededor de z
        Jugar("esperar 50");
        // Fifty frames are 1 s, so 120 degrees about z; the quaternion's z is the sine of half
        // that angle, sin 60°.
        Assert.Equal(MathF.Sin(MathF.PI / 3), Motor.objetos.Find(o => o.tag == "trozo").transform.rotation.z, 2);
    }
}
