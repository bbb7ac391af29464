using UnityEngine.SceneManagement;

/// <summary>
/// The one active manager, made on first use; the screens change scene through it.
/// </summary>
public class UnityManager
{
    private static UnityManager activo;

    public static UnityManager GetActiveUnityManager
    {
        get
        {
            if (activo == null)
            {
                activo = new UnityManager();
            }
            return activo;
        }
    }

    public void LoadSceneMute(string escena)
    {
        SceneManager.LoadScene(escena);
    }
}
