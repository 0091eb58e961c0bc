/*
 * Shows and hides the loading panel through a static Instance, which Awake sets.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public static Loader Instance;

    [SerializeField]
    private GameObject loaderPanel;

    void Awake()
    {
        Instance = this;
    }

    public void LoaderActivation()
    {
        loaderPanel.SetActive(true);
    }

    public void Loaderdeactivation()
    {
        loaderPanel.SetActive(false);
    }
}
