/*
 * Opens the option panel under the UI camera object and passes it MainPanel, which stays hidden
 * until the panel is closed.
 */
using UnityEngine;

public class OptionButton : MonoBehaviour {

    public void OnClick()
    {
        GameObject optionPrefab = Resources.Load<GameObject>("Prefabs/OptionPanel");
        GameObject panel = NGUITools.AddChild(UICamera.currentCamera.gameObject, optionPrefab);
        Options options = panel.GetComponent<Options>();
        options.OptionEnable(UICamera.currentCamera.transform.FindChild("MainPanel").gameObject);
    }

}
