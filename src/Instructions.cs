/*
 * Swaps its text to the control hint after wait_time seconds, then after another wait_time hides
 * the text and enables the spawner and the ready-up text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Instructions : MonoBehaviour
{
    public Text readyUp;
    public Spawner spawner;
    public float wait_time = 4.0f;
    
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(FlashInstructions());
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    IEnumerator FlashInstructions()
    {
        yield return new WaitForSeconds(wait_time);

        GetComponent<Text>().text = "Aim with Right Stick. \n Grab and shoot with Right Bumper.";

        yield return new WaitForSeconds(wait_time);

        GetComponent<Text>().enabled = false;
        spawner.enabled = true;
        readyUp.enabled = true;
        

    }
}
