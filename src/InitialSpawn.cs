/*
 * Starts a domination match once ManualStart is called: it collects its child objects as the four
 * players, starts the child RocketRespawn's Respawn coroutine for 1 and for 2, and keeps every
 * player flagged as respawning for 3.7 seconds. Then it moves them to fixed start points and
 * grants each 2 seconds of invulnerability.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitialSpawn : MonoBehaviour
{

    GameObject[] players = new GameObject[4];

    public void ManualStart()
    {
        int count = 0;
        foreach (Transform child in transform)
        {
            // Children are taken in hierarchy order into a four-slot array, so the first two land
            // top left and the last two bottom right.
            players[count++] = child.gameObject;
        }
        StartCoroutine(GetComponentInChildren<RocketRespawn>().Respawn(1));
        StartCoroutine(GetComponentInChildren<RocketRespawn>().Respawn(2));
        StartCoroutine(SpawnPlayers());
    }

    IEnumerator SpawnPlayers()
    {

        foreach(var p in players)
        {
            p.GetComponent<PlayerDamage>().respawning = true;
        }
        yield return new WaitForSeconds(3.7f);

        foreach (var p in players)
        {
            p.GetComponent<PlayerDamage>().respawning = false;
        }
        players[0].transform.position = new Vector2(-5.8f, 4.3f);
        players[1].transform.position = new Vector2(-5.6f, 4.1f);
        players[2].transform.position = new Vector2(6.3f, -3.7f);
        players[3].transform.position = new Vector2(6.5f, -4.0f);

        for (int i = 0; i < 4; i++)
            StartCoroutine(players[i].GetComponent<PlayerDamage>().Invulnerable(2f));

    }
}
