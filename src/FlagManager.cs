/*
 * Keeps both teams' scores: every second each team gains one point per flag it owns, until either
 * reaches max_score. The winning team is then passed to GameManager. Flags add themselves at
 * startup, and the sliders mirror the scores each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlagManager : MonoBehaviour
{
    public Slider us_score_message;
    public Slider soviet_score_message;
    
    public int max_score = 300;
    public int[] scores = new int[2];

    public List<Flag> flag_set = new List<Flag>();

    public void AddFlag(Flag flag)
    {
        this.flag_set.Add(flag);
    }

    // Start is called before the first frame update
    void Start()
    {
        this.scores[0] = 0;
        this.scores[1] = 0;
        StartCoroutine(UpdateScores());
    }

    // Update is called once per frame
    void Update()
    {
        us_score_message.value = this.scores[0];
        soviet_score_message.value = this.scores[1];
    }

    public int GetScore()
    {
        int score = 0;
        foreach (Flag flag in this.flag_set)
        {
            // Adds raw owner values, so team-2 flags count double: one team-1 flag and one team-2
            // flag give 3.
            score += flag.owner;
        }

        return score;
    }

    IEnumerator UpdateScores()
    {
        Debug.Log("Scoring started");
        while (this.scores[0] < this.max_score
             && this.scores[1] < this.max_score)
        {
            foreach (Flag flag in this.flag_set)
            {
                if (flag.owner == 0)
                {   
                    continue;
                }

                // Owner 1 scores into index 0 (the US slider) and owner 2 into index 1.
                this.scores[flag.owner - 1]++;
            }

            
            yield return new WaitForSeconds(1.0f);
        }

        Debug.Log("Round Over");

        // If both teams reach max_score on the same tick, team 1 is named the winner because index
        // 0 is checked first.
        int winner = (this.scores[0] >= this.max_score) ? 1 : 2;
        FindObjectOfType<GameManager>().DomRoundOver(winner);
    }
}
