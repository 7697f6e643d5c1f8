/*
 * Shows a modal message window through a static instance set in Awake, so Show works only after
 * that Awake has run; OnClose hides the window again.
 */
using UnityEngine;


public class MessageBox : MonoBehaviour
{
    private static MessageBox _instance;

    public GameObject Window;

    public UILabel Caption;

    public UILabel Message;

    public void Awake() {
        _instance = this;
    }

    public static void Show(string message, string caption = "")
    {
        _instance.Message.text = message;
        _instance.Caption.text = caption;
        _instance.Window.SetActive(true);
    }

    public void OnClose()
    {
        Window.SetActive(false);
    }

    public static void ShowSomethingWrong()
    {
        Show("Something wrong. Sorry!", "Error");
    }
}
