/*
 * Talks to a player_api.php style server over HTTP with WWW coroutines and turns each reply into
 * the serializable classes declared above. Login_Method checks an account and stores it.
 * GetUserChannels fetches the live, movie and series stream lists and then their category lists.
 * Movie_Info and GetSeries_Channel fetch details for a single title. Results are written into
 * GameController.Instance's shared state. Streams are requested before categories because the
 * category branches hand the stored stream lists to each category. Only the series category step
 * goes on to save the catalogue under the username and hide the loader.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using UnityEngine;
using System.Linq;
using UnityEngine.Networking;
using UnityEngine.UI;
using LitJson;
using System;

/// <summary>
/// Mirrors the user_info object of the login reply, which JsonUtility fills by matching field
/// names; Processjson_login overwrites nickName after parsing.
/// </summary>
[Serializable]
public class UserInfo
{


    public string nickName;
    public string username;
    public string password;
    /// <summary>
    /// Shown to the user when status is neither "Expired" nor "Active".
    /// </summary>
    public string message;
    /// <summary>
    /// Processjson_login treats 0 as rejected credentials.
    /// </summary>
    public int auth;
    /// <summary>
    /// Only "Active" lets login continue; "Expired" gets its own message.
    /// </summary>
    public string status;
    public string exp_date;
    public string is_trial;
    public string active_cons;
    public string created_at;
    public string max_connections;
    public List<string> allowed_output_formats;
}

/// <summary>
/// CreateClientUrl and CreateURL join server_protocol, url and port into the base address used for
/// later requests.
/// </summary>
[Serializable]
public class ServerInfo
{
    public string url;
    public string port;
    public string https_port;
    public string server_protocol;
    public string rtmp_port;
    public string timezone;
    public int timestamp_now;
    public string time_now;
    public bool process;
}
/// <summary>
/// Top-level shape of the login reply, and also the value type stored per username through
/// DataHandler.
/// </summary>
[Serializable]
public class USERDATA
{
    public UserInfo user_info;
    public ServerInfo server_info;
}

/// <summary>
/// Per-user catalogue held in GameController.Instance.CurrentUserChannels; Processjson_ServerAPI
/// fills it and it is saved keyed by username.
/// </summary>
[Serializable]
public class ServerAPIDATA
{
    /// <summary>
    /// After parsing, index 0 is a FAVOURITES entry and the last entry is UNCATEGORIES with a null
    /// id; the other two category lists follow the same layout.
    /// </summary>
    [HideInInspector]
    public List<Categories> categories_LiveStream;
    [HideInInspector]
    public List<Categories> categories_Movie;
    [HideInInspector]
    public List<Categories> categories_SeriesStream;

    [HideInInspector]
    public List<AvailableChannel> available_channels_LiveStream;
    [HideInInspector]
    public List<AvailableChannel> available_channele_Movie;
    /// <summary>
    /// Created up front so the Series_Stream branch can Clear it before refilling.
    /// </summary>
    [HideInInspector]
    public List<AvailableChannel_Stream> available_channels_SeriesStream = new List<AvailableChannel_Stream>();

    /// <summary>
    /// Rebuilt by Processjson_SeriesEpisode with one entry per outer group of the episodes reply.
    /// </summary>
    [HideInInspector]
    public List<Categories> categories_Seasons = new List<Categories>();
    /// <summary>
    /// Every episode of the current series, flattened in reply order; EpisodeIndex is a position in
    /// this list.
    /// </summary>
    [HideInInspector]
    public List<Episode> available_episodes = new List<Episode>();


}

/// <summary>
/// Shared by the live and movie lists; LitJson maps reply fields to it by name.
/// </summary>
[Serializable]
public class AvailableChannel
{
    public int num;
    public string name;
    public string stream_type;
    public int stream_id;
    public string stream_icon;
    public string epg_channel_id;
    public string category_id;
    public string custom_sid;
    public int tv_archive;
    public string direct_source;
    public bool isFav;
}
/// <summary>
/// Built field by field in the Series_Stream branch rather than by a typed mapper.
/// </summary>
[Serializable]
public class AvailableChannel_Stream
{
    public int num;
    public string name;
    public string stream_type;
    public int series_id;
    public string cover;
    public string plot;
    public string cast;
    public string director;
    public string genre;
    public string releaseDate;
    public string last_modified;
    public string rating;
    /// <summary>
    /// Holds at most the first backdrop from the reply.
    /// </summary>
    public List<string> backdrop_path;
    public string youtube_trailer;
    public string episode_run_time;
    public string category_id;
}

[Serializable]
public class Movie
{
    public string category_id;
    public string category_name;
    public int parent_id;
}

[Serializable]
public class Live
{
    public string category_id;
    public string category_name;
    public int parent_id;
}






/// <summary>
/// The action fragments below are appended after "username=...&amp;password=...", so each one
/// starts with '&amp;'.
/// </summary>
public class APIhandler : MonoBehaviour
{
    [SerializeField]
    [TextArea]
    [Header("URL")]
    private string BaseURL;

    [SerializeField]
    private string NETWORKURL;
    [SerializeField]
    private string loginApi = "player_api.php?";
    [SerializeField]
    private string channelApi = "player_api.php?";
    [SerializeField]
    private string live_categories = "&action=get_live_categories";
    [SerializeField]
    private string movie_categories = "&action=get_vod_categories";
    [SerializeField]
    private string series_categories = "&action=get_series_categories";

    [SerializeField]
    private string live_StreamAPI = "&action=get_live_streams";
    [SerializeField]
    private string movie_StreamAPI = "&action=get_vod_streams";
    [SerializeField]
    private string series_StreamAPI = "&action=get_series";

    [SerializeField]
    private string Movie_InfoAPI;
    [SerializeField]
    private string Series_EpisodeAPI = "&action=get_series_info&series_id=";

    [SerializeField]
    private string EPG_Api;

    /// <summary>
    /// Result of the last login parse; CreateClientUrl reads its server_info.
    /// </summary>
    public USERDATA logininfo;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void Login_Method(string userName, string userpassword, string link, string nickName)
    {
        // Starts the request as a coroutine, so the caller returns at once and the result arrives
        // through Processjson_login or ErrorManager.
        StartCoroutine(Login(userName, userpassword, link, nickName));
    }
    IEnumerator Login(string userName, string userPassword, string link, string nickName)
    {
        // A link containing "https:" is refused with a generic network message and no request is
        // sent.
        if (link.Contains("https:"))
        {
            ErrorManager.Instance.showError("Network error occurred! please try again");
        }
        else
        {
            BaseURL = link;
           

            string url = link + "/" + loginApi + "username=" + Uri.EscapeDataString(userName) + "&password=" + Uri.EscapeDataString(userPassword);
            // The using block disposes the WWW once its result has been read.
            using (WWW www = new WWW(url))
            {
                yield return www;
                // A null or empty error counts as success, and the body goes to the parser along
                // with the nickname.
                if (string.IsNullOrEmpty(www.error))
                {
                    Processjson_login(www.text, nickName);
                }
                else
                {
                    ErrorManager.Instance.showError(www.error);
                    Debug.Log(www.error);
                }

            }
        }
    }


    /// <summary>
    /// Runs the checks in order: bad credentials, expired, any other non-Active status. Each
    /// failure shows a message and returns before anything is stored.
    /// </summary>
    private void Processjson_login(string jsonString, string nickName)
    {
        // JsonUtility leaves fields that are missing from the reply at their defaults, so a
        // missing auth reads as 0.
        logininfo = JsonUtility.FromJson<USERDATA>(jsonString);

        if (logininfo.user_info.auth == 0)
        {
            ErrorManager.Instance.showError("Invalid Username or Password ! please try again");
            return;
        }



        if (logininfo.user_info.status == "Expired")
        {
            ErrorManager.Instance.showError("Your account status has expired!");
            return;

        }



        if (!(logininfo.user_info.status == "Active"))
        {
            ErrorManager.Instance.showError(logininfo.user_info.message);
            return;
        }

        // A null or empty nickname falls back to "Any Name".
        if (!string.IsNullOrEmpty(nickName))
        {
            logininfo.user_info.nickName = nickName;
        }
        else
        {
            logininfo.user_info.nickName = "Any Name";
        }


        // The account is added only when the username is not already a key, so an existing entry
        // keeps its stored data; the dictionary is saved either way.
        Dictionary<string, USERDATA> usersManager = DataHandler.GetUsersdata();
        if (!(usersManager.ContainsKey(logininfo.user_info.username)))
        {
            usersManager.Add(logininfo.user_info.username, logininfo);
        }
        DataHandler.SaveUsersdata(usersManager);

        // In the client app, the toggle decides the remembered-login flag and channels are fetched
        // from the address in server_info rather than from the link that was typed in.
        if (GameController.Instance.blnClientApp)
        {

            if (GameController.Instance.UIControllerInstance.toggleCheckbox.GetComponent<Toggle>().isOn)
            {
                PlayerPrefs.SetInt("PlayerLoginOnce", 1);
            }
            else
            {
                PlayerPrefs.SetInt("PlayerLoginOnce", 0);
            }
            GameController.Instance.GetChannels(logininfo.user_info.username, CreateClientUrl(), false);

        }
        else
        {
            // In the other mode, the account is only stored and announced, and the
            // remembered-login flag is set to 1 unconditionally.
            ErrorManager.Instance.showError("User Added Successfully");
            PlayerPrefs.SetInt("PlayerLoginOnce", 1);

        }
        
        // Reached in both modes once all three status checks have passed.
        GameController.Instance.Call_LoginSuccessful();
    }

    public void GetUserChannels(string userName, string userPassword, string baseUrl)
    {
        // Starts the six catalogue requests as one coroutine.
        StartCoroutine(ChannelAPI(userName, userPassword, baseUrl));
    }
    /// <summary>
    /// Requests run one after another. StartCoroutine runs each parser up to its first yield
    /// straight away, so the stream lists are already assigned when the category requests begin. A
    /// failed request shows its error, but the remaining requests still run.
    /// </summary>
    IEnumerator ChannelAPI(string userName, string userPassword, string baseUrl)
    {

        BaseURL = baseUrl;
        // Escaped once here because the escaped values are reused in every URL below.
        userName = Uri.EscapeDataString(userName);
        userPassword = Uri.EscapeDataString(userPassword);

        string url_live_categories = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + live_categories;
        string url_movie_categories = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + movie_categories;
        string url_series_categories = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + series_categories;

        string url_live_Stream = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + live_StreamAPI;
        string url_movie_Stream = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + movie_StreamAPI;
        string url_series_Stream = BaseURL + "/" + channelApi + "username=" + userName + "&password=" + userPassword + series_StreamAPI;

        string url_EPG = BaseURL + "/" + EPG_Api + "username=" + userName + "&password=" + userPassword;


        // Stream lists come first: the category branches read available_channels_LiveStream,
        // available_channele_Movie and available_channels_SeriesStream.
        using (WWW www = new WWW(url_live_Stream))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                StartCoroutine(Processjson_ServerAPI(www.text, "Live_Stream"));
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }
        }
        using (WWW www = new WWW(url_movie_Stream))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                StartCoroutine(Processjson_ServerAPI(www.text, "Movie_Stream"));
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }
        }
        using (WWW www = new WWW(url_series_Stream))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                StartCoroutine(Processjson_ServerAPI(www.text, "Series_Stream"));
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }
        }

        // Category requests follow the streams for the ordering reason given at the start of this
        // method.
        using (WWW www = new WWW(url_live_categories))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                StartCoroutine(Processjson_ServerAPI(www.text, "Live_Cat"));
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }
        }

        
         using (WWW www = new WWW(url_movie_categories))
         {
             yield return www;
             if (string.IsNullOrEmpty(www.error))
             {
                 StartCoroutine(Processjson_ServerAPI(www.text, "Movie_Cat"));
             }
             else
             {
                 ErrorManager.Instance.showError(www.error);
                 Debug.Log(www.error);
             }
         }

        using (WWW www = new WWW(url_series_categories))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                StartCoroutine(Processjson_ServerAPI(www.text, "Series_Cat"));
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }
        }
    }

    /// <summary>
    /// Dispatches on the type string. The Live_Stream, Movie_Stream, Series_Stream, Live_Cat and
    /// Movie_Cat branches end with yield break. Only Series_Cat, or a type that matches no branch,
    /// reaches the save step at the end.
    /// </summary>
    IEnumerator Processjson_ServerAPI(string jsonString, string type)
    {

        if (type == "Live_Stream")
        {
            // LitJson's typed mapper replaces the whole list in one step.
            GameController.Instance.CurrentUserChannels.available_channels_LiveStream = JsonMapper.ToObject<List<AvailableChannel>>(jsonString);
            yield break;
        }
        else if (type == "Movie_Stream")
        {
            GameController.Instance.CurrentUserChannels.available_channele_Movie = JsonMapper.ToObject<List<AvailableChannel>>(jsonString);
            yield break;
        }
        else if (type == "Series_Stream")
        {

            // Cleared first so that a repeat fetch does not append duplicates.
            GameController.Instance.CurrentUserChannels.available_channels_SeriesStream.Clear();

            // Walked entry by entry. A null field leaves the string null or the int 0 instead of
            // failing the mapping.
            JsonData data = JsonMapper.ToObject(jsonString);
            for (int i = 0; i < data.Count; i++)
            {
                AvailableChannel_Stream series = new AvailableChannel_Stream();
                // num is cast without a null check, so each entry must carry num as a JSON
                // integer.
                series.num = (int)data[i]["num"];
                if (data[i]["name"] != null)
                {
                    series.name = data[i]["name"].ToString();
                }
                else
                {
                    series.name = null;
                }
                if (data[i]["stream_type"] != null)
                {
                    series.stream_type = data[i]["stream_type"].ToString();
                }
                else
                {
                    series.stream_type = null;
                }

                if ((data[i]["series_id"]) != null)
                {
                    // The explicit cast expects a JSON integer; a null series_id becomes 0.
                    series.series_id = (int)data[i]["series_id"];
                }
                else
                {
                    series.series_id = 0;
                }

                if ((data[i]["cover"]) != null)
                {
                    series.cover = data[i]["cover"].ToString();
                }
                else
                {
                    series.cover = null;
                }
                if ((data[i]["plot"]) != null)
                {
                    series.plot = data[i]["plot"].ToString();
                }
                else
                {
                    series.plot = null;
                }
                if ((data[i]["cast"]) != null)
                {
                    series.cast = data[i]["cast"].ToString();
                }
                else
                {
                    series.cast = null;
                }
                if ((data[i]["director"]) != null)
                {
                    series.director = data[i]["director"].ToString();
                }
                else
                {
                    series.director = null;
                }
                if ((data[i]["genre"]) != null)
                {
                    series.genre = data[i]["genre"].ToString();
                }
                else
                {
                    series.genre = null;
                }
                if ((data[i]["releaseDate"]) != null)
                {
                    series.releaseDate = data[i]["releaseDate"].ToString();
                }
                else
                {
                    series.releaseDate = null;
                }
                if ((data[i]["last_modified"]) != null)
                {
                    series.last_modified = data[i]["last_modified"].ToString();
                }
                else
                {
                    series.last_modified = null;
                }
                if ((data[i]["rating"]) != null)
                {
                    series.rating = data[i]["rating"].ToString();
                }
                else
                {
                    series.rating = null;
                }
                // Always created, so backdrop_path is never null; it gets only element 0, and only
                // when the reply holds a non-empty array.
                series.backdrop_path = new List<string>();

                if ((data[i]["backdrop_path"]) != null)
                {
                    if (data[i]["backdrop_path"].IsArray && data[i]["backdrop_path"].Count > 0)
                    {
                        series.backdrop_path.Add(data[i]["backdrop_path"][0].ToString());
                    }
                }
                if ((data[i]["youtube_trailer"]) != null)
                {
                    series.youtube_trailer = data[i]["youtube_trailer"].ToString();
                }
                else
                {
                    series.youtube_trailer = null;
                }
                if ((data[i]["episode_run_time"]) != null)
                {
                    series.episode_run_time = data[i]["episode_run_time"].ToString();
                }
                else
                {
                    series.episode_run_time = null;
                }
                if ((data[i]["category_id"]) != null)
                {
                    series.category_id = data[i]["category_id"].ToString();
                }
                else
                {
                    series.category_id = null;
                }
                GameController.Instance.CurrentUserChannels.available_channels_SeriesStream.Add(series);


            }
            yield break;
        }
        else if (type == "Live_Cat")
        {

            // Example: 10 server categories become 12 entries, FAVOURITES at index 0 and
            // UNCATEGORIES last. Each entry is then given the full live list through Init.
            GameController.Instance.CurrentUserChannels.categories_LiveStream = JsonMapper.ToObject<List<Categories>>(jsonString);
            GameController.Instance.CurrentUserChannels.categories_LiveStream.Insert(0, new Categories("FAV", "FAVOURITES", 0));
            GameController.Instance.CurrentUserChannels.categories_LiveStream.Add(new Categories(null, "UNCATEGORIES", 0));

            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_LiveStream.Count; i++)
            {
                if (i < GameController.Instance.CurrentUserChannels.categories_LiveStream.Count - 1)
                {
                    GameController.Instance.CurrentUserChannels.categories_LiveStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_LiveStream);
                }
                else
                {
                    GameController.Instance.CurrentUserChannels.categories_LiveStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_LiveStream);
                }
                // Yields once per category, so the Init calls are spread across frames, one
                // category per frame.
                yield return true;

            }
            // Ends here, so the live categories never reach the save step.
            yield break;
        }
        else if (type == "Movie_Cat")
        {
            // Same layout as the live categories, using the movie list; this branch also ends
            // before the save step.
            GameController.Instance.CurrentUserChannels.categories_Movie = JsonMapper.ToObject<List<Categories>>(jsonString);
            GameController.Instance.CurrentUserChannels.categories_Movie.Insert(0, new Categories("FAV", "FAVOURITES", 0));
            GameController.Instance.CurrentUserChannels.categories_Movie.Add(new Categories(null, "UNCATEGORIES", 0));

            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {

                if (i < GameController.Instance.CurrentUserChannels.categories_Movie.Count - 1)
                {
                    GameController.Instance.CurrentUserChannels.categories_Movie[i].Init(GameController.Instance.CurrentUserChannels.available_channele_Movie);
                }
                else
                {
                    GameController.Instance.CurrentUserChannels.categories_Movie[i].Init(GameController.Instance.CurrentUserChannels.available_channele_Movie);
                }

                GameController.Instance.CurrentUserChannels.categories_Movie[i].Init(GameController.Instance.CurrentUserChannels.available_channele_Movie);
                yield return true;

            }
            yield break;
        }
        else if (type == "Series_Cat")
        {
            // Same layout again with the series list; this branch does not end early and falls
            // through to the save step.
            GameController.Instance.CurrentUserChannels.categories_SeriesStream = JsonMapper.ToObject<List<Categories>>(jsonString);
            GameController.Instance.CurrentUserChannels.categories_SeriesStream.Insert(0, new Categories("FAV", "FAVOURITES", 0));
            GameController.Instance.CurrentUserChannels.categories_SeriesStream.Add(new Categories(null, "UNCATEGORIES", 0));

            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                if (i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count - 1)
                {
                    GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_SeriesStream);
                }
                else
                {
                    GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_SeriesStream);
                }

                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].Init(GameController.Instance.CurrentUserChannels.available_channels_SeriesStream);
                yield return true;

            }
        }
        // Waits five seconds before saving the catalogue.
        yield return new WaitForSeconds(5f);

        // Replaces or adds the catalogue under the current username, then writes the whole
        // dictionary back.
        Dictionary<string, ServerAPIDATA> channelData = DataHandler.GetChannelInfo();
        if (channelData.ContainsKey(GameController.Instance.CurrentUserData.user_info.username))
        {
            channelData[GameController.Instance.CurrentUserData.user_info.username] = GameController.Instance.CurrentUserChannels;
        }
        else
        {
            channelData.Add(GameController.Instance.CurrentUserData.user_info.username, GameController.Instance.CurrentUserChannels);
        }
        DataHandler.SaveUsers_ChannelInfo(channelData);
        yield return new WaitForSeconds(1f);
        // Hidden one second after the save.
        Loader.Instance.Loaderdeactivation();


    }

    /// <summary>
    /// Public coroutine that the caller must start. The URL uses the server address and credentials
    /// of CurrentUserData, not BaseURL.
    /// </summary>
    public IEnumerator Movie_Info(string streamId)
    {

        string link = CreateURL();

        string url = link + "/" + loginApi + "username=" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "&password=" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + "&action=get_vod_info&vod_id=" + streamId;
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Processjson_MovieInfo(www.text);
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }

        }


    }

    private void Processjson_MovieInfo(string jsonString)
    {
        // Shows the loader, stores the parsed movie info in currentMovieInfo, then tells
        // GameController it has arrived.
        Loader.Instance.LoaderActivation();
        GameController.Instance.currentMovieInfo = JsonUtility.FromJson<Movie_INFO>(jsonString);
        GameController.Instance.Call_MovieInfoGetSuccesFully();
    }

    public void CallGetSeries_Channel(string seriesID, bool isEpisode)
    {
        // Starts the series info request as a coroutine.
        StartCoroutine(GetSeries_Channel(seriesID, isEpisode));
    }
    public IEnumerator GetSeries_Channel(string seriesID, bool isEpisode)
    {

        string link = CreateURL();

        string url = link + "/" + loginApi + "username=" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.username) + "&password=" + Uri.EscapeDataString(GameController.Instance.CurrentUserData.user_info.password) + Series_EpisodeAPI + seriesID;
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Processjson_SeriesEpisode(www.text);
            }
            else
            {
                ErrorManager.Instance.showError(www.error);
                Debug.Log(www.error);
            }

        }
        // Runs after the request whether it succeeded or failed, passing isEpisode through.
        GameController.Instance.CallSeasonList(isEpisode);

    }


    /// <summary>
    /// Clears both series lists, then reads the "episodes" value one outer entry at a time. Each
    /// inner item becomes an Episode appended to available_episodes, and each outer entry adds one
    /// season category.
    /// </summary>
    private void Processjson_SeriesEpisode(string jsonString)
    {
        GameController.Instance.CurrentUserChannels.available_episodes.Clear();
        GameController.Instance.CurrentUserChannels.categories_Seasons.Clear();

        JsonData Apidata = JsonMapper.ToObject(jsonString);
        for (int j = 0; j < Apidata["episodes"].Count; j++)
        {
            // Sized by the number of outer entries. Slot j is overwritten by every inner episode,
            // so it ends up holding the last episode of group j.
            Episode[] episode = new Episode[Apidata["episodes"].Count];
            for (int i = 0; i < Apidata["episodes"][j].Count; i++)
            {
               Episode episode_1 = new Episode();


                if (Apidata["episodes"][j][i]["id"] != null)
                {
                    episode_1.id = Apidata["episodes"][j][i]["id"].ToString();
                }
                else
                {
                    episode_1.id = null;
                }
                if (Apidata["episodes"][j][i]["episode_num"] != null)
                {
                    // A null episode_num or season becomes 0; otherwise the cast expects a JSON
                    // integer.
                    episode_1.episode_num = (int)Apidata["episodes"][j][i]["episode_num"];
                }
                else
                {
                    episode_1.episode_num = 0;
                }
                if (Apidata["episodes"][j][i]["title"] != null)
                {
                    episode_1.title = Apidata["episodes"][j][i]["title"].ToString();
                }
                else
                {
                    episode_1.title = null;
                }
                if (Apidata["episodes"][j][i]["container_extension"] != null)
                {
                    episode_1.container_extension = Apidata["episodes"][j][i]["container_extension"].ToString();
                }
                else
                {
                    episode_1.container_extension = null;
                }
                if (Apidata["episodes"][j][i]["custom_sid"] != null)
                {
                    episode_1.custom_sid = Apidata["episodes"][j][i]["custom_sid"].ToString();
                }
                else
                {
                    episode_1.custom_sid = null;
                }
                if (Apidata["episodes"][j][i]["added"] != null)
                {
                    episode_1.added = Apidata["episodes"][j][i]["added"].ToString();
                }
                else
                {
                    episode_1.added = null;
                }


                if (Apidata["episodes"][j][i]["season"] != null)
                {
                    episode_1.season = (int)Apidata["episodes"][j][i]["season"];
                }
                else
                {
                    episode_1.season = 0;
                }
                if (Apidata["episodes"][j][i]["direct_source"] != null)
                {
                    episode_1.direct_source = Apidata["episodes"][j][i]["direct_source"].ToString();
                }
                else
                {
                    episode_1.direct_source = null;
                }
               episode[j] = episode_1;
               GameController.Instance.CurrentUserChannels.available_episodes.Add(episode_1);
                

            }
            // The label comes from the last episode of the group. Example: season 2 gives id "2"
            // and name "SEASON 2".
            GameController.Instance.CurrentUserChannels.categories_Seasons.Add(new Categories(episode[j].season.ToString(), "SEASON" + " " + episode[j].season.ToString(), 0));

        }
        // set first episode in board  start
        if(GameController.Instance.CurrentUserChannels.available_episodes.Count > 0)
        {
            // Only when at least one episode exists, the first one becomes current, its title is
            // shown and EpisodeIndex is reset to 0.
            GameController.Instance.currentEpisode = GameController.Instance.CurrentUserChannels.available_episodes[0];
            // Needs a SeriesInformation component on this same GameObject.
            gameObject.GetComponent<SeriesInformation>().Seriesname_OnVlcPanel.text = GameController.Instance.currentEpisode.title;
            GameController.Instance.EpisodeIndex = 0;
        }
        // set first episode in board  end
        for (int s = 0; s < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; s++)
        {
            
            if (s < GameController.Instance.CurrentUserChannels.categories_Seasons.Count - 1)
            {
                // Each season category is given the full flattened episode list.
                GameController.Instance.CurrentUserChannels.categories_Seasons[s].Init(GameController.Instance.CurrentUserChannels.available_episodes);
            }
            else
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[s].Init(GameController.Instance.CurrentUserChannels.available_episodes);
            }

            GameController.Instance.CurrentUserChannels.categories_Seasons[s].Init(GameController.Instance.CurrentUserChannels.available_episodes);
        }
    }
    private string CreateClientUrl()
    {
        if (logininfo.server_info.server_protocol == "http")
        {
            return "http://" + logininfo.server_info.url + ":" + logininfo.server_info.port;

        }
        else
        {
            return "https://" + logininfo.server_info.url + ":" + logininfo.server_info.port;
        }
    }

    /// <summary>
    /// Same construction as CreateClientUrl, but reads CurrentUserData instead of logininfo.
    /// </summary>
    private string CreateURL()
    {
        if (GameController.Instance.CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port;
        }
        else
        {
            return "https://" + GameController.Instance.CurrentUserData.server_info.url + ":" + GameController.Instance.CurrentUserData.server_info.port;
        }
    }

    private void FindNonCategoryChannel(List<AvailableChannel> channels)
    {
        List<AvailableChannel> removeChannels = channels;

        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_LiveStream.Count; i++)
        {
            for (int j = 0; j < removeChannels.Count; j++)
            {
                removeChannels.RemoveAt(j);
            }
        }
        GameController.Instance.CurrentUserChannels.categories_LiveStream.Add(new Categories(null, "UNCATEGORIES", 0));
        GameController.Instance.CurrentUserChannels.categories_LiveStream[GameController.Instance.CurrentUserChannels.categories_LiveStream.Count - 1].Init(removeChannels);
    }
}
