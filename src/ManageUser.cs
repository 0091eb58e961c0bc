using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Clicks arrive through IPointerClickHandler rather than the Button's onClick, so left and right
/// buttons can act differently. The object must also carry a Button, or Init throws.
/// </summary>
public class ManageUser : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Null until Init runs, so a click before Init throws a NullReferenceException.
    /// </summary>
    USERDATA userdata;

    // The Text UI element for the nickname of the user
    [SerializeField] Text nickname_text;

    // The Text UI element for the server url of the user
    [SerializeField] Text Url_txt;

    // The Text UI element for the username of the user
    [SerializeField] Text userName_text;

    // The Text UI element for the date that the userdata was created
    [SerializeField] Text CreationData;

    /**
     * Initializes the ManageUser script for a specific userdata object
     * Clears all onClick listeners and updates the text elements with the information from the userdata object
     * param userdata: The USERDATA object containing all userdata information
     */
    public void Init(USERDATA userdata)
    {
        // Remove all onclick listeners since they will be overwritten with a new one when the new userdata is loaded
        GetComponent<Button>().onClick.RemoveAllListeners();

        // Set the current userdata object
        this.userdata = userdata;

        // Update the text elements with the userdata information
        nickname_text.text = userdata.user_info.nickName;
        // Shows only the bare host, while CreateURL adds the protocol and port for the request.
        Url_txt.text = "URL : " + userdata.server_info.url;
        userName_text.text = "Username : " + userdata.user_info.username;
        // The newline puts the timestamp on its own line, shown exactly as stored.
        CreationData.text = "Created at " + System.Environment.NewLine + userdata.server_info.time_now;
    }


    /**
     * Event that is called when a mouse button is pressed while pointing to this game object
     * This function checks which mouse button was pressed and activates the corresponding functions
     */
    public void OnPointerClick(PointerEventData eventData)
    {
        // If left mouse button is clicked
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // Call the GetChannels() function of the GameController to get all the channels for this user
            GameController.Instance.GetChannels(userdata.user_info.username, CreateURL(), false);
        }

        // Else if the right mouse button is pressed
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            // Activate the logout screen
            GameController.Instance.logout.SetActive(true);

            // And set the username that should be deleted to the username of this userdata
            GameController.Instance.currentDeleteUser = userdata.user_info.username;
        }
    }

    /**
     * Creates the server URL (protocol + server url + port) from the userdata information
     */
    string CreateURL()
    {
        // If the server protocol is equal to http
        if(userdata.server_info.server_protocol == "http")
        {
            // Create a HTTP url
            return "http://" + userdata.server_info.url + ":" + userdata.server_info.port;
        }
        // Else
        else
        {
            // Create a HTTPS url
            return "https://" + userdata.server_info.url + ":" + userdata.server_info.port;
        }
    }
}
