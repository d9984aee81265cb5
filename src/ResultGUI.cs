/*
 * Fills in the end-of-round panel and saves records in PlayerPrefs. The keys are made from the
 * loaded scene name, such as map1score, map1wave and map1clear, plus a running TotalKill sum.
 * Score and wave are saved only when they beat the stored best, which also reveals a best marker.
 * Kills always add to the total. A cleared round shows CLEAR and hides the restart button; a lost
 * round shows GAME OVER and points restart at the current scene.
 */
using UnityEngine;

public class ResultGUI : MonoBehaviour {

    public void ResultEnable(bool isCleared, int score, int wave, int killCount)
    {
        UILabel titleLabel = transform.FindChild("titleLabel").GetComponent<UILabel>();
        UIGrid buttonGrid = transform.FindChild("buttonGrid").GetComponent<UIGrid>();

        ScoreResult(score);
        // A cleared round records one more than the wave passed in, so 20 becomes 21. A lost round
        // records it as is.
        WaveResult(isCleared ? wave + 1 : wave);
        KillResult(killCount);

        if (isCleared)
        {
            PlayerPrefs.SetInt(Application.loadedLevelName + "clear", 1);
            titleLabel.text = "CLEAR";
            buttonGrid.transform.FindChild("RestartButton").gameObject.SetActive(false);
            MyTransform.SetLocalPositionY(buttonGrid.transform, 30.0f);
        }
        else
        {
            titleLabel.text = "GAME OVER";
            GameObject restartButton = buttonGrid.transform.FindChild("RestartButton").gameObject;
            // The restart button's LoadSceneOnClick reloads this scene index when pressed.
            restartButton.GetComponent<LoadSceneOnClick>().loadLevel = Application.loadedLevel;
            restartButton.SetActive(true);
            MyTransform.SetLocalPositionY(buttonGrid.transform, -40.0f);
        }
        buttonGrid.Reposition();
        gameObject.SetActive(true);

    }

    private void ScoreResult(int score)
    {
        UILabel scoreLabel = transform.FindChild("scoreLabel").GetComponent<UILabel>();
        string scoreSaveNameString = Application.loadedLevelName + "score";
        int bestScore = PlayerPrefs.GetInt(scoreSaveNameString, 0);

        // An equal score does not replace the best. A first score above 0 does, since a missing
        // key reads as 0.
        if (score > bestScore)
        {
            scoreLabel.transform.FindChild("scoreBest").gameObject.SetActive(true);
            PlayerPrefs.SetInt(scoreSaveNameString, score);
        }
        scoreLabel.text = "SCORE : " + score.ToString();
    }

    private void WaveResult(int wave)
    {
        UILabel waveLabel = transform.FindChild("waveLabel").GetComponent<UILabel>();
        string waveSaveNameString = Application.loadedLevelName + "wave";
        int bestWave = PlayerPrefs.GetInt(waveSaveNameString, 0);

        if (wave > bestWave)
        {
            waveLabel.transform.FindChild("waveBest").gameObject.SetActive(true);
            PlayerPrefs.SetInt(waveSaveNameString, wave);
        }
        waveLabel.text = "WAVE : " + wave.ToString();
    }

    private void KillResult(int killCount)
    {
        UILabel killLabel = transform.FindChild("killLabel").GetComponent<UILabel>();
        killLabel.text = "KILL : " + killCount.ToString();

        string saveNameString = "TotalKill";
        int currentCount = PlayerPrefs.GetInt(saveNameString, 0);
        currentCount += killCount;
        PlayerPrefs.SetInt(saveNameString, currentCount);
    }

}
