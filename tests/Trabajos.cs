using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test for each thing the screens do, then the branches they rest on. Globale and the engine
// stand-in are static: all tests stay in this one class, run one at a time.
public class Trabajos
{
    /// <summary>
    /// Gets all console output of the test, so Pulsos counts only this test's vibration lines.
    /// </summary>
    readonly StringWriter salida = new StringWriter();

    public Trabajos()
    {
        Console.SetOut(salida);
        SceneManager.requested = null;
    }

    /// <summary>
    /// Unlike Program's Frame this never opens the requested scene, so tests read
    /// SceneManager.requested themselves.
    /// </summary>
    static void Frame(params KeyCode[] keys) => Engine.Frame(1 / 60f, keys);

    static void Espera(float segundos)
    {
        // Rounds to whole frames: Espera(3.8f) runs 228 frames and Espera(0.3f) runs 18.
        for (int i = (int)Math.Round(segundos * 60); i > 0; i--)
        {
            Frame();
        }
    }

    static T Abre<T>(string nombre) where T : MonoBehaviour
    {
        // The first script is the screen's controller. The frame that follows runs its Start
        // before the test looks at it.
        T script = (T)Escenas.Abre(nombre)[0];
        Frame();
        return script;
    }

    /// <summary>
    /// Splitting on the pulse line gives one more piece than there are pulses: no pulse gives 1
    /// piece and 0, one pulse gives 2 pieces and 1.
    /// </summary>
    int Pulsos() => salida.ToString().Split("Vibration: 100 ms").Length - 1;

    static string Ejecuta(string carpeta, string entrada)
    {
        // The working directory is the given folder, so the child reads and writes its
        // PlayerPrefs.txt there.
        ProcessStartInfo inicio = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            WorkingDirectory = carpeta,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using Process proceso = Process.Start(inicio);
        proceso.StandardInput.Write(entrada);
        // Closing input makes the child's ReadLine return null, so its loop ends and the process
        // exits. All output is read before waiting.
        proceso.StandardInput.Close();
        string texto = proceso.StandardOutput.ReadToEnd();
        proceso.WaitForExit();
        return texto;
    }

    [Theory]
    [InlineData(true, "on", 1f)]
    [InlineData(false, "off", 0f)]
    public void Settings_screen_shows_the_flags_of_Globale(bool flag, string icono, float volumen)
    {
        // Set before opening, because the screen reads the flags when it starts.
        Globale.sonido = Globale.vibracion = Globale.copiloto = flag;
        AjustesController ajustes = Abre<AjustesController>("Ajustes");
        Assert.Equal("sprite_sonido_" + icono, ajustes.ima_sonido.sprite.name);
        Assert.Equal("sprite_vibra_" + icono, ajustes.ima_vibracion.sprite.name);
        Assert.Equal("sprite_copilot_" + icono, ajustes.ima_copiloto.sprite.name);
        // The volume follows the sound flag: 1 when on, 0 when off.
        Assert.Equal(volumen, AudioListener.volume);
    }

    [Fact]
    public void Sound_toggle_flips_stores_and_sets_the_volume()
    {
        Globale.sonido = true;
        AjustesController ajustes = Abre<AjustesController>("Ajustes");
        ajustes.pulsa_sonido();
        Assert.False(Globale.sonido);
        Assert.Equal("sprite_sonido_off", ajustes.ima_sonido.sprite.name);
        // Reads the file on disk, so this passes only if the toggle also saved PlayerPrefs.
        Assert.Contains("sonido=0", File.ReadAllLines("PlayerPrefs.txt"));
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void Vibration_toggle_pulses_only_when_switched_on()
    {
        Globale.vibracion = true;
        AjustesController ajustes = Abre<AjustesController>("Ajustes");
        ajustes.pulsa_vibracion();
        Assert.Equal("sprite_vibra_off", ajustes.ima_vibracion.sprite.name);
        // A default of -1 makes a key that was never stored fail the check.
        Assert.Equal(0, PlayerPrefs.GetInt("vibracion", -1));
        // Switching vibration off prints no pulse. Switching it back on at 657 prints exactly one.
        Assert.Equal(0, Pulsos());
        ajustes.pulsa_vibracion();
        Assert.True(Globale.vibracion);
        Assert.Equal("sprite_vibra_on", ajustes.ima_vibracion.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("vibracion", -1));
        Assert.Equal(1, Pulsos());
    }

    [Fact]
    public void Co_driver_toggle_flips_and_stores()
    {
        Globale.copiloto = false;
        AjustesController ajustes = Abre<AjustesController>("Ajustes");
        ajustes.pulsa_copiloto();
        Assert.True(Globale.copiloto);
        Assert.Equal("sprite_copilot_on", ajustes.ima_copiloto.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("copiloto", -1));
    }

    [Fact]
    public void Settings_are_kept_for_the_next_start()
    {
        string carpeta = Directory.CreateTempSubdirectory().FullName;
        // Sound and co-driver are switched off and vibration is left alone. The second run must
        // therefore show the first two off and vibration on.
        Ejecuta(carpeta, "Ajustes\npulsa_sonido\npulsa_copiloto\n");
        string texto = Ejecuta(carpeta, "Ajustes\n");
        Assert.Contains("volume 0,", texto);
        Assert.Contains("ima_sonido: sprite_sonido_off", texto);
        Assert.Contains("ima_vibracion: sprite_vibra_on", texto);
        Assert.Contains("ima_copiloto: sprite_copilot_off", texto);
    }

    [Fact]
    public void Done_and_the_back_key_leave_settings_for_the_menu()
    {
        Abre<AjustesController>("Ajustes").pulsa_done();
        Assert.Equal("Menu", SceneManager.requested);
        SceneManager.requested = null;
        // The request was cleared first, so this check sees only what the Escape key asks for.
        Frame(KeyCode.Escape);
        Assert.Equal("Menu", SceneManager.requested);
    }

    [Fact]
    public void Track_screen_shows_money_volume_and_the_current_track()
    {
        // Stored only in memory, without Save, which is enough for the screen in this same
        // process.
        PlayerPrefs.SetInt("dineroFull", 250);
        Globale.sonido = false;
        Globale.pista_act = 2;
        CircuitoController circuito = Abre<CircuitoController>("Circuito");
        Assert.Equal("250", circuito.dinerito.text);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("c2", circuito.circuitoImage.sprite.name);
    }

    [Fact]
    public void Browsing_wraps_both_ways()
    {
        Globale.pista_act = 1;
        CircuitoController circuito = Abre<CircuitoController>("Circuito");
        // From track 1, left wraps to c3 and right from c3 wraps back to c1, so the screen cycles
        // through three tracks.
        circuito.OnIzq();
        Assert.Equal("c3", circuito.circuitoImage.sprite.name);
        circuito.OnDer();
        Assert.Equal("c1", circuito.circuitoImage.sprite.name);
        circuito.OnDer();
        Assert.Equal("c2", circuito.circuitoImage.sprite.name);
    }

    [Theory]
    [InlineData(1, "Game")]
    [InlineData(2, "Game2")]
    [InlineData(3, "Game3")]
    public void Starting_a_race_loads_its_scene_once_after_four_seconds(int pista, string escena)
    {
        // Creates the music object so the test can check that starting the race removes it.
        Escenas.Musica();
        Globale.pista_act = 1;
        CircuitoController circuito = Abre<CircuitoController>("Circuito");
        // Starting from track 1, pressing right pista - 1 times selects track pista.
        for (int n = 1; n < pista; n++)
        {
            circuito.OnDer();
        }
        circuito.OnDone();
        Assert.Null(GameObject.FindGameObjectWithTag("Musica"));
        Assert.Equal(pista, Globale.pista_act);
        Assert.True(circuito.loading.activeSelf);
        // No request is expected at 742 even after this frame, so the back key does nothing while
        // loading.
        Frame(KeyCode.Escape);
        float angulo = circuito.target.angle;
        Espera(3.8f);
        Assert.Null(SceneManager.requested);
        // The spinner turns 720 degrees a second: 3.8 s adds 2736 degrees, allowed to be off by
        // 0.5.
        Assert.Equal(angulo + 720 * 3.8f, circuito.target.angle, 0.5f);
        // 3.8 s + 0.3 s = 4.1 s passes the four-second mark. The extra second after that shows the
        // scene is asked for only once.
        Espera(0.3f);
        Assert.Equal(escena, SceneManager.requested);
        SceneManager.requested = null;
        Espera(1);
        Assert.Null(SceneManager.requested);
    }

    [Fact]
    public void OnBack_and_the_back_key_leave_the_track_screen()
    {
        Abre<CircuitoController>("Circuito").OnBack();
        Assert.Equal("Coches", SceneManager.requested);
        SceneManager.requested = null;
        Frame(KeyCode.Escape);
        Assert.Equal("Coches", SceneManager.requested);
    }

    static void Carrera()
    {
        Escenas.Abre("Game");
        Globale.tramo1 = Globale.tramo2 = Globale.tramo3 = Globale.tramo4 = Globale.tramo5 = false;
        // Known reference splits of 10 to 50 s and a finish of 60 s make each gap below easy to
        // work out.
        Globale.tiempo_tramo = new float[] { 10, 20, 30, 40, 50, 60 };
    }

    [Fact]
    public void A_checkpoint_shows_the_gap_to_its_split()
    {
        Carrera();
        Globale.vibracion = true;
        CheckTrigger check = (CheckTrigger)Escenas.scripts[0];
        // Crossing at 9.5 s against a 10 s split is 0.5 s ahead, shown as
        // minutes:seconds:milliseconds with a minus sign, in green.
        Escenas.Cruza(0, 9.5f);
        Assert.True(Globale.tramo1);
        Assert.Equal(" - 00:00:500", check.diferencio.text);
        Assert.Equal(Color.green, check.diferencio.color);
        Assert.Equal("sprite_verde", check.ima_check1.sprite.name);
        // After a crossing the checkpoint turns its own object off.
        Assert.False(check.gameObject.activeSelf);
        Assert.Equal(1, Pulsos());
        // 81.25 s against the 20 s second split is 61.25 s behind, shown as 01:01:250 in red. The
        // text is read through check1 because all the checkpoints share its fields.
        Escenas.Cruza(1, 81.25f);
        Assert.Equal(" + 01:01:250", check.diferencio.text);
        Assert.Equal(Color.red, check.diferencio.color);
        Assert.Equal("sprite_rojo", check.ima_check2.sprite.name);
    }

    [Fact]
    public void Splits_fill_in_crossing_order_once_each_and_only_for_the_player()
    {
        Carrera();
        Globale.vibracion = false;
        CheckTrigger check = (CheckTrigger)Escenas.scripts[0];
        // A car without the Player tag is ignored: no split is filled and the trigger stays
        // active.
        Escenas.Cruza(3, 5, "Untagged");
        Assert.False(Globale.tramo1);
        Assert.True(Escenas.scripts[3].gameObject.activeSelf);
        // Trigger 3, crossed first, still fills split 1, so splits fill in the order of crossing,
        // not by trigger position. 10 - 10 gives a zero gap.
        Escenas.Cruza(3, 10);
        Assert.True(Globale.tramo1);
        Assert.Equal(" - 00:00:000", check.diferencio.text);
        Assert.Equal("sprite_verde", check.ima_check1.sprite.name);
        // The trigger turned itself off after the crossing before, so Engine.Trigger skips it and
        // split 2 stays empty.
        Escenas.Cruza(3, 15);
        Assert.False(Globale.tramo2);
        Assert.Equal(0, Pulsos());
    }

    [Fact]
    public void The_finish_shows_gap_time_pulse_and_applause()
    {
        Carrera();
        Globale.sonido = Globale.vibracion = true;
        Globale.es_torneo = false;
        CheckFinish meta = (CheckFinish)Escenas.scripts[5];
        // 61.25 s against the 60 s finish is 1.25 s behind. The race time itself shows as
        // 01:01:250.
        Escenas.Cruza(5, 61.25f);
        Assert.True(Globale.juego_completado);
        Assert.Equal(" + 00:01:250", meta.diferencio.text);
        Assert.Equal(Color.red, meta.diferencio.color);
        Assert.Equal("sprite_rojo", meta.ima_check6.sprite.name);
        Assert.Equal("TIME: 01:01:250", meta.tiempi.text);
        Assert.Equal(1, Pulsos());
        Assert.True(meta.aplausos.isPlaying);
    }

    [Fact]
    public void A_tournament_finish_uses_its_own_time_and_is_silent_without_sound()
    {
        Carrera();
        Globale.sonido = Globale.vibracion = false;
        Globale.es_torneo = true;
        CheckFinish meta = (CheckFinish)Escenas.scripts[5];
        // 59.5 s is 0.5 s ahead of 60 s. In a tournament the time goes to tiempi_torneo, and
        // tiempi keeps the null that Escenas gave it.
        Escenas.Cruza(5, 59.5f);
        Assert.Equal(" - 00:00:500", meta.diferencio.text);
        Assert.Equal("sprite_verde", meta.ima_check6.sprite.name);
        Assert.Equal("TIME: 00:59:500", meta.tiempi_torneo.text);
        Assert.Null(meta.tiempi.text);
        Assert.False(meta.aplausos.isPlaying);
        Assert.Equal(0, Pulsos());
    }
}
