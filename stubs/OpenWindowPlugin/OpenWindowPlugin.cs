// Stand-in for the native "open window" plugin (not its code): the page the game asks for goes to the engine's
// Application.OpenURL instead of an in-app browser.
using UnityEngine;

public static class OpenWindowPlugin
{
    public static void openWindow(string url)
    {
        Application.OpenURL(url);
    }
}
