/*
 * Runs the client against PanelServer on a free loopback port and checks what the scene prints and
 * what DataHandler and PlayerPrefs save. xUnit builds the class before each test and disposes it
 * after, so every test gets a fresh panel and an empty temporary data folder. Tests run one at a
 * time because that folder and the Scene are static. Helpers find a numbered element by its text,
 * type into it or click it, and let the scene run after each click before the next check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the panel in-process and drives the app's scene as a user does, through the printed screen.
public class AppTests : IDisposable
{
    /// <summary>
    /// Binding to port 0 makes the system pick an unused port, which is read and then released for
    /// the panel.
    /// </summary>
    readonly int port = FreePort();
    readonly HttpListener panel;
    readonly string url;

    public AppTests()
    {
        // A new temporary folder per test keeps accounts, channel data, prefs and pictures from
        // one test out of the next.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        panel = PanelServer.Start(port);
        url = "http://127.0.0.1:" + port;
    }

    public void Dispose()
    {
        panel.Close();
    }

    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int free = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return free;
    }

    static void Start(bool clientApp)
    {
        Scene.Load(clientApp);
        Scene.Run();
    }

    // The numbered thing on screen whose line shows this text
    static GameObject Find(string shown)
    {
        // The first screen line that starts with a bracket and contains the text wins, so a line
        // "[3] Login" gives numbered[2]; First throws if no line matches.
        string line = Scene.Screen().Split(Environment.NewLine).First(l => l.StartsWith("[") && l.Contains(shown));
        return Scene.numbered[int.Parse(line.Substring(1, line.IndexOf(']') - 1)) - 1];
    }

    static void Click(string shown, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        Scene.Click(Find(shown), button);
        Scene.Run();
    }

    static void Login(string link, string userName, string password, string nickName)
    {
        // Card lines read "URL : " with a space, so "URL:" only matches the login field's label.
        Scene.Type(Find("URL:"), link);
        Scene.Type(Find("Username:"), userName);
        Scene.Type(Find("Password:"), password);
        Scene.Type(Find("Nickname:"), nickName);
        Click("Login");
    }

    void OpenAccount()
    {
        Start(false);
        Login(url, "family", "home#2026", "Den");
        // OK closes the added-account message; clicking the card then opens the account and
        // fetches its channels.
        Click("OK");
        Click("Den");
    }

    static string[] Listed<T>(List<Categories> categories, Func<Categories, List<T>> items, Func<T, string> name)
    {
        // One string per category, its name then its items joined by commas, such as "Action:Night
        // Run,Deep Sea"; an empty category gives "FAVOURITES:".
        return categories.Select(c => c.category_name + ":" + string.Join(",", items(c).Select(name))).ToArray();
    }

    [Fact]
    public void AddingAccountsShowsACardForEach()
    {
        Start(false);
        Login(url, "family", "home#2026", "Den");
        string screen = Scene.Screen();
        Assert.Contains("User Added Successfully", screen);
        // Only the start of the card is checked because the creation time follows "Created at".
        Assert.Contains("[1] Den | URL : 127.0.0.1 | Username : family | Created at ", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerLoginOnce"));

        Click("OK");
        Click("Add account");
        Assert.Contains("[1] URL: " + Environment.NewLine + "[2] Username: " + Environment.NewLine, Scene.Screen());
        Login(url, "second", "second123", "");
        Assert.Contains("[2] Any Name | URL : 127.0.0.1 | Username : second", Scene.Screen());
    }

    [Fact]
    public void RefusedLoginsShowTheirMessageAndAddNoAccount()
    {
        Start(false);
        string[][] refusals =
        {
            new[] { url.Replace("http:", "https:"), "demo", "demo123", "Network error occurred! please try again" },
            new[] { "http://127.0.0.1:" + FreePort(), "demo", "demo123", "Connection refused" },
            new[] { url, "demo", "wrong", "Invalid Username or Password ! please try again" },
            new[] { url, "expired", "expired123", "Your account status has expired!" },
            new[] { url, "disabled", "disabled123", "Your account is disabled, contact your reseller" }
        };
        foreach (string[] refusal in refusals)
        {
            Login(refusal[0], refusal[1], refusal[2], "Den");
            Assert.Contains(refusal[3], Scene.Screen());
            Click("OK");
        }
        Assert.Empty(DataHandler.GetUsersdata());
        Assert.DoesNotContain("Den | URL", Scene.Screen());
    }

    [Fact]
    public void StartShowsTheSavedAccountsOnceOneIsAdded()
    {
        Start(false);
        Assert.Contains("URL:", Scene.Screen());
        Login(url, "family", "home#2026", "Den");
        // Reloading the scene after a saved login shows the cards instead of the login form,
        // because PlayerLoginOnce is now 1.
        Start(false);
        string screen = Scene.Screen();
        Assert.Contains("[1] Den | URL : 127.0.0.1", screen);
        Assert.DoesNotContain("URL:", screen);
    }

    [Fact]
    public void OpeningAnAccountSavesItsChannelsByCategory()
    {
        Start(false);
        Login(url, "family", "home#2026", "Den");
        // Clicking without Scene.Run leaves the fetch unfinished, so the loader text can be seen
        // before Run completes it.
        Scene.Click(Find("Den"), PointerEventData.InputButton.Left);
        Assert.Contains("Loading...", Scene.Screen());
        Scene.Run();
        Assert.DoesNotContain("Loading...", Scene.Screen());

        ServerAPIDATA saved = DataHandler.GetChannelInfo()["family"];
        Assert.Equal(new[] { "FAVOURITES:", "News:City News", "UNCATEGORIES:Open Channel" }, Listed(saved.categories_LiveStream, c => c.channels, m => m.name));
        Assert.Equal(new[] { "FAVOURITES:Night Run", "Action:Night Run,Deep Sea", "Drama:Quiet House", "UNCATEGORIES:Lost Reel" }, Listed(saved.categories_Movie, c => c.channels, m => m.name));
        Assert.Equal(new[] { "FAVOURITES:", "Comedy:Office Days", "UNCATEGORIES:Far Roads" }, Listed(saved.categories_SeriesStream, c => c.series, s => s.name));

        // With the panel stopped, the Action list can only come from the saved channel data.
        panel.Stop();
        Start(false);
        Click("Den");
        Click("Movies");
        Click("Action");
        Assert.Contains("Deep Sea", Scene.Screen());
    }

    [Fact]
    public void ClientAppLoginOpensTheChannelsAndKeepsRememberMe()
    {
        Start(true);
        Login(url, "family", "home#2026", "Den");
        // Without Remember me the client app saves the channels but leaves PlayerLoginOnce at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerLoginOnce"));
        Assert.Equal(4, DataHandler.GetChannelInfo()["family"].categories_Movie.Count);

        Start(true);
        Click("Remember me");
        Login(url, "family", "home#2026", "Den");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerLoginOnce"));
        Start(true);
        Assert.Contains("[1] Den | URL", Scene.Screen());
    }

    [Fact]
    public void DeletingAnAccountAsksThenRemovesItAndItsChannels()
    {
        OpenAccount();
        Click("Den", PointerEventData.InputButton.Right);
        Click("Cancel");
        Assert.Contains("Den | URL", Scene.Screen());

        Click("Den", PointerEventData.InputButton.Right);
        Click("Delete");
        Assert.DoesNotContain("Den | URL", Scene.Screen());
        Assert.Empty(DataHandler.GetUsersdata());
        Assert.Empty(DataHandler.GetChannelInfo());
    }

    [Fact]
    public void MoviePosterOpensTheMovieInfo()
    {
        OpenAccount();
        Click("Movies");
        Click("Drama");
        Click("Quiet House");
        Assert.Contains("Quiet House" + Environment.NewLine + "Three sisters come home for one last summer.", Scene.Screen());
        Assert.Equal(2, GameController.Instance.MovieIndex);
    }

    [Fact]
    public void SeriesPosterLeadsToAnEpisodePlayed()
    {
        OpenAccount();
        Click("Series");
        Click("Comedy");
        Click("Office Days");
        Assert.Contains("SEASON 1", Scene.Screen());
        // Opening a series puts its first episode's title on the video panel, with season and
        // episode written as two digits each.
        Assert.Equal("Office Days S01E01 Monday", SeriesInformation.Instance.Seriesname_OnVlcPanel.text);

        Click("SEASON 2");
        Click("New Boss");
        Assert.EndsWith("Office Days S02E01 New Boss" + Environment.NewLine, Scene.Screen());
        // The "#" in the password is escaped as %23 in the stream link.
        Assert.Equal(url + "/series/family/home%232026/3003.mkv", GameController.Instance.vlcPlayer_Mov.VideoPaths[0]);
        Assert.True(GameController.Instance.vlcPlayer_Mov.IsPlaying);
    }

    [Fact]
    public void MoviePosterPictureIsSavedThenReadBack()
    {
        OpenAccount();
        Click("Movies");
        Click("Action");
        Assert.Contains("Night Run | (picture 2x2)", Scene.Screen());
        // The picture file is named from its link with ":", "/" and "." dropped and ".png" added,
        // so the hyphen of night-run stays.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "http127001" + port + "imagesnight-runpng.png")));
        Scene.Hover(Find("Deep Sea"));
        Assert.Contains("(scale 1.1) | Deep Sea", Scene.Screen());

        // With the panel stopped, Quiet House, never loaded before, gets no picture and no file,
        // while Night Run is read back from its saved file.
        panel.Stop();
        Click("Drama");
        Assert.Contains("] Quiet House" + Environment.NewLine, Scene.Screen());
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "http127001" + port + "imagesquiet-housepng.png")));
        Click("Action");
        Assert.Contains("Night Run | (picture 2x2)", Scene.Screen());
    }
}
