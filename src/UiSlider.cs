/*
 * Persists one UI Slider value in PlayerPrefs under accelVal and mirrors it in the static
 * sliderValue. Awake loads the value, Update copies changes, and OnDisable saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSlider: MonoBehaviour
{
    public static float sliderValue;
	Slider _slider;

	private bool isStartCalled;
	void Awake()
	{
		_slider = GetComponent<Slider>();
		// GetFloat returns 0 for a missing key, so on the first run the slider's designed value is
		// stored as the default.
		if(PlayerPrefs.GetFloat("flag") == 0)
		{
			sliderValue = _slider.value;
			PlayerPrefs.SetFloat("accelVal",sliderValue);
			PlayerPrefs.SetFloat("flag",1.0f);
		}
		_slider.value = PlayerPrefs.GetFloat("accelVal");
		sliderValue = _slider.value;
	}
	void Start()
	{
		isStartCalled = true;
		print("Start");
	}
	void Update()
	{
		if(UiSlider.sliderValue != _slider.value)
		{
			UiSlider.sliderValue = _slider.value;
		}
	}

	void OnDisable()
	{
		if(isStartCalled)
		{
			PlayerPrefs.SetFloat("accelVal",UiSlider.sliderValue);
		}
		else
		{
			PlayerPrefs.SetFloat("accelVal",PlayerPrefs.GetFloat("accelVal"));
			UiSlider.sliderValue = PlayerPrefs.GetFloat("accelVal");
		}

	}
}
