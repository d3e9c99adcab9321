/*
 * Reports which letter or digit key went down this frame, and exposes the last awakened instance
 * through a static field.
 */
using UnityEngine;

public class PlayerInputManager : MonoBehaviour
{
    public static PlayerInputManager _instance;

    private KeyCode[] _inputs = {KeyCode.A, KeyCode.B, KeyCode.C, KeyCode.D, KeyCode.E, KeyCode.F, KeyCode.G, KeyCode.H, KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.M, KeyCode.N, KeyCode.O, KeyCode.P, KeyCode.Q, KeyCode.R, KeyCode.S, KeyCode.T, KeyCode.U, KeyCode.V, KeyCode.W, KeyCode.X, KeyCode.Y, KeyCode.Z,
    KeyCode.Alpha0, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9,
    KeyCode.Keypad0, KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad4, KeyCode.Keypad5, KeyCode.Keypad6, KeyCode.Keypad7, KeyCode.Keypad8, KeyCode.Keypad9};

    void Awake()
    {
        _instance = this;
    }
    
    /// <summary>
    /// Letters are scanned first, then top-row digits, then keypad digits, and the first key
    /// pressed wins: A and 5 in the same frame give A. When none of the listed keys is down it
    /// returns KeyCode.None.
    /// </summary>
    public KeyCode CheckKey()
    {
        for (int i = 0; i < _inputs.Length; i++)
        {
            if (Input.GetKeyDown(_inputs[i]))
            {
                return _inputs[i];
            }
        }
        return KeyCode.None;
    }
}
