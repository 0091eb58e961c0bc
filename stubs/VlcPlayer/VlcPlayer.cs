// Stand-in for the video player, a device: it logs what it would play.
using UnityEngine;

public class VlcPlayer : MonoBehaviour
{
    public string[] VideoPaths = new string[1];
    public bool IsPlaying { get; private set; }

    public void Play()
    {
        IsPlaying = true;
        Debug.Log("Playing " + VideoPaths[0]);
    }
}
