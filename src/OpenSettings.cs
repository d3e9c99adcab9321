/*
 * Forwards Open and Close to the Settings singleton, and does nothing when no instance exists.
 */
using UnityEngine;

public class OpenSettings : MonoBehaviour
{
    public void Open()
    {
        Settings.instance?.OpenSettings();
    }

    public void Close()
    {
        Settings.instance?.CloseSettings();
    }
}
