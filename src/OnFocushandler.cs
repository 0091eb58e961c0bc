using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs on every activation, so reopening always empties the field; needs an InputField here.
/// </summary>
public class OnFocushandler : MonoBehaviour
{
    /**
     * When this gameobject is enabled, this function clears the text inside the input fields
     */
    private void OnEnable()
    {
        // Clear the text inside the input fields
        GetComponent<InputField>().text = string.Empty;
    }
}
