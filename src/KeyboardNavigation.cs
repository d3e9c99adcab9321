/*
 * Keeps a list of UI_Buttons with one current selection and moves that selection with a
 * configurable input axis, wrapping at both ends. Selections made on the buttons themselves come
 * back through Selection, which Start hooks to each button's OnSelected, so they share
 * currentSelection with key navigation. Cancel and Submit presses are only forwarded as events;
 * the Submit method clicks the current button.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyboardNavigation : MonoBehaviour
{

    private int currentSelection = 0;
    public int _currentSelection
    {
        get { return currentSelection; }
        set
        {
            // Adding the length wraps one step past either end: with 4 buttons, -1 becomes 3 and 4
            // becomes 0.
            int newSelection = (value + _buttons.Length) % _buttons.Length;
            
            // Unchanged values are skipped. This also stops the loop when a button's SetSelected
            // calls back into Selection with the same index.
            if (newSelection != currentSelection)
            {
                currentSelection = newSelection;
                for (int i = 0; i < _buttons.Length; i++)
                {
                    _buttons[i].SetSelected(i == currentSelection);
                }
            }
        }
    }

    [SerializeField]
    private string _navigationAxis;
    [SerializeField]
    private bool _inverseNavigation;

    [SerializeField]
    private UI_Button[] _buttons;
    [SerializeField]
    private int _initialButtons;

    public UnityEvent OnCancel;

    public UnityEvent OnSubmit;

    public void Selection(UI_Button button)
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            if (button == _buttons[i]) { _currentSelection = i; break; }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].OnSelected.AddListener(Selection);
        }
        // Selecting the button raises OnSelected, whose listener above moves currentSelection to it.
        _buttons[_initialButtons].SetSelected(true);
    }

    public void Submit()
    {
        // A button that is inactive or has a target scale of zero counts as hidden and is not
        // clicked.
        if (_buttons[_currentSelection].gameObject.activeSelf && _buttons[_currentSelection]._targetScale > 0)
        {
            _buttons[_currentSelection].Click();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown(_navigationAxis))
        {
            // GetAxisRaw is rounded to a step of -1, 0 or 1, and the step is flipped when
            // _inverseNavigation is set.
            _currentSelection += (_inverseNavigation ? -1 : 1) * Mathf.RoundToInt(Input.GetAxisRaw(_navigationAxis));
        }
        if(Input.GetButtonDown("Cancel"))
        {
            OnCancel.Invoke();
        }
        if(Input.GetButtonDown("Submit"))
        {
            OnSubmit.Invoke();
        }
    }

    public void Sleep(bool sleep = true)
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].Sleep(sleep);
        }
    }

}
