// The host's part, as Unity would play it: builds the objects that the app's scene holds, with their serialized
// references and button wiring, runs frames, sends pointer events and typed text, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    // What took a number on the last screen printed, from [1]
    public static readonly List<GameObject> numbered = new List<GameObject>();
    /// <summary>
    /// Top of the hierarchy that Screen prints; each Load replaces it.
    /// </summary>
    static GameObject root;
    /// <summary>
    /// Last object sent pointer-enter; the next Hover sends it pointer-exit first.
    /// </summary>
    static GameObject hovered;

    public static void Load(bool clientApp)
    {
        // Destroys every object from an earlier Load and drops waiting coroutines, so the new
        // scene starts empty.
        Engine.Reset();
        root = new GameObject("Scene");
        // Built inactive so AddComponent wakes nothing yet: Awake and OnEnable wait until the
        // references below are set and root is activated at the end.
        root.SetActive(false);
        // Templates stay inactive, so they never wake and Screen never prints them; a copy keeps
        // its template's own active flag.
        GameObject prefabs = Child(root, "Prefabs", false);

        GameObject game = Child(root, "Game");
        GameController controller = game.AddComponent<GameController>();
        UIController ui = game.AddComponent<UIController>();
        APIhandler api = game.AddComponent<APIhandler>();
        SeriesInformation series = game.AddComponent<SeriesInformation>();

        GameObject login = Child(root, "Login", false);
        Label(login, "Add account");
        InputField url = Field(login, "URL");
        InputField userName = Field(login, "Username");
        InputField password = Field(login, "Password");
        InputField nickName = Field(login, "Nickname");
        GameObject remember = Child(login, "Remember me");
        // The Toggle makes this row clickable, so the screen numbers it and prints it as (off) |
        // Remember me.
        remember.AddComponent<Toggle>();
        Label(remember, "Remember me");
        NewButton(login, "Login", ui.OnLoginButton);

        GameObject users = Child(root, "Accounts", false);
        Label(users, "Accounts");
        GameObject cards = Child(users, "Cards");
        // Listeners run in the order given: login shows first, then the accounts panel hides.
        NewButton(users, "Add account", () => login.SetActive(true), () => users.SetActive(false));

        GameObject card = Child(prefabs, "Card");
        // The Button makes each card clickable, so the screen prints a card as one numbered line
        // of its labels.
        card.AddComponent<Button>();
        ManageUser manageUser = card.AddComponent<ManageUser>();
        // Each label is a child named Text, so only the order of these calls tells them apart; a
        // copy's fields point at the copy's own labels.
        Set(manageUser, "nickname_text", Label(card, ""));
        Set(manageUser, "Url_txt", Label(card, ""));
        Set(manageUser, "userName_text", Label(card, ""));
        Set(manageUser, "CreationData", Label(card, ""));

        GameObject channels = Child(root, "Channels", false);
        NewButton(channels, "Movies", controller.ShowMovieCategories);
        NewButton(channels, "Series", controller.ShowSeriesCategories);
        GameObject categories = Child(channels, "Categories");
        GameObject posters = Child(channels, "Posters");

        GameObject poster = Child(prefabs, "Poster");
        MoviePoster moviePoster = poster.AddComponent<MoviePoster>();
        Set(moviePoster, "movieName", Label(poster, ""));
        // The picture starts inactive, so neither Screen nor a poster's line shows it until it is
        // turned on.
        Set(moviePoster, "movieImage", Child(poster, "Picture", false).AddComponent<Image>());

        GameObject movieInfo = Child(root, "Movie info", false);
        Text movieName = Label(movieInfo, "");
        Text moviePlot = Label(movieInfo, "");
        NewButton(movieInfo, "Close", () => movieInfo.SetActive(false));

        GameObject video = Child(root, "Video", false);
        series.Seriesname_OnVlcPanel = Label(video, "");
        controller.vlcPlayer_Mov = video.AddComponent<VlcPlayer>();
        controller.vlcPlayerObj_Mov = video;

        GameObject logout = Child(root, "Logout", false);
        Label(logout, "Delete this account?");
        NewButton(logout, "Delete", controller.DeleteUser);
        NewButton(logout, "Cancel", () => logout.SetActive(false));
        controller.logout = logout;

        GameObject error = Child(root, "Error", false);
        // ErrorManager's and Loader's Awake set their static Instance only once root is activated
        // below.
        ErrorManager errors = game.AddComponent<ErrorManager>();
        Set(errors, "errorPanel", error);
        Set(errors, "errorText", Label(error, ""));
        NewButton(error, "OK", () => error.SetActive(false));

        GameObject loading = Child(root, "Loader", false);
        Label(loading, "Loading...");
        Set(game.AddComponent<Loader>(), "loaderPanel", loading);

        controller.blnClientApp = clientApp;
        controller.UIControllerInstance = ui;
        ui.toggleCheckbox = remember;
        Set(ui, "apiHandler", api);
        Set(ui, "urlField", url);
        Set(ui, "userNameField", userName);
        Set(ui, "passwordField", password);
        Set(ui, "nickNameField", nickName);
        Set(controller, "apiHandler", api);
        Set(controller, "loginPanel", login);
        Set(controller, "usersPanel", users);
        Set(controller, "usersContent", cards.transform);
        Set(controller, "userPrefab", manageUser);
        Set(controller, "channelsPanel", channels);
        Set(controller, "categoriesContent", categories.transform);
        Set(controller, "categoryPrefab", NewButton(prefabs, ""));
        Set(controller, "postersContent", posters.transform);
        Set(controller, "posterPrefab", moviePoster);
        Set(controller, "movieInfoPanel", movieInfo);
        Set(controller, "movieName", movieName);
        Set(controller, "moviePlot", moviePlot);
        // Activating root calls each behaviour's Awake then OnEnable, an object's behaviours
        // before its children's, over every active branch; Start waits for the first Frame.
        root.SetActive(true);
    }

    /// <summary>
    /// The active flag is set before attaching; with no components yet neither step calls anything,
    /// and the parent chain then decides whether AddComponent wakes a component.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.SetActive(active);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Text Label(GameObject parent, string text)
    {
        Text label = Child(parent, "Text").AddComponent<Text>();
        label.text = text;
        return label;
    }

    static InputField Field(GameObject parent, string name)
    {
        GameObject field = Child(parent, name);
        field.AddComponent<OnFocushandler>();
        return field.AddComponent<InputField>();
    }

    /// <summary>
    /// Makes an object named by its label, with that label as child text; listeners are added in
    /// the order given.
    /// </summary>
    static Button NewButton(GameObject parent, string label, params Action[] onClick)
    {
        GameObject button = Child(parent, label);
        Label(button, label);
        Button component = button.AddComponent<Button>();
        onClick.ToList().ForEach(component.onClick.AddListener);
        return component;
    }

    // A serialized reference, as Unity's scene loading fills it
    static void Set(object target, string field, object value)
    {
        // Looks the field up on the object's own class, public or not; a misspelt name or a
        // private field declared on a base class gives null and throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // Runs frames until no Start is due and no coroutine waits
    public static void Run()
    {
        // At least one frame per call; Busy stays true while a coroutine waits, so a
        // WaitForSeconds(2) keeps Run going for about 120 frames.
        do
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
        while (Engine.Busy);
    }

    public static void Click(GameObject target, PointerEventData.InputButton button)
    {
        // Down, up, then click, each to every handler on the target only, not its parents; Button
        // and Toggle act only on a left click.
        PointerEventData data = new PointerEventData { button = button };
        target.GetComponents<IPointerDownHandler>().ToList().ForEach(handler => handler.OnPointerDown(data));
        target.GetComponents<IPointerUpHandler>().ToList().ForEach(handler => handler.OnPointerUp(data));
        target.GetComponents<IPointerClickHandler>().ToList().ForEach(handler => handler.OnPointerClick(data));
    }

    public static void Hover(GameObject target)
    {
        PointerEventData data = new PointerEventData();
        // Exit goes to the previous object before enter goes to the new one; hovering the same
        // object twice sends it exit, then enter.
        hovered?.GetComponents<IPointerExitHandler>().ToList().ForEach(handler => handler.OnPointerExit(data));
        hovered = target;
        target.GetComponents<IPointerEnterHandler>().ToList().ForEach(handler => handler.OnPointerEnter(data));
    }

    public static void Type(GameObject target, string text)
    {
        target.GetComponent<InputField>().text = text;
    }

    // Each shown text and field on a line; what takes a click or text gets a number
    public static string Screen()
    {
        // Numbers start again from 1 on every print, so a command's N refers to the latest screen.
        numbered.Clear();
        StringBuilder screen = new StringBuilder();
        Print(root.transform, screen);
        return screen.ToString();
    }

    static void Print(Transform node, StringBuilder screen)
    {
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        // Anything taking text or a click becomes one numbered line, and its children are not
        // visited separately: the URL field prints as [n] URL: and a Login button as [n] Login.
        if (node.gameObject.GetComponent<InputField>() != null || node.gameObject.GetComponent<IPointerClickHandler>() != null)
        {
            numbered.Add(node.gameObject);
            screen.AppendLine("[" + numbered.Count + "] " + string.Join(" | ", Shown(node)));
            return;
        }
        Describe(node.gameObject).ToList().ForEach(line => screen.AppendLine(line));
        Children(node).ForEach(child => Print(child, screen));
    }

    static List<Transform> Children(Transform node)
    {
        return Enumerable.Range(0, node.childCount).Select(node.GetChild).ToList();
    }

    static IEnumerable<string> Shown(Transform node)
    {
        // Self first, then children depth first, skipping inactive branches; empty labels add no
        // part.
        return node.gameObject.activeSelf ? Describe(node.gameObject).Concat(Children(node).SelectMany(Shown)) : Enumerable.Empty<string>();
    }

    static IEnumerable<string> Describe(GameObject shown)
    {
        if (shown.GetComponent<Text>()?.text.Length > 0)
        {
            yield return shown.GetComponent<Text>().text.Replace(Environment.NewLine, " ");
        }
        if (shown.GetComponent<InputField>() != null)
        {
            yield return shown.name + ": " + shown.GetComponent<InputField>().text;
        }
        if (shown.GetComponent<Toggle>() != null)
        {
            yield return shown.GetComponent<Toggle>().isOn ? "(on)" : "(off)";
        }
        if (shown.GetComponent<Image>()?.sprite != null)
        {
            yield return "(picture " + shown.GetComponent<Image>().sprite.texture.width + "x" + shown.GetComponent<Image>().sprite.texture.height + ")";
        }
        // Only the x scale is checked; any value but 1 shows, so 1.1 prints (scale 1.1).
        if (shown.transform.localScale.x != 1)
        {
            yield return "(scale " + shown.transform.localScale.x + ")";
        }
    }
}
