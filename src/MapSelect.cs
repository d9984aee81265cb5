/*
 * Drives the map selection panel. It tracks a map number, kept within 1 to TOTAL_MAP_NUMBER, and a
 * normal or endless mode, and builds a scene name such as map1 or mapEndless1 from them. Each
 * change redraws the map sprite and reads that map's best score, best wave and cleared flag from
 * PlayerPrefs, under keys that match those ResultGUI writes from the loaded scene name. MapLoad
 * then loads the chosen scene.
 */
using UnityEngine;
using System.Text;

public class MapSelect : MonoBehaviour {

    private const int TOTAL_MAP_NUMBER = 1;

    private UISprite mapSprite;
    private GameObject clearedLabel;
    private UILabel scoreLabel;
    private UILabel waveScoreLabel;
    private UILabel descriptionLabel;

    /// <summary>
    /// Remembers the last mode so that NextMap and PrevMap keep it when they refresh the labels.
    /// </summary>
    private bool modeToggle = true;
    private string mapName = "map";
    private int mapNumber = 1;

	void Awake () {
        waveScoreLabel = GameObject.Find("waveScoreLabel").GetComponent<UILabel>();
        scoreLabel = GameObject.Find("scoreLabel").GetComponent<UILabel>();

        mapSprite = transform.FindChild("MapSprite").GetComponent<UISprite>();
        descriptionLabel = transform.FindChild("DESCRIPTION").GetComponent<UILabel>();
        clearedLabel = mapSprite.transform.FindChild("ClearedLabel").gameObject;
    }

    public void MapLoad()
    {
        NGUITools.AddChild(UICamera.currentCamera.gameObject, Resources.Load<GameObject>("Prefabs/LoadingPanel"));
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Application.LoadLevel(mapName + mapNumber);
    }

    public void NextMap()
    {
        // With TOTAL_MAP_NUMBER at 1, the number never moves past 1.
        if (mapNumber + 1 <= TOTAL_MAP_NUMBER)
        {
            mapNumber++;
        }
        else
        {
            mapNumber = TOTAL_MAP_NUMBER;
        }
        mapSprite.spriteName = "map" + mapNumber;
        LoadMode(modeToggle);
    }

    public void PrevMap()
    {
        if (mapNumber - 1 >= 1)
        {
            mapNumber--;
        }
        else
        {
            mapNumber = 1;
        }
        mapSprite.spriteName = "map" + mapNumber;
        LoadMode(modeToggle);
    }

    public void LoadMode(bool isNormalMode)
    {
        modeToggle = isNormalMode;

        StringBuilder sb = new StringBuilder();
        mapName = isNormalMode ? "map" : "mapEndless";

        // One builder serves all three keys: map1score becomes map1wave and then map1clear by
        // in-place replacement. Missing keys read as 0.
        scoreLabel.text = PlayerPrefs.GetInt(sb.Append(mapName).Append(mapNumber).Append("score").ToString(), 0).ToString();
        waveScoreLabel.text = PlayerPrefs.GetInt(sb.Replace("score", "wave").ToString(), 0).ToString();
        clearedLabel.SetActive(PlayerPrefs.GetInt(sb.Replace("wave", "clear").ToString(), 0) == 1);
        DescriptionLoad(isNormalMode);
    }

    private void DescriptionLoad(bool isNormalMode)
    {
        string description;

        if (isNormalMode)
        {
            switch (mapNumber)
            {
                case 1:
                    description = "TOTAL 20 WAVES";
                    break;
                // Only normal map 1 has a description; any other number gets an empty one.
                default:
                    description = string.Empty;
                    break;
            }
        }
        else
        {
            description = "ENDLESS WAVE";
        }

        descriptionLabel.text = description;
    }
}
