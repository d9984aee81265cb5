/*
 * Runs one round of play. On Awake it resets the time scale, finds the object tagged Player and
 * fills the object pools. One second after Start, it lets the player act and starts the waves. The
 * player's dead event or the spawner's waveEnded event ends the game: sound is muted, the main
 * panel is hidden, and a result panel is spawned with the score, wave and kill counts.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public SpawnManager spawnManager;

    private CharactorSetup player;

    /// <summary>
    /// Awake runs before OnEnable, so player is already found when this subscribes.
    /// </summary>
    void OnEnable()
    {
        player.dead += GameOver;
        spawnManager.waveEnded += GameClear;
    }

    void OnDisable()
    {
        player.dead -= GameOver;
        spawnManager.waveEnded -= GameClear;
    }

	void Awake ()
    {
        if (Time.timeScale != 1.0f)
        {
            Time.timeScale = 1.0f;
        }

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharactorSetup>();

        SingletonMonoBehaviour<EnemyManager>.Instance.PoolCache();
        SingletonMonoBehaviour<EffectManager>.Instance.PoolCache();
        SingletonMonoBehaviour<ObjPool>.Instance.CacheGameObject(0, 4);
	}
    void Start()
    {
        Invoke("GameStart", 1);
    }

    void GameStart()
    {
        player.isPlay = true;
        spawnManager.WaveStart();
    }

    void GameOver()
    {
        GameEnd(false);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayGUI((int)GUIsound.GAMEOVER);
    }

    void GameClear()
    {
        GameEnd(true);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayGUI((int)GUIsound.GAMECLEAR);
    }

    void GameEnd(bool isCleared)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.MuteSound(true);
        // The result panel is added under the object carrying the current UI camera, next to
        // MainPanel.
        GameObject uiRoot = UICamera.currentCamera.gameObject;
        GameObject mainPanel = uiRoot.transform.FindChild("MainPanel").gameObject;
        ScoreSystem scoreSystem = mainPanel.transform.FindChild("ScoreSystem").GetComponent<ScoreSystem>();

        mainPanel.SetActive(false);
        GameObject resultPrefab = Resources.Load<GameObject>("Prefabs/ResultPanel");
        NGUITools.AddChild(uiRoot, resultPrefab).GetComponent<ResultGUI>().ResultEnable(isCleared, scoreSystem.Score, spawnManager.waveNumber, scoreSystem.KillCount);
        // waveNumber has already been read for the result panel before the spawner is disabled.
        spawnManager.enabled = false;

    }
}
