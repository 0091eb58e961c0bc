using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    // The remember-me Toggle's object on the login panel
    public GameObject toggleCheckbox;

    [SerializeField]
    private APIhandler apiHandler;
    [SerializeField]
    private InputField urlField;
    [SerializeField]
    private InputField userNameField;
    [SerializeField]
    private InputField passwordField;
    [SerializeField]
    private InputField nickNameField;

    // The login panel's button
    public void OnLoginButton()
    {
        apiHandler.Login_Method(userNameField.text, passwordField.text, urlField.text, nickNameField.text);
    }
}
