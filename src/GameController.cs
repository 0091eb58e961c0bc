/*
 * Runs the app's screens as a scene singleton. On start it shows the login panel, or a card for
 * each saved account once the PlayerLoginOnce pref is 1. Opening an account takes its categories
 * from the saved channel data, or shows the loader and asks apiHandler to fetch them. A category
 * button then fills the poster area with that category's items. Call_MovieInfoGetSuccesFully reads
 * currentMovieInfo, which nothing here sets, so it must be filled before that call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public bool blnClientApp;
    public UIController UIControllerInstance;

    public USERDATA CurrentUserData;
    public ServerAPIDATA CurrentUserChannels;
    public Episode currentEpisode;
    public int EpisodeIndex;
    public int MovieIndex;
    public AvailableChannel currentAvailableChannel;
    public AvailableChannel_Stream currentAvailableChannel_Stream;
    public Movie_INFO currentMovieInfo;

    public GameObject vlcPlayerObj_Mov;
    public VlcPlayer vlcPlayer_Mov;

    // The logout panel and the account it deletes
    public GameObject logout;
    public string currentDeleteUser;

    [SerializeField]
    private APIhandler apiHandler;
    [SerializeField]
    private GameObject loginPanel;
    [SerializeField]
    private GameObject usersPanel;
    [SerializeField]
    private Transform usersContent;
    [SerializeField]
    private ManageUser userPrefab;
    [SerializeField]
    private GameObject channelsPanel;
    [SerializeField]
    private Transform categoriesContent;
    [SerializeField]
    private Button categoryPrefab;
    [SerializeField]
    private Transform postersContent;
    [SerializeField]
    private MoviePoster posterPrefab;
    [SerializeField]
    private GameObject movieInfoPanel;
    [SerializeField]
    private Text movieName;
    [SerializeField]
    private Text moviePlot;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // GetInt gives 0 for a key never set, so a first run falls to the login panel.
        if (PlayerPrefs.GetInt("PlayerLoginOnce") == 1)
        {
            ShowUsers();
        }
        else
        {
            loginPanel.SetActive(true);
        }
    }

    public void Call_LoginSuccessful()
    {
        loginPanel.SetActive(false);
        ShowUsers();
    }

    // One card for each saved account
    void ShowUsers()
    {
        usersPanel.SetActive(true);
        // Old cards are removed first, because ShowUsers runs again after a login and after a
        // delete.
        Clear(usersContent);
        foreach (USERDATA user in DataHandler.GetUsersdata().Values)
        {
            Instantiate(userPrefab, usersContent).Init(user);
        }
    }

    public void GetChannels(string userName, string url, bool refresh)
    {
        // The indexer throws KeyNotFoundException if userName has no saved account.
        CurrentUserData = DataHandler.GetUsersdata()[userName];
        channelsPanel.SetActive(true);
        Clear(categoriesContent);
        Clear(postersContent);

        Dictionary<string, ServerAPIDATA> channelData = DataHandler.GetChannelInfo();
        // Saved channels are reused unless refresh is true; this path shows no loader and draws no
        // categories, which appear only when ShowMovieCategories or ShowSeriesCategories runs.
        if (!refresh && channelData.ContainsKey(userName))
        {
            CurrentUserChannels = channelData[userName];
            return;
        }
        // A new empty object replaces the previous account's data before the fetch starts, so none
        // of it remains while the request runs.
        CurrentUserChannels = new ServerAPIDATA();
        Loader.Instance.LoaderActivation();
        apiHandler.GetUserChannels(userName, CurrentUserData.user_info.password, url);
    }

    // The logout panel's confirm button
    public void DeleteUser()
    {
        Dictionary<string, USERDATA> users = DataHandler.GetUsersdata();
        users.Remove(currentDeleteUser);
        DataHandler.SaveUsersdata(users);

        Dictionary<string, ServerAPIDATA> channelData = DataHandler.GetChannelInfo();
        // The account's cached channels go too, so adding it again later makes GetChannels fetch
        // afresh.
        channelData.Remove(currentDeleteUser);
        DataHandler.SaveUsers_ChannelInfo(channelData);

        logout.SetActive(false);
        ShowUsers();
    }

    public void ShowMovieCategories()
    {
        ShowCategories(CurrentUserChannels.categories_Movie);
    }

    public void ShowSeriesCategories()
    {
        ShowCategories(CurrentUserChannels.categories_SeriesStream);
    }

    public void CallSeasonList(bool isEpisode)
    {
        ShowCategories(CurrentUserChannels.categories_Seasons);
    }

    // A button for each category; the one chosen shows its posters
    void ShowCategories(List<Categories> categories)
    {
        Clear(categoriesContent);
        Clear(postersContent);
        foreach (Categories category in categories)
        {
            Button button = Instantiate(categoryPrefab, categoriesContent);
            button.GetComponentInChildren<Text>().text = category.category_name;
            // The foreach variable is new on each pass, so each button's lambda keeps its own
            // category.
            button.onClick.AddListener(() => ShowPosters(category));
        }
    }

    void ShowPosters(Categories category)
    {
        Clear(postersContent);
        // All three lists are drawn in turn, channels, series then episodes; Categories starts
        // them empty, so only the lists that Init filled add posters.
        category.channels.ForEach(channel => Instantiate(posterPrefab, postersContent).Init(channel));
        category.series.ForEach(series => Instantiate(posterPrefab, postersContent).Init(series));
        category.episodes.ForEach(episode => Instantiate(posterPrefab, postersContent).Init(episode));
    }

    public void CallMovieInfo(string streamId)
    {
        // Unity stops a coroutine if this object is disabled or destroyed, so the request runs
        // only while the controller is active.
        StartCoroutine(apiHandler.Movie_Info(streamId));
    }

    public void Call_MovieInfoGetSuccesFully()
    {
        movieName.text = currentMovieInfo.movie_data.name;
        moviePlot.text = currentMovieInfo.info.plot;
        movieInfoPanel.SetActive(true);
        Loader.Instance.Loaderdeactivation();
    }

    public void CallSeriesInfo()
    {
        apiHandler.CallGetSeries_Channel(currentAvailableChannel_Stream.series_id.ToString(), false);
    }

    void Clear(Transform content)
    {
        // Children are walked from the last index down; Destroy takes effect only at the end of
        // the frame.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetChild(i).gameObject);
        }
    }
}
