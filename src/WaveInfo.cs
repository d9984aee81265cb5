/*
 * On each SpawnManager.waveStart event, shows WAVE n at the parent's origin and plays a scale
 * tween. When the tween finishes, the label returns to its starting place and the tween is reset.
 */
using UnityEngine;

public class WaveInfo : MonoBehaviour {

    private UILabel label;
    private TweenScale tween;
    private Vector3 setPosition;
    void Awake()
    {
        label = GetComponent<UILabel>();
        tween = GetComponent<TweenScale>();
        // The starting position is saved so that Reset can return the label to it.
        setPosition = transform.localPosition;
    }

    void OnEnable()
    {
        SpawnManager.waveStart += Set;
        EventDelegate.Add(tween.onFinished, Reset);
    }

    void OnDisable()
    {
        SpawnManager.waveStart -= Set;
        EventDelegate.Remove(tween.onFinished, Reset);
    }

    public void Set(int waveNumber)
    {
        label.text = "WAVE " + waveNumber;
        transform.localPosition = Vector3.zero;
        tween.PlayForward();
    }

    private void Reset()
    {
        transform.localPosition = setPosition;
        tween.ResetToBeginning();
    }

}
