/*
 * An intermediate checkpoint trigger. On each Player entry it picks the first of the five
 * Globale.tramo flags that is still false, sets it, and compares the race time with the matching
 * tiempo_tramo entry, 0 to 4. It shows the signed gap in diferencio and turns the matching check
 * icon green or red. It then optionally vibrates and deactivates its own GameObject. The slot
 * depends on the shared flags, not on which checkpoint object was hit, so the slots fill in the
 * order the player reaches the checkpoints.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckTrigger : MonoBehaviour {

    public Image ima_check1;
    public Image ima_check2;
    public Image ima_check3;
    public Image ima_check4;
    public Image ima_check5;

    public Sprite sprite_rojo;
    public Sprite sprite_verde;

    public Text diferencio;

    /// <summary>
    /// Set by obtiene_diferencia and read by establece_formato_color. It stays empty until the
    /// first comparison.
    /// </summary>
    private string micolor = string.Empty;


    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // The cascade takes the lowest unset flag. For example, with tramo1 and tramo2 already
            // true, the third branch sets tramo3, compares against tiempo_tramo[2] and colors
            // ima_check3.
            if (!Globale.tramo1)
            {
                Globale.tramo1 = true;

                // obtiene_diferencia must run first, because it sets micolor and the unsigned text
                // that the next call prefixes with a sign.
                diferencio.text = obtiene_diferencia(1);
                establece_formato_color();

                Globale.dif_mostrado = true;

                // A tie counts as green, matching the <= 0 rule in obtiene_diferencia.
                if (Globale.tiempoCarrera <= Globale.tiempo_tramo[0])
                {
                    ima_check1.sprite = sprite_verde;
                }
                else
                {
                    ima_check1.sprite = sprite_rojo;
                }
            }
            else if (!Globale.tramo2)
            {
                Globale.tramo2 = true;

                diferencio.text = obtiene_diferencia(2);
                establece_formato_color();

                Globale.dif_mostrado = true;

                if (Globale.tiempoCarrera <= Globale.tiempo_tramo[1])
                {
                    ima_check2.sprite = sprite_verde;
                }
                else
                {
                    ima_check2.sprite = sprite_rojo;
                }

            }
            else if (!Globale.tramo3)
            {
                Globale.tramo3 = true;

                diferencio.text = obtiene_diferencia(3);
                establece_formato_color();

                Globale.dif_mostrado = true;

                if (Globale.tiempoCarrera <= Globale.tiempo_tramo[2])
                {
                    ima_check3.sprite = sprite_verde;
                }
                else
                {
                    ima_check3.sprite = sprite_rojo;
                }
            }
            else if (!Globale.tramo4)
            {
                Globale.tramo4 = true;

                diferencio.text = obtiene_diferencia(4);
                establece_formato_color();

                Globale.dif_mostrado = true;

                if (Globale.tiempoCarrera <= Globale.tiempo_tramo[3])
                {
                    ima_check4.sprite = sprite_verde;
                }
                else
                {
                    ima_check4.sprite = sprite_rojo;
                }
            }
            else if (!Globale.tramo5)
            {
                Globale.tramo5 = true;

                diferencio.text = obtiene_diferencia(5);
                establece_formato_color();

                Globale.dif_mostrado = true;

                if (Globale.tiempoCarrera <= Globale.tiempo_tramo[4])
                {
                    ima_check5.sprite = sprite_verde;
                }
                else
                {
                    ima_check5.sprite = sprite_rojo;
                }
            }
            else
            {
            }

            // This runs even when all five flags were already set and no branch matched.
            if (Globale.vibracion)
            {
                Vibration.Vibrate(100);
            }

            // Deactivating the object stops this checkpoint from triggering again, so each
            // checkpoint object counts once.
            this.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Prefixes " - " with green or " + " with red. If micolor is empty, the text and color are
    /// left as they are.
    /// </summary>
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


    private string obtiene_diferencia(int tramo)
    {
        // Starts at zero, so a tramo outside 1 to 5 gives a zero gap, which shows as green
        // "00:00:000".
        float diferencia=0f;

        // Checkpoint number n reads tiempo_tramo[n - 1].
        switch (tramo)
        {
            case 1: diferencia = Globale.tiempoCarrera - Globale.tiempo_tramo[0]; break;
            case 2: diferencia = Globale.tiempoCarrera - Globale.tiempo_tramo[1]; break;
            case 3: diferencia = Globale.tiempoCarrera - Globale.tiempo_tramo[2]; break;
            case 4: diferencia = Globale.tiempoCarrera - Globale.tiempo_tramo[3]; break;
            case 5: diferencia = Globale.tiempoCarrera - Globale.tiempo_tramo[4]; break;
        } 

        // For example, at tramo 2 with a race time of 45.5 and tiempo_tramo[1] = 44.0, the gap is
        // 1.5, which gives red. It is formatted as "00:01:500" and becomes " + 00:01:500".
        if (diferencia>0)
        {
            micolor = "rojo";
        }
        else if (diferencia <= 0)
        {
            micolor = "verde";
        }

        diferencia = Mathf.Abs(diferencia);
        
        // Formats the absolute gap as minutes, seconds and milliseconds. For example, 61.2 gives
        // 1, 1 and floor(61200) % 1000 = 200, so the text is "01:01:200".
        float minutes = Mathf.Floor(diferencia / 60);
        float seconds = Mathf.Floor(diferencia % 60);
        float fraction = Mathf.Floor(diferencia * 1000);
        fraction = fraction % 1000;

        return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, fraction);
    }


	// Use this for initialization
	void Start ()
    {	
	}

}
