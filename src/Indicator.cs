/*
 * Blinks the sprite five times between its starting colour and the same colour with alpha lowered
 * by 0.5, 0.1 seconds per step, then destroys its object after about one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Indicator : MonoBehaviour {

    SpriteRenderer sr;
    public Sprite[] images;
    
	// Use this for initialization
	void Start ()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine(Fadeout());
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    IEnumerator Fadeout()
    {
        Color on = sr.color;
        Color off = sr.color + new Color(0, 0, 0, -.5f);
        for(int i = 0; i < 5; i ++)
        {
            yield return new WaitForSeconds(.1f);
            sr.color = on;
            yield return new WaitForSeconds(.1f);
            sr.color = off;
        }
        Destroy(gameObject);
    }
}
