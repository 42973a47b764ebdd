/*
 * Shows the sprite for the current language and unloads main_new if it is still loaded. One frame
 * later it starts async loading of the loading scene.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadMainScene : MonoBehaviour
{
    public Sprite[] sprites;

    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Index 0 is the Russian sprite and index 1 serves every other language, so sprites needs
        // two entries.
        int id = 1;
        if (LocalTexts.Language == LocalTexts.Russian)
        {
            id = 0;
        }

        gameObject.GetComponent<SpriteRenderer>().sprite = sprites[id];

        Debug.Log("ActiveScene: " + SceneManager.GetActiveScene());
        if (SceneManager.GetSceneByName("main_new").isLoaded)
        {
            Debug.Log("main scene loaded, try to unload");
            SceneManager.UnloadScene("main_new");
        }
        else
        {
            Debug.Log("main scene not loaded, nothing to unload");
        }
        StartCoroutine(StartMainScene());
    }

    IEnumerator StartMainScene()
    {
        yield return null;
        SceneManager.LoadSceneAsync("loading");
    }
}
