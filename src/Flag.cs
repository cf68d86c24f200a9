/*
 * Tracks one flag's capture progress in capture_percent, which is positive toward team 2 and
 * negative toward team 1; reaching ±100 makes that team the owner. Capture nudges progress on each
 * call. Update lets partial progress decay toward zero, raises the flag with progress and picks
 * its sprite. Each flag registers with FlagManager in Start, and FlagManager reads owner for
 * scoring.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    public int owner;
    public float capture_percent;
    public int capture_rate = 1;

    private SpriteRenderer sr;

    public Sprite[] flag_sprites = new Sprite[4];

    // Start is called before the first frame update
    void Start()
    {
        this.sr = this.GetComponent<SpriteRenderer>();

        this.owner = 0;
        FindObjectOfType<FlagManager>().AddFlag(this);
    }

    // Update is called once per frame
    void Update()
    {
        Decay();

        // Height runs from -3 at 0% through -0.9 at 50% to 1.2 at 100%, and is capped there for
        // the 100–120% range.
        float p = 4.2f*Mathf.Abs(capture_percent/100)-3;
        if (p > 1.2f)
        {
            p = 1.2f;
        }

        this.transform.localPosition = new Vector3(this.transform.localPosition.x, p, 0);


        // Sprite 0 marks team 2 owning, 1 team 1 owning, 2 team 2 partial and 3 team 1 partial;
        // exactly 0% shows sprite 1.
        sr.sprite = (capture_percent > 0f) ? flag_sprites[0] : flag_sprites[1];

        if (capture_percent >= 100f)
        {
            sr.sprite = flag_sprites[0];
        }

        else if (capture_percent < 100f && capture_percent > 0f)
        {
            sr.sprite = flag_sprites[2];
        }

        if (capture_percent <= -100f)
        {
            sr.sprite = flag_sprites[1];
        }

        else if (capture_percent > -100f && capture_percent < 0f)
        {
            sr.sprite = flag_sprites[3];
        }
    }

    void Decay()
    {
        // Only partial progress decays, by 0.1 × capture_rate per frame, so an owned flag at ±100
        // or beyond holds.
        if (this.capture_percent > 0 && this.capture_percent < 100f)
        {
            this.capture_percent = Mathf.Max(0f, this.capture_percent - this.capture_rate * 0.1f);
        }

        else if (this.capture_percent < 0 && this.capture_percent > -100f)
        {
            this.capture_percent = Mathf.Min(0f, this.capture_percent + this.capture_rate * 0.1f);
        }
    }

    public void Capture(int team_num)
    {
        // team_num = 2 means soviet union, else us.
        int dir = (team_num == 2) ? 1 : - 1;

        // Progress is capped at 120 in either direction, so a fully held flag needs 20 opposing
        // calls at rate 1 before it drops below 100 and loses its owner.
        if (this.capture_percent * dir < 120f)
        {
            this.capture_percent += this.capture_rate * dir;
        }

        if (Mathf.Abs(this.capture_percent) >= 100)
        {
            // Owner 2 for positive and 1 for negative matches FlagManager's scores index of owner
            // minus 1.
            this.owner = (this.capture_percent > 0) ? 2 : 1;
        }

        else 
        {
            this.owner = 0;
        }
    }
}
