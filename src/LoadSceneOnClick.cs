/*
 * On click, quits the application when loadLevel is -99. Otherwise it loads that scene index
 * behind a loading panel and then calls InterstitialShow on the AD singleton.
 */
using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour
{
    public int loadLevel;
    public const int APPLICATION_QUIT = -99;

    void OnClick()
    {
        if (loadLevel == APPLICATION_QUIT)
        {
            Application.Quit();
        }
        else
        {
            NGUITools.AddChild(UICamera.currentCamera.gameObject, Resources.Load<GameObject>("Prefabs/LoadingPanel"));
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Application.LoadLevel(loadLevel);
            SingletonMonoBehaviour<AD>.Instance.InterstitialShow();
        }
    }

}
