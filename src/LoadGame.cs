/*
 * Acts as a pressable sprite button. While the left mouse button is held over it, the second
 * sprite shows, and leaving restores the first. Releasing over it also restores the first sprite,
 * starts async loading of main_new and deactivates parent.
 */
using UnityEngine;

public class LoadGame : MonoBehaviour
{
    public Sprite[] spriteCollection;
    public SpriteRenderer render;

    public GameObject parent;

    // Use this for initialization
    void Awake()
    {
        render = gameObject.GetComponent<SpriteRenderer>();
    }

    private void OnMouseExit()
    {
        if (spriteCollection.Length > 0)
        {
            render.sprite = spriteCollection[0];
        }
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButton(0))
        {
            if (spriteCollection.Length > 0)
            {
                render.sprite = spriteCollection[1];
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (spriteCollection.Length > 0)
            {
                render.sprite = spriteCollection[0];
            }
            Application.LoadLevelAsync("main_new");
            parent.SetActive(false);

        }
    }
}
