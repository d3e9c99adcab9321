using UnityEngine;

/// <summary>
/// Exit the credits when key is pressed
/// </summary>
public class Credits : MonoBehaviour
{
    void Update()
    {
        // Closes on every frame the Cancel button is held.
        if (Input.GetButton("Cancel"))
            gameObject.SetActive(false);
    }
}
