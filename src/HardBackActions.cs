/*
 * Handles the quit prompt: closing it hides QuitMessage and clears IsQuit, OnQuit exits the app,
 * and releasing Escape exits only when the ad server's close call returns true.
 */
using Velvovex;
using UnityEngine;

public class HardBackActions : MonoBehaviour
{
    public GameObject QuitMessage;
    public bool IsQuit;
    public void OnQuitMessageClose()
    {
        Debug.Log("OnQuitmessageClose");
        QuitMessage.SetActive(false);
        IsQuit = false;
    }

    public void OnQuit()
    {
        Debug.Log("OnQuit");
        Application.Quit();
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Velvovex.AdServer.OnCloseInterstitial())
            Application.Quit();
        }    
    }
}
