// The start: plays the Unity engine's part for the game's screens, one action a line from
// standard input, and after each line prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The music object is not one of the screens' objects, so opening a screen leaves it in place.
// Muestra reports it gone only after a script destroys it.
Escenas.Musica();
string linea;
while ((linea = Console.ReadLine()) != null)
{
    string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (p.Length == 0)
    {
        continue;
    }
    // Looked up before the action runs, on the first script of the screen open now. It matches
    // only public instance methods that this script's own class declares, by exact name, and is
    // null when no screen is open.
    MethodInfo boton = Escenas.scripts.FirstOrDefault()?.GetType().GetMethod(p[0], Escenas.propios);
    try
    {
        if (Escenas.nombres.Contains(p[0]))
        {
            Escenas.Abre(p[0]);
            Frame();
        }
        else if (p[0] == "back")
        {
            Frame(KeyCode.Escape);
        }
        else if (p[0] == "wait")
        {
            // Each second becomes 60 frames, rounded: wait 4.1 runs 246 frames. A missing number
            // throws and is reported below.
            for (int i = (int)Math.Round(Numero(p[1]) * 60); i > 0; i--)
            {
                Frame();
            }
        }
        else if (p[0] == "tramos")
        {
            // Copies the given times into the slots from the first one. Fewer than six leave the
            // rest unchanged, and more than six make CopyTo throw.
            p.Skip(1).Select(Numero).ToArray().CopyTo(Globale.tiempo_tramo, 0);
        }
        else if (p[0] == "torneo")
        {
            Globale.es_torneo = true;
        }
        else if (p[0] == "check")
        {
            // Checkpoints are numbered from 1 here: check 1 9.5 is trigger 0 with the race clock
            // at 9.5.
            Escenas.Cruza(int.Parse(p[1]) - 1, Numero(p[2]), p.Length > 3 ? p[3] : "Player");
        }
        else if (p[0] == "meta")
        {
            Escenas.Cruza(5, Numero(p[1]), p.Length > 2 ? p[2] : "Player");
        }
        else if (boton != null)
        {
            // Called with no arguments, so only methods without parameters work; any other throws
            // and is reported.
            boton.Invoke(Escenas.scripts[0], null);
            Frame();
        }
        else
        {
            Console.WriteLine("Unknown action: " + linea);
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("Cannot do that: " + e.Message);
    }
    Muestra();
}

// One frame of 1/60 s; a scene asked for opens when it is one of these screens.
static void Frame(params KeyCode[] keys)
{
    Engine.Frame(1 / 60f, keys);
    string pedida = SceneManager.requested;
    // Cleared so each request opens its screen once. Scenes not in nombres, such as Menu, are only
    // printed, and the current screen stays up.
    SceneManager.requested = null;
    if (Escenas.nombres.Contains(pedida))
    {
        Escenas.Abre(pedida);
    }
}

static float Numero(string texto) => float.Parse(texto, CultureInfo.InvariantCulture);

static void Muestra()
{
    bool musica = GameObject.FindGameObjectWithTag("Musica") != null;
    Console.WriteLine($"volume {AudioListener.volume}, music object {(musica ? "there" : "gone")}");
    // An object reached through several fields prints once. The checkpoints copy check1's fields,
    // so their shared images and texts appear only under check1.
    HashSet<object> vistos = new HashSet<object>();
    foreach (MonoBehaviour script in Escenas.scripts)
    {
        Console.WriteLine(script.gameObject.name + (script.gameObject.activeSelf ? "" : " (inactive)"));
        foreach (FieldInfo campo in script.GetType().GetFields(Escenas.propios))
        {
            object valor = campo.GetValue(script);
            string estado = valor switch
            {
                Image i => i.sprite?.name ?? "none",
                Text t => $"\"{t.text}\" {t.color}",
                GameObject go => go.activeSelf ? "active" : "inactive",
                Transform r => r.angle + " degrees",
                AudioSource a => a.isPlaying ? "playing" : "silent",
                _ => null
            };
            if (estado != null && vistos.Add(valor))
            {
                Console.WriteLine($"  {campo.Name}: {estado}");
            }
        }
    }
}
