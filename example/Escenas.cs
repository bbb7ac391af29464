using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the screens: each one built as its scene holds it, every Image, Text,
/// object and Sprite a blank placeholder named after its field.
/// </summary>
public static class Escenas
{
    public static readonly string[] nombres = { "Ajustes", "Circuito", "Game", "Game2", "Game3" };

    // The open screen's scripts; in the race, the five checkpoints and then the finish.
    public static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    static readonly List<GameObject> objetos = new List<GameObject>();
    public const BindingFlags propios = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    // The menu music, as the menu leaves it.
    public static void Musica()
    {
        new GameObject("Musica") { tag = "Musica" }.AddComponent<AudioSource>();
    }

    // Closes the open screen and builds this one; Game, Game2 and Game3 are the race.
    public static List<MonoBehaviour> Abre(string nombre)
    {
        objetos.ForEach(UnityEngine.Object.Destroy);
        objetos.Clear();
        scripts.Clear();
        if (nombre == "Ajustes")
        {
            scripts.Add(Monta<AjustesController>(nombre));
        }
        else if (nombre == "Circuito")
        {
            CircuitoController circuito = Monta<CircuitoController>(nombre);
            circuito.loading.SetActive(false);
            scripts.Add(circuito);
        }
        else
        {
            CheckTrigger primero = Monta<CheckTrigger>("check1");
            scripts.Add(primero);
            for (int n = 2; n <= 5; n++)
            {
                CheckTrigger check = Objeto("check" + n).AddComponent<CheckTrigger>();
                foreach (FieldInfo campo in typeof(CheckTrigger).GetFields(propios))
                {
                    campo.SetValue(check, campo.GetValue(primero));
                }
                scripts.Add(check);
            }
            scripts.Add(Monta<CheckFinish>("meta"));
        }
        return scripts;
    }

    // The car enters trigger n (0 to 4 the checkpoints, 5 the finish) when the race clock reads t.
    public static void Cruza(int n, float t, string tag = "Player")
    {
        Globale.tiempoCarrera = t;
        GameObject coche = new GameObject("coche") { tag = tag };
        Engine.Trigger(coche.AddComponent<Collider>(), scripts[n].gameObject);
        UnityEngine.Object.Destroy(coche);
    }

    static GameObject Objeto(string nombre)
    {
        GameObject go = new GameObject(nombre);
        objetos.Add(go);
        return go;
    }

    static T Monta<T>(string nombre) where T : MonoBehaviour, new()
    {
        T script = Objeto(nombre).AddComponent<T>();
        foreach (FieldInfo campo in typeof(T).GetFields(propios))
        {
            campo.SetValue(script, Pieza(campo.FieldType, campo.Name));
        }
        return script;
    }

    static object Pieza(Type tipo, string nombre) => tipo.Name switch
    {
        "Sprite" => new Sprite { name = nombre },
        "Image" => Objeto(nombre).AddComponent<Image>(),
        "Text" => Objeto(nombre).AddComponent<Text>(),
        "Transform" => Objeto(nombre).AddComponent<Transform>(),
        "AudioSource" => Objeto(nombre).AddComponent<AudioSource>(),
        _ => Objeto(nombre)
    };
}
