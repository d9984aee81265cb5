/*
 * Runs the title scene. Start fixes the frame rate at 60, picks the localization language from the
 * system language, resets the time scale and calls BannerShow on the AD singleton. The title, map
 * select and help panels are swapped so that only one is active. Escape steps back once: from the
 * title it asks to quit, from help or map select it returns to the title, and otherwise it closes
 * an open option or confirm panel.
 */
using UnityEngine;

public class TitleGUI : MonoBehaviour {

    public GameObject titlePanel;
    public GameObject mapSelectPanel;
    public GameObject helpPanel;

    void Start()
    {
        Application.targetFrameRate = 60;

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            // Japanese systems get the second known language and all others the first, so
            // knownLanguages needs at least two entries.
            Localization.language = Localization.knownLanguages[1];
        }
        else
        {
            Localization.language = Localization.knownLanguages[0];
        }

        if (Time.timeScale != 1.0f)
        {
            Time.timeScale = 1.0f;
        }

        SingletonMonoBehaviour<AD>.Instance.BannerShow();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (titlePanel.activeSelf)
            {
                GameObject confirmPrefab = Resources.Load<GameObject>("Prefabs/ConfirmPanel");
                NGUITools.AddChild(gameObject, confirmPrefab).GetComponent<ConfirmGUI>().ConfirmEnable((byte)eMenuMode.QUIT, titlePanel);
            }
            else if (helpPanel.activeSelf || mapSelectPanel.activeSelf)
            {
                BackToTitleClicked();
            }
            else
            {
                // Panels added with NGUITools.AddChild keep Unity's (Clone) suffix, so they are
                // found by that name.
                Transform optionPanel = transform.FindChild("OptionPanel(Clone)");

                if (optionPanel)
                {
                    optionPanel.GetComponent<Options>().BackButtonOnClick();
                }
                else
                {
                    Transform confirmPanel = transform.FindChild("ConfirmPanel(Clone)");

                    if (confirmPanel)
                    {
                        confirmPanel.GetComponent<ConfirmGUI>().ConfirmDisable();
                    }
                }
            }
        }
    }

    public void MapSelectionClicked()
    {
        titlePanel.SetActive(false);
        helpPanel.SetActive(false);
        mapSelectPanel.SetActive(true);
    }
    public void HelpClicked()
    {
        titlePanel.SetActive(false);
        mapSelectPanel.SetActive(false);
        helpPanel.SetActive(true);
    }
    public void MapSelectStartButtonClicked()
    {
        SingletonMonoBehaviour<AD>.Instance.BannerHide();

        // The first start shows help with an OK button instead of Back and records firstGame. The
        // map loads directly only on later starts.
        if (PlayerPrefs.GetInt("firstGame", 0) == 0)
        {
            HelpClicked();

            helpPanel.transform.FindChild("okBUTTON").gameObject.SetActive(true);
            helpPanel.transform.FindChild("BackBUTTON").gameObject.SetActive(false);

            PlayerPrefs.SetInt("firstGame", 1);
        }
        else
        {
            mapSelectPanel.GetComponent<MapSelect>().MapLoad();
        }
    }
    public void BackToTitleClicked()
    {
        mapSelectPanel.SetActive(false);
        helpPanel.SetActive(false);
        titlePanel.SetActive(true);
    }

}
