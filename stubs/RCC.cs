// Stand-in for the bought car-controller asset: the members the scripts call. There is no driving
// here (the host moves vehicles); the controller's enabled flag, the follow camera's target and the
// on-screen driving buttons, which RCCButtons hides and shows, are kept.
using System.Collections.Generic;

public class RCCCarControllerV2 : UnityEngine.MonoBehaviour
{
}

public class RCCCarCamera : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform playerCar;
}

// The on-screen driving buttons.
public class RCCMobileButtons : UnityEngine.MonoBehaviour
{
    internal static readonly List<RCCMobileButtons> all = new List<RCCMobileButtons>();
    public bool enableSlider = true;

    void Awake() => all.Add(this);

    public void setDefaultCamera() { }
}

public class RCCButtons : UnityEngine.MonoBehaviour
{
    public static void hide() => SetShown(false);
    public static void show() => SetShown(true);

    static void SetShown(bool shown)
    {
        RCCMobileButtons.all.RemoveAll(buttons => !buttons);
        foreach (RCCMobileButtons buttons in RCCMobileButtons.all) buttons.gameObject.SetActive(shown);
    }
}
