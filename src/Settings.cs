/*
 * Holds a single settings panel that persists across scenes. It stores the audio and full-screen
 * choices in PlayerPrefs and turns slider values into mixer decibels. Start loads the stored
 * values and hides the panel; opening the panel reloads them, and closing it saves before hiding.
 * Loading sends each stored value through the slider's onValueChanged, so whatever listens on each
 * slider applies it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Settings : MonoBehaviour
{
	public static Settings instance;
	public GameObject settingsGO;
	[SerializeField] private int volumeStep = 8;
	
	public AudioMixer audioMixer;
	public Slider masterVolumeSlider;
	public Slider musicVolumeSlider;
	public Slider sfxVolumeSlider;
	public Slider uiVolumeSlider;
	public Toggle vSyncToggle;
	public Toggle fullScreenToggle;
	 


	[SerializeField] private int maxUIVolume;
	[SerializeField] private int maxSFXVolume;
	[SerializeField] private int maxMusicVolume;
	
	private void Awake()
	{
		// A copy made when the scene loads again removes itself, so one panel persists.
		if (instance != null) { Destroy(gameObject); return; }
		instance = this;
	
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		LoadSettings();
		settingsGO.SetActive(false);
	}
	private void Update()
	{
		// GetButton is true on every frame the button is held, so each of those frames saves and
		// hides the panel.
		if (Input.GetButton("Cancel"))
		{
			CloseSettings();
		}
	}

	public void CloseSettings()
	{
		SaveSettings();
		settingsGO.SetActive(false);
	}

	public void OpenSettings()
	{
		settingsGO.SetActive(true);
		LoadSettings();
	}

	private void SaveSettings()
	{
		PlayerPrefs.SetFloat("MasterVolume", masterVolumeSlider.value);
		PlayerPrefs.SetFloat("MusicVolume", musicVolumeSlider.value);
		PlayerPrefs.SetFloat("SfxVolume", sfxVolumeSlider.value);
		PlayerPrefs.SetFloat("UiVolume", uiVolumeSlider.value);
		PlayerPrefs.SetFloat("UiVolume", uiVolumeSlider.value);
		PlayerPrefs.SetInt("FullScreen", fullScreenToggle.isOn ? 1 : 0);
	}

	private void LoadSettings()
	{
		float value;
		if (PlayerPrefs.HasKey("MasterVolume"))
		{
			value = PlayerPrefs.GetFloat("MasterVolume");
			masterVolumeSlider.value = value;
			// Invoked by hand because setting value fires onValueChanged only when the value
			// changes. Without this, a stored value equal to the slider's current one would not be
			// applied.
			masterVolumeSlider.onValueChanged.Invoke(value);
		}
		
		if (PlayerPrefs.HasKey("MusicVolume"))
		{
			value = PlayerPrefs.GetFloat("MusicVolume");
			musicVolumeSlider.value = value;
			musicVolumeSlider.onValueChanged.Invoke(value);
		}
		
		if (PlayerPrefs.HasKey("SfxVolume"))
		{
			value = PlayerPrefs.GetFloat("SfxVolume");
			sfxVolumeSlider.value = value;
			sfxVolumeSlider.onValueChanged.Invoke(value);
		}
		
		if (PlayerPrefs.HasKey("UiVolume"))
		{
			value = PlayerPrefs.GetFloat("UiVolume");
			uiVolumeSlider.value = value;
			uiVolumeSlider.onValueChanged.Invoke(value);
		}

		if (PlayerPrefs.HasKey("FullScreen"))
		{
			fullScreenToggle.isOn = PlayerPrefs.GetInt("FullScreen") == 1 ? true : false;
			Screen.fullScreen = fullScreenToggle.isOn;
		}
	}


	public void SetFullScreen(bool on)
	{
		Screen.fullScreen = on;
	}

	public void SetMasterVolume(float percent)
	{
		// Converts the slider value to decibels: 1 gives 0 dB, 0.5 gives about -6 dB and 0.1 gives
		// -20 dB. A value of 0 gives negative infinity from Log10.
		audioMixer.SetFloat("MasterVolume", Mathf.Log10(percent) * 20);
	}

	public void SetMusicVolume(float percent)
	{
		// The offset makes a full slider reach maxMusicVolume dB: with a maximum of 5, a value of
		// 0.1 gives 5 - 20 = -15 dB.
		audioMixer.SetFloat("MusicVolume", maxMusicVolume + Mathf.Log10(percent) * 20);
	}

	public void SetSfxVolume(float percent)
	{
		audioMixer.SetFloat("SfxVolume", maxSFXVolume + Mathf.Log10(percent) * 20);
	}
	
	public void SetUiVolume(float percent)
	{
		audioMixer.SetFloat("UiVolume", maxUIVolume + Mathf.Log10(percent) * 20);
	}
}
