using UnityEngine;

/// <summary>
/// The game's shared state, kept from scene to scene. The settings flags start as the settings
/// screen stored them, on when never stored.
/// </summary>
public static class Globale
{
    public static bool sonido = PlayerPrefs.GetInt("sonido", 1) == 1;
    public static bool vibracion = PlayerPrefs.GetInt("vibracion", 1) == 1;
    public static bool copiloto = PlayerPrefs.GetInt("copiloto", 1) == 1;

    public static bool juego_completado;
    public static bool dif_mostrado;
    public static bool es_torneo;

    public static bool tramo1;
    public static bool tramo2;
    public static bool tramo3;
    public static bool tramo4;
    public static bool tramo5;

    public static float tiempoCarrera;

    // Reference times: the five splits, then the finish.
    public static float[] tiempo_tramo = new float[6];

    public static int pista_act = 1;
}
