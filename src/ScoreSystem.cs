/*
 * Keeps the score and kill count for a round from EnemyAI.dead events. Each kill's points are
 * multiplied by a streak that grows by one per kill and decays over time. GameManager reads Score
 * and KillCount when the round ends.
 */
using UnityEngine;

public class ScoreSystem : MonoBehaviour {

    private UILabel scoreLabel;
    private UILabel streakLabel;
    private UISlider streakSlider;
    private int score;
    private int killCount;
    private ushort streak = 1;
    private float streakTime = 1.0f;

    /* Property */
    public int Score
    {
        get { return score; }
    }
    public int KillCount
    {
        get { return killCount; }
    }

    void Awake()
    {
        scoreLabel = transform.FindChild("ScoreNumberLabel").GetComponent<UILabel>();
        streakLabel = transform.FindChild("StreakLabel").GetComponent<UILabel>();
        streakSlider = transform.FindChild("Container").FindChild("StreakGauge").GetComponent<UISlider>();
    }

    void OnEnable()
    {
        EnemyAI.dead += ScoreAdd;
    }

    void OnDisable()
    {
        EnemyAI.dead -= ScoreAdd;
    }

    public void ScoreAdd(int point)
    {
        killCount++;
        // The multiplier is the streak before this kill, starting at 1. Example: 10 points at
        // streak 3 add 30.
        score += point * streak;

        scoreLabel.text = score.ToString();
        streak++;
        streakLabel.text = streak.ToString();
        streakTime = 1.0f;
    }

    void Update()
    {
        if (streak >= 2 && streakTime > 0.0f)
        {
            // Decay speeds up with the streak. At streak 2 the gauge drains 0.12 per second, and
            // it reaches the 1.3 cap at streak 120.
            float timeDivide = 0.1f + 0.01f * streak;
            if (timeDivide > 1.3f)
                timeDivide = 1.3f;

            streakTime -= timeDivide * Time.deltaTime;

            if (streakTime < 0.0f)
            {
                streakTime = 1.0f;
                streak--;
                streakLabel.text = streak.ToString();
            }
            streakSlider.value = streakTime;
        }
    }
}
