/*
 * Player join screen with four slots. Each key press read by PlayerInputManager either joins the
 * first free slot with that key or, if the key is already in a slot, leaves it; free slots are
 * played by the CPU. updateSelectedUI rebuilds every slot's label, images and animator flags from
 * the inputs array. The go button appears only while at least one human has joined, and clicking
 * it calls PlayerSelection.SetPlayers.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuCharacterChoice : MonoBehaviour
{
    [HideInInspector]
    public bool[] selected;
    [HideInInspector]
    public KeyCode[] inputs;

    public LayoutGroup lg;
    public TMP_Text[] inputTexts;
    public GameObject[] cpuImages;
    public GameObject[] helpBubbles;
    public GameObject[] selectedImages;
    public Animator[] animators;

    [SerializeField]
    private UI_Button goButton;

    public UnityEvent OnCancel;

    /// <summary>
    /// Starts true so that a first update finding no human hides the go button.
    /// </summary>
    private bool isEnoughPlayer = true;
    /// <summary>
    /// Only a change shows or hides the go button: OnEnter runs when a human is present, and OnExit
    /// plus a zero target scale when none is.
    /// </summary>
    private bool _isEnoughPlayer
    {
        get { return isEnoughPlayer; }
        set
        {
            if (isEnoughPlayer != value)
            {
                if (value)
                {
                    goButton.OnEnter.Invoke();
                }
                else
                {
                    goButton.OnExit.Invoke();
                    goButton.SetTargetScale(0);
                }
            }
            isEnoughPlayer = value;
        }
    }

    void Start()
    {
        selected = new bool[4] { true, true, true, true };
        // Earlier key assignments are reused only when PlayerSelection holds exactly four;
        // otherwise all slots start empty.
        if (PlayerSelection._instance._inputs.Length == 4)
            inputs = PlayerSelection._instance._inputs;
        else
            inputs = new KeyCode[4];
        for (int i = 0; i < selected.Length; i++)
        {
            selected[i] = inputs[i] == KeyCode.None ? false : true;
            animators[i].SetBool("Selected", selected[i]);
        }
        goButton.OnClick.AddListener(PlayerSelection._instance.SetPlayers);
        updateSelectedUI();
    }

    // Update is called once per frame

    private void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            OnCancel.Invoke();
        }

        KeyCode inputKey = PlayerInputManager._instance.CheckKey();
        if (inputKey != KeyCode.None)
        {
            //firstEmptyResult
            int firstEmptyResult = -1;
            //has the input already been used somewhere
            bool alreadyEntered = false;
            // One pass finds the first empty slot and removes the key if it is already assigned.
            // For example, with inputs [A, None, B, None], pressing C fills slot 1, while pressing
            // B clears slot 2. When every slot is taken, an unused key is ignored.
            for (int i = 0; i < inputs.Length; i++)
            {
                if (inputs[i] == KeyCode.None)
                {
                    firstEmptyResult = firstEmptyResult == -1 ? i : firstEmptyResult;
                }
                else if (inputs[i] == inputKey)
                {
                    inputs[i] = KeyCode.None;
                    alreadyEntered = true;
                    break;
                }
            }

            //if the result is found and precendently not entered
            if (firstEmptyResult != -1 && !alreadyEntered)
            {
                inputs[firstEmptyResult] = inputKey;
                selected[firstEmptyResult] = true;
            }
            updateSelectedUI();
        }
    }

    private void updateSelectedUI()
    {
        bool foundHuman = false;
        bool foundSelected = false;
        for (int i = 0; i < selected.Length; i++)
        {
            // selected is recomputed from inputs here, so inputs alone decides who has joined.
            selected[i] = inputs[i] == KeyCode.None ? false : true;
            selectedImages[i].SetActive(false);
            if (selected[i])
            {
                foundHuman = true;
                helpBubbles[i].SetActive(false);
            }
            else if (!foundSelected)
            {
                // Only the first empty slot is highlighted, shows its help bubble and plays the
                // Selected animation, marking the next place to join; later empty slots have these
                // cleared.
                selectedImages[i].SetActive(true);
                foundSelected = true;
                animators[i].SetBool("Selected", true);
                helpBubbles[i].SetActive(true);
            }
            else
            {
                animators[i].SetBool("Selected", false);
                helpBubbles[i].SetActive(false);
            }
            inputTexts[i].text = selected[i] ? "-" + inputs[i].ToString() + "-" : "CPU";
            cpuImages[i].SetActive(!selected[i]);
            animators[i].SetBool("Running", selected[i]);
        }
        // The labels can change width, so the layout group's horizontal sizes are recalculated.
        lg.CalculateLayoutInputHorizontal();

        _isEnoughPlayer = foundHuman;
    }
}
