/*
 * Puts a message on the error panel and shows it, through a static Instance that Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorManager : MonoBehaviour
{
    public static ErrorManager Instance;

    [SerializeField]
    private GameObject errorPanel;
    [SerializeField]
    private Text errorText;

    void Awake()
    {
        Instance = this;
    }

    public void showError(string message)
    {
        errorText.text = message;
        errorPanel.SetActive(true);
    }
}
