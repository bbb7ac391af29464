/*
 * A settings screen that shows and toggles three saved on/off flags held in static fields of
 * Globale: sound, vibration and copilot. Start sets each icon to match its flag and, for sound,
 * also sets the global listener volume to 1 or 0. Each pulsa_ method flips its flag, swaps the
 * icon, and stores 1 or 0 in PlayerPrefs under a matching key, saving at once. The Escape key and
 * pulsa_done both return to the "Menu" scene through UnityManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AjustesController : MonoBehaviour {

    public Image ima_sonido;
    public Image ima_vibracion;
    public Image ima_copiloto;

    public Sprite sprite_sonido_on;
    public Sprite sprite_sonido_off;

    public Sprite sprite_vibra_on;
    public Sprite sprite_vibra_off;

    public Sprite sprite_copilot_on;
    public Sprite sprite_copilot_off;


    // Use this for initialization
    void Start ()
    {
        // AudioListener.volume applies to every audio source in the game, so this mutes or
        // restores all sound, not just this screen.
        if (Globale.sonido)
        {
            AudioListener.volume = 1f;
            ima_sonido.sprite = sprite_sonido_on;
        }
        else
        {
            AudioListener.volume = 0f;
            ima_sonido.sprite = sprite_sonido_off;
        }


        if (Globale.vibracion)
        {
            ima_vibracion.sprite = sprite_vibra_on;
        }
        else
        {
            ima_vibracion.sprite = sprite_vibra_off;
        }

        if (Globale.copiloto)
        {
            ima_copiloto.sprite = sprite_copilot_on;
        }
        else
        {
            ima_copiloto.sprite = sprite_copilot_off;
        }
    }


    // Update is called once per frame
    void Update()
    {

        // GetKeyUp is true only on the frame the key is released, so holding the key does not keep
        // requesting the scene load.
        if (Input.GetKeyUp(KeyCode.Escape)) //boton de hardware back
        {
            pulsa_done();
        }

    }

    public void pulsa_done()
    {

        UnityManager.GetActiveUnityManager.LoadSceneMute("Menu");

    }


    public void pulsa_sonido()
    {

        // PlayerPrefs has no bool type, so the flag is stored as the int 1 for on and 0 for off.
        int ind;

        if (Globale.sonido)
        {
            Globale.sonido = false;
            ima_sonido.sprite = sprite_sonido_off;
            ind = 0;
        }
        else
        {
            Globale.sonido = true;
            ima_sonido.sprite = sprite_sonido_on;
            ind = 1;
        }

        PlayerPrefs.SetInt("sonido", ind);
        // Save writes the preference immediately instead of waiting for the application to quit.
        PlayerPrefs.Save();
        
        // This runs after the flag is flipped, so the volume follows the new state. For example,
        // if sound was on, the flag becomes false and the volume becomes 0.
        if (Globale.sonido)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
        }
    }

    public void pulsa_vibracion()
    {
        int ind;

        if (Globale.vibracion)
        {
            Globale.vibracion = false;
            ima_vibracion.sprite = sprite_vibra_off;
            ind = 0;
        }
        else
        {
            Globale.vibracion = true;
            ima_vibracion.sprite = sprite_vibra_on;
            ind = 1;
        }

        PlayerPrefs.SetInt("vibracion", ind);
        PlayerPrefs.Save();

        // The vibration runs only when the setting is switched on, as feedback. Switching it off
        // gives none.
        if (Globale.vibracion)
        {
            Vibration.Vibrate(100);
        }


    }

    public void pulsa_copiloto()
    {
        int ind;

        if (Globale.copiloto)
        {
            Globale.copiloto = false;
            ima_copiloto.sprite = sprite_copilot_off;
            ind = 0;
        }
        else
        {
            Globale.copiloto = true;
            ima_copiloto.sprite = sprite_copilot_on;
            ind = 1;
        }

        // The copilot flag is only stored here and has no other effect in this screen.
        PlayerPrefs.SetInt("copiloto", ind);
        PlayerPrefs.Save();

    }



}
