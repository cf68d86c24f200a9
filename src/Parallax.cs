using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Parallax : MonoBehaviour {
    
	GameObject[] players;
	Vector3 camera_pos = Vector3.zero;
    Vector3 star_pos = Vector3.zero;

    Coroutine cor;

	float y_max = 2.5f;
	float x_max = 5f;

    public Transform midlayer_stars;

	// Use this for initialization
	void Start () 
	{ 
		players = GetComponent<GameManager>().players;
    }

    public void SetLayer(Transform layer)
    {
        midlayer_stars = layer;
        cor = StartCoroutine(UpdateCameraPosition());
    }
    
	// Update is called once per frame
	void Update () 
	{
        if (midlayer_stars == null)
            return;

		//Starting Location
		camera_pos = Vector3.zero;	

		//Averages every play position
		foreach(GameObject player in players)
		{
			if(player == null)
				continue;

            // Don't track for a player if inactive
			if(!player.activeInHierarchy)
				continue;

			Vector3 add_pos = player.transform.position;
            if (add_pos.y > 10 || add_pos.y < -10)
                continue;
            if (add_pos.x > 20 || add_pos.x < -20)
                continue;
            camera_pos += add_pos;
		}

        camera_pos/=(players.Length + 2);

		//Bounds between a maximum and a minimum X and Y
		camera_pos.x = Mathf.Clamp(camera_pos.x, -x_max, x_max);
		camera_pos.y = Mathf.Clamp(camera_pos.y, -y_max, y_max);
		
		//Orthographic Camera's always 20 distance away
		camera_pos+= Vector3.forward * -20f;

        star_pos = camera_pos / 2;
	}

    void OnEnable()
    {
 
    }

    void OnDisable()
    {
        if (cor != null)
            StopCoroutine(cor);
    }

    IEnumerator UpdateCameraPosition()
    {


        while (true)
        {
            yield return new WaitForSeconds(.01f);
            midlayer_stars.position = Vector3.Lerp(midlayer_stars.position, star_pos, .05f);
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camera_pos, 0.05f);
        }
    }

}
