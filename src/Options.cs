/*
 * Runs the option panel. Opening it pauses the game by setting timeScale to 0 and can hide another
 * panel. Back restores both and destroys the panel. Restart and Return open a confirmation panel
 * and hand it this panel's object.
 */
using UnityEngine;

public class Options : MonoBehaviour {

    private GameObject hidePanel;

    public void OptionEnable()
    {
        // Scene index 0 gets no LeaveGameBox; any other scene shows it.
        if (Application.loadedLevel != 0)
        {
            transform.FindChild("LeaveGameBox").gameObject.SetActive(true);
        }
        System.GC.Collect();
        Time.timeScale = 0.0f;
    }

    public void OptionEnable(GameObject _hidePanel)
    {
        this.hidePanel = _hidePanel;

        // A null panel is allowed and is simply not hidden.
        if (hidePanel)
            hidePanel.SetActive(false);

        OptionEnable();
    }

    public void BackButtonOnClick()
    {
        if (hidePanel)
            hidePanel.SetActive(true);

        Time.timeScale = 1.0f;
        Destroy(gameObject);
    }

    public void RestartButtonOnClick()
    {
        GameObject confirmPrefab = Resources.Load<GameObject>("Prefabs/ConfirmPanel");
        NGUITools.AddChild(UICamera.currentCamera.gameObject, confirmPrefab).GetComponent<ConfirmGUI>().ConfirmEnable((byte)eMenuMode.RESTART, gameObject);
    }

    public void ReturnButtonOnClick()
    {
        GameObject confirmPrefab = Resources.Load<GameObject>("Prefabs/ConfirmPanel");
        NGUITools.AddChild(UICamera.currentCamera.gameObject, confirmPrefab).GetComponent<ConfirmGUI>().ConfirmEnable((byte)eMenuMode.RETURNMAINMENU, gameObject);
    }

}
