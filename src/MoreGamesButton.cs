/*
 * Opens a store or portal page chosen by the Platform value set in the inspector.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {

    public enum Platforms
    {
        GooglePlay,
        Amazon,
        iTunes,
        WebPlayer,
        WindowsPhone
    };

    public Platforms Platform;

    public void OpenStore()
    {
        // Each enum value has its own page; an integer cast outside the five values opens nothing.
        switch(Platform)
        {
            case Platforms.Amazon:
                Application.OpenURL("amzn://apps/android?s=ExamplePublisher");
                break;
            case Platforms.GooglePlay:
                Application.OpenURL("https://play.google.com/store/apps/developer?id=ExamplePublisher");
                break;
            case Platforms.iTunes:
                Application.OpenURL("https://itunes.apple.com/us/artist/examplepublisher/id000000000");
                break;
            case Platforms.WebPlayer:
                Application.OpenURL("http://www.gamesportal.example/tag/unity");
                break;
            case Platforms.WindowsPhone:
                Application.OpenURL("http://www.windowsphone.com/en-GB/store/publishers?publisherId=ExamplePublisher");
                break;

        }
    }
}
