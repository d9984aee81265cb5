/*
 * When a slider drag ends, sends the slider's value to the static ChangeVolume callback if one is
 * set. Nothing is sent while dragging.
 */
using UnityEngine;

public class SoundOption : MonoBehaviour {

    private UISlider slider;

    public static SoundOptionChangeCallback ChangeVolume;

    public delegate void SoundOptionChangeCallback(float volume);

    void Awake()
    {
        slider = GetComponent<UISlider>();
    }

    void OnEnable()
    {
        slider.onDragFinished += ChangeVolumeOption;
    }

    void OnDisable()
    {
        slider.onDragFinished -= ChangeVolumeOption;
    }

    private void ChangeVolumeOption()
    {
        if (ChangeVolume != null)
        {
            ChangeVolume(slider.value);
        }
    }
}
