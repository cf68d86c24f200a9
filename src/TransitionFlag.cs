/*
 * The curtain that slides over the screen between scenes; SetImage shows the flag sprite of that
 * index.
 */
using UnityEngine;

public class TransitionFlag : MonoBehaviour
{
    public Sprite[] flag_images = new Sprite[2];

    public void SetImage(int flag_num)
    {
        GetComponent<SpriteRenderer>().sprite = flag_images[flag_num];
    }
}
