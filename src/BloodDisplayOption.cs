/*
 * Lets a slider pick a value from 0 to 200 and shows it live in a label. When a drag ends, it
 * sends the value to the static ChangeBloodDisplay callback. The full slider position means
 * unlimited and is sent as 999.
 */
using UnityEngine;

public class BloodDisplayOption : MonoBehaviour {

    public const float SLIDER_MAX = 200.0f;

    private UISlider slider;
    private UILabel label;

    public static BloodDisplayChangeCallBack ChangeBloodDisplay;

    public delegate void BloodDisplayChangeCallBack(int number);

    void Awake()
    {
        slider = GetComponent<UISlider>();
        label = transform.FindChild("Label").GetComponent<UILabel>();

        // The label sits below the slider for English and above it for any other language.
        if ("English".Equals(Localization.language))
            MyTransform.SetLocalPositionY(label.transform, -30.0f);
        else
            MyTransform.SetLocalPositionY(label.transform, 30.0f);
    }

    void OnEnable()
    {
        EventDelegate.Add(slider.onChange, SetCurrentPercent);
        slider.onDragFinished = ChangeBloodMax;
    }

    void OnDisable()
    {
        EventDelegate.Remove(slider.onChange, SetCurrentPercent);
        slider.onDragFinished -= ChangeBloodMax;
    }

    private void ChangeBloodMax()
    {
        // Example: a slider value of 0.5 gives 100. A value of 1.0 would give 200, but it is
        // replaced below.
        int amount = Mathf.RoundToInt(slider.value * SLIDER_MAX);

        if (slider.value == 1.0f)
            amount = 999;

        if (ChangeBloodDisplay != null)
        {
            ChangeBloodDisplay(amount);
        }
    }

    private void SetCurrentPercent()
    {
        // Only the exact maximum shows UNLIMITED in red. The bracketed hex codes are NGUI colour
        // tags.
        if (slider.value == 1.0f)
            label.text = "[FF0000]UNLIMITED";
        else
            label.text = "[FFFFFF]" + Mathf.RoundToInt(slider.value * SLIDER_MAX).ToString();
    }

}
