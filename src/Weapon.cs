/*
 * Holds a weapon's clip count and size and shows them on a label as current over size.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{
    /// <summary>
    /// Index into UIManager.Recticles.
    /// </summary>
    public int equipedScope;
    public int ClipSize;
    public int Clip;
    public Text ClipText;

    public void UpdateClipText()
    {
        ClipText.text = Clip + "/" + ClipSize;
    }
}
