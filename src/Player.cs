using UnityEngine;

public class Player : MonoBehaviour
{
    public Weapon myWeapon;
    bool triggerHeld;

    /// <summary>
    /// Fires one round a pull of the trigger, while the clip holds any.
    /// </summary>
    public void StartFiring()
    {
        if (triggerHeld || myWeapon.Clip == 0)
            return;
        triggerHeld = true;
        myWeapon.Clip--;
        myWeapon.UpdateClipText();
    }

    public void StopFiring()
    {
        triggerHeld = false;
    }

    public void Reload()
    {
        myWeapon.Clip = myWeapon.ClipSize;
        myWeapon.UpdateClipText();
    }
}
