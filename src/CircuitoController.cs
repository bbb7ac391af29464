/*
 * Runs a track-selection screen that shows the saved money and previews one of three tracks as a
 * sprite, cycled with wrapping left/right buttons. OnDone stores the choice in Globale.pista_act,
 * shows the loading object and starts a four-second coroutine. When the coroutine finishes it sets
 * a flag, and Update consumes that flag once to load the matching game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CircuitoController : MonoBehaviour
{
    public Image circuitoImage;
    public Sprite c1;
    public Sprite c2;
    public Sprite c3;
    public Text dinerito;
    /// <summary>
    /// Read once at Start from PlayerPrefs key "dineroFull" (default 0) and only displayed.
    /// </summary>
    int moneyActual;


    /// <summary>
    /// OnIzq and OnDer keep this within 1..3.
    /// </summary>
    int circuitoActual;

    // carga
    public GameObject loading;
    /// <summary>
    /// Update clears this before loading, so the scene load starts only once.
    /// </summary>
    bool esta_cargado;

    // rotacion
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
        dinerito.text = moneyActual.ToString();
        if (Globale.sonido)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        circuitoActual = Globale.pista_act;
        inicia_circuito();
    }

    void inicia_circuito()
    {
        // Values outside 1..3 match no case and leave the previous sprite.
        switch (circuitoActual)
        {
            case 1:
                circuitoImage.sprite = c1;
                break;
            case 2:
                circuitoImage.sprite = c2;
                break;
            case 3:
                circuitoImage.sprite = c3;
                break;

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Blocks going back once OnDone has shown the loading object.
            if (!loading.activeInHierarchy)
            {
                OnBack();
            }

        }
        if (esta_cargado)
        {
            esta_cargado = false;

            if (Globale.pista_act == 1)
            {
                SceneManager.LoadSceneAsync("Game");
            }
            else if (Globale.pista_act == 2)
            {
                SceneManager.LoadSceneAsync("Game2");
            }
            else if (Globale.pista_act == 3)
            {
                SceneManager.LoadSceneAsync("Game3");
            }
        }


        rotacion();
    }

    public void OnBack()
    {
        UnityManager.GetActiveUnityManager.LoadSceneMute("Coches");
    }

    public void OnDone()
    {
        Destroy(GameObject.FindGameObjectWithTag("Musica"));
        Globale.pista_act = circuitoActual;
        loading.SetActive(true);
        WaitCarrera(4);
    }

    public void OnIzq()
    {
        if (circuitoActual > 1)
        {
            circuitoActual--;
        }
        else
        {
            // Wraps, so going left from 1 gives 3.
            circuitoActual = 3;
        }
        inicia_circuito();
    }

    public void OnDer()
    {
        if (circuitoActual < 3)
        {
            circuitoActual++;
        }
        else
        {
            // Wraps, so going right from 3 gives 1.
            circuitoActual = 1;
        }
        inicia_circuito();
    }

    public void WaitCarrera(float seconds)
    {
        StartCoroutine(_wait(seconds));
    }

    IEnumerator _wait(float time)
    {
        yield return new WaitForSeconds (time);
        esta_cargado = true;
    }

    void rotacion()
    {
        // Turns 720 degrees per second; at 60 fps that is 12 degrees per frame.
        target.Rotate(Vector3.back, 720 * Time.deltaTime);
    }

}
