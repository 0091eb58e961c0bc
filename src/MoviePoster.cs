/*
 * Grid tile that shows a live or movie channel, a series, or an episode, depending on which Init
 * overload was called; only the channel overload loads a poster image. The poster comes from a PNG
 * cached under Application.persistentDataPath when one exists, and otherwise is downloaded and
 * then cached. Pointer events enlarge the tile while hovered. A click sends the tile's item to
 * GameController: movie info, series info, or direct episode playback through the VLC player.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoviePoster : MonoBehaviour  ,IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{

    /// <summary>
    /// OnPointerClick checks these three in order, channel, then Streamchannel, then episode, and
    /// acts on the first one that is set.
    /// </summary>
    private AvailableChannel channel;
    private AvailableChannel_Stream Streamchannel;
    private Episode episode;
    [SerializeField]
    private Text movieName;
    [SerializeField]
    private Image movieImage;
    bool OneTime = false;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init(AvailableChannel channel)
    {
        this.channel = channel;
        movieName.text = this.channel.name;
        // Only the channel overload starts a poster load.
        StartCoroutine(GetSprite_MoviePoster(this.channel.stream_icon));
    }
    public void Init(AvailableChannel_Stream channel)
    {
        Streamchannel = channel;
        movieName.text = Streamchannel.name;
        

    }
    public void Init(Episode channel)
    {
        episode = channel;
        movieName.text = episode.title;
       

    }

    private void OnEnable()
    {
    }
    /// <summary>
    /// Hides the image and drops channel, so a later click falls through to the series or episode
    /// branch until Init is called again.
    /// </summary>
    private void OnDisable()
    {
        movieImage.gameObject.SetActive(false);
        channel = null;
    }

    public void SetMoviePoster(Sprite sp)
    {
        // A null sprite is ignored and the image keeps its current state.
        if (sp != null)
        {
            movieImage.sprite = sp;
            movieImage.gameObject.SetActive(true);
        }      
    }

    IEnumerator GetSprite_MoviePoster(string url)
    {     
        // Waits half a second before checking the cache.
        yield return new WaitForSeconds(0.5f);
        if (!(GetImagesFromResources(url)))
        {
            // On a cache miss the poster is downloaded; a download error ends the coroutine with
            // the image still hidden.
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }
            movieImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
            movieImage.gameObject.SetActive(true);

            // Writes the downloaded texture to the cache for the next load.
            StartCoroutine(SaveImageInResources(www.texture, url));

            yield return new WaitForSeconds(0f);
        }
        else
        {
            url = url.Replace("/", string.Empty);
            url = url.Replace(".", string.Empty);
            url = url.Replace(":", string.Empty);
                       
            url += ".png";

            var bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + url);
            Texture2D texture = new Texture2D(50, 50);
            texture.LoadImage(bytes);
            texture.Apply();

            movieImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            movieImage.gameObject.SetActive(true);

            yield return new WaitForSeconds(0f);
        }      
       

    }
   
    bool GetImagesFromResources(string fileName)
    {
        if (!File.Exists(ResolvePath(fileName)))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Encodes the texture as PNG and writes it only when no file exists at the cached path yet.
    /// </summary>
    IEnumerator SaveImageInResources(Texture2D tex, string fileName)
    {
        byte[] bytes = tex.EncodeToPNG();
        if (!File.Exists(ResolvePath(fileName)))
        {
            var file = File.Open(ResolvePath(fileName), FileMode.OpenOrCreate);
            var binary = new BinaryWriter(file);
            binary.Write(bytes);
            binary.Close();
            file.Close();
           
            yield return new WaitForEndOfFrame();
        }
    }
    string ResolvePath(string fileName)
    {
        // Reads channel.name, so this method is only reached through the channel Init path.
        Debug.Log(fileName + "  " + channel.name);
        fileName = fileName.Replace("/", string.Empty);
        fileName = fileName.Replace(".", string.Empty);
        fileName = fileName.Replace(":", string.Empty);
        return Application.persistentDataPath + "/" + fileName + ".png";
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover enlarges the tile by 10 percent; exit, press and release each set it back to 1.
        transform.localScale = Vector3.one * 1.1f;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 1f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 1f;

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 1f;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (channel != null)
        {
            // IndexOf compares references, so a channel taken from the live list gives -1 here.
            GameController.Instance.MovieIndex = GameController.Instance.CurrentUserChannels.available_channele_Movie.IndexOf(channel);
            GameController.Instance.currentAvailableChannel = channel;
            GameController.Instance.CallMovieInfo(channel.stream_id.ToString());
        }
        else if (Streamchannel != null)
        {
            GameController.Instance.currentAvailableChannel_Stream =Streamchannel;
            GameController.Instance.CallSeriesInfo();
        }
        else if (episode != null)
        {
            GameController.Instance.EpisodeIndex= GameController.Instance.CurrentUserChannels.available_episodes.IndexOf(episode);
            GameController.Instance.currentEpisode = episode;
            SeriesInformation.Instance.Seriesname_OnVlcPanel.text = episode.title;
            GameController.Instance.vlcPlayerObj_Mov.SetActive(true);
            // Replaces the first video path with the episode's URL, then starts playback.
            GameController.Instance.vlcPlayer_Mov.VideoPaths[0] = CreateLiveVideoURL(GameController.Instance.currentEpisode.id.ToString(), "series", GameController.Instance.currentEpisode.container_extension);
            GameController.Instance.vlcPlayer_Mov.Play();
        }

    }
    private string CreateLiveVideoURL(string streamID, string api,string extension)
    {
        if (GameController.Instance.CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" + System.Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" + System.Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "."+ extension;
        }
        else
        {
            return "https://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" + System.Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "/" + System.Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "/" + streamID + "." + extension;
        }
    }
}
