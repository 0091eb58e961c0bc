using UnityEngine;
using UnityEngine.UI;

public class SeriesInformation : MonoBehaviour
{
    public static SeriesInformation Instance;

    // The episode's title on the video panel
    public Text Seriesname_OnVlcPanel;

    void Awake()
    {
        Instance = this;
    }
}
