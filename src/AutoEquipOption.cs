/*
 * Forwards a toggle's on/off state to whatever listener is assigned to the static ChangeAutoPistol
 * callback, and listens only while this component is enabled.
 */
using UnityEngine;

public class AutoEquipOption : MonoBehaviour {

    private UIToggle checkbox;

    public static AutoPistolChangeCallback ChangeAutoPistol;
    public delegate void AutoPistolChangeCallback(bool isAutoEquip);

    void Awake()
    {
        checkbox = GetComponent<UIToggle>();
    }

    void OnEnable()
    {
        // Set replaces the toggle's existing onChange handlers with AutoPistol.
        EventDelegate.Set(checkbox.onChange, AutoPistol);
    }

    void OnDisable()
    {
        EventDelegate.Remove(checkbox.onChange, AutoPistol);
    }

    public void AutoPistol()
    {
        if (ChangeAutoPistol != null)
        {
            ChangeAutoPistol(checkbox.value);
        }
    }

}
