/*
 * A finish-line trigger. When a collider tagged "Player" enters, it marks the race complete and
 * compares Globale.tiempoCarrera with the reference time in Globale.tiempo_tramo[5]. It then shows
 * the gap in green or red, colors the sixth check icon, and writes the final time to the normal or
 * tournament label. obtiene_diferencia must run before establece_formato_color, because it sets
 * the micolor value the latter reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckFinish : MonoBehaviour {

    public Image ima_check6;

    public Sprite sprite_rojo;
    public Sprite sprite_verde;

    public Text diferencio;
    public Text tiempi;
    public Text tiempi_torneo;

    public AudioSource aplausos;

    /// <summary>
    /// Stays empty until obtiene_diferencia runs. While it is empty, establece_formato_color leaves
    /// the text unchanged.
    /// </summary>
    private string micolor = string.Empty;


    /// <summary>
    /// Restarts the clip from the beginning if it is already playing. It plays nothing while the
    /// sound flag is off.
    /// </summary>
    private void reproduce_sonido(AudioSource soni)
    {
        if (Globale.sonido)
        {
            if (soni.isPlaying)
                soni.Stop();

            soni.Play();
        }
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            Globale.juego_completado = true;

            diferencio.text = obtiene_diferencia();
            establece_formato_color();

            Globale.dif_mostrado = true;

            // A tie counts as green here, the same as in obtiene_diferencia, which uses <= 0.
            if (Globale.tiempoCarrera <= Globale.tiempo_tramo[5])
            {
                ima_check6.sprite = sprite_verde;
            }
            else
            {
                ima_check6.sprite = sprite_rojo;
            }

            // For example, 83.4567 s gives minutes 1, seconds 23, and floor(83456.7) % 1000 = 456,
            // so the text is "01:23:456". A race over 99 minutes prints three minute digits.
            float minutes = Mathf.Floor(Globale.tiempoCarrera / 60);
            float seconds = Mathf.Floor(Globale.tiempoCarrera % 60);
            float fraction = Mathf.Floor(Globale.tiempoCarrera * 1000);
            fraction = fraction % 1000;

            if (Globale.es_torneo)
            {
                tiempi_torneo.text = "TIME: " + string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, fraction);
            }
            else
            {
                tiempi.text = "TIME: " + string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, fraction);
            }


            

            if (Globale.vibracion)
            {
                Vibration.Vibrate(100);
            }

            reproduce_sonido (aplausos);
        }
    }

    public void establece_formato_color()
    {
        if (micolor.Equals("verde"))
        {
            diferencio.color = Color.green;
            diferencio.text = " - " + diferencio.text;
        }
        else if (micolor.Equals("rojo"))
        {
            diferencio.color = Color.red;
            diferencio.text = " + " + diferencio.text;
        }
    }

    // Use this for initialization
    void Start ()
    {
        
    }


    private string obtiene_diferencia()
    {
        // A positive value means slower than the reference and gives red. Zero or negative gives
        // green. For example, 70.25 - 72.0 = -1.75 gives green, the absolute value 1.75 is
        // formatted as "00:01:750", and the sign is added later as " - 00:01:750".
        float diferencia = Globale.tiempoCarrera - Globale.tiempo_tramo[5];

        if (diferencia > 0)
        {
            micolor = "rojo";
        }
        else if (diferencia <= 0)
        {
            micolor = "verde";
        }

        diferencia = Mathf.Abs(diferencia);

        float minutes = Mathf.Floor(diferencia / 60);
        float seconds = Mathf.Floor(diferencia % 60);
        float fraction = Mathf.Floor(diferencia * 1000);
        fraction = fraction % 1000;

        return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, fraction);
    }

}
