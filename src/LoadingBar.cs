/*
 * Shows a loading overlay when ScrollLevel.isComingFromAreaScene is set. Three coroutines run at
 * once: one grows a bar to its parent's width, one cycles dots after "Loading", and one counts a
 * percentage from 1 to 100. The percentage coroutine ends the sequence: it clears the scene flag,
 * raises OnLoadingCompleted and hides the overlay two levels up. The static isLoading stays true
 * from Awake until that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour {

    public delegate void LoadingCompletedEH();
    public static event LoadingCompletedEH OnLoadingCompleted;

    RectTransform rectTransform;
    public Text loadingText;
    public Text durationText;

    public static bool isLoading;

	void Awake()
	{
        rectTransform = GetComponent<RectTransform>();
        if (ScrollLevel.isComingFromAreaScene)
        {
            StartCoroutine(loadingBar());
            StartCoroutine(loadingTime());
            StartCoroutine(loadingTxt());
            isLoading = true;
        }
        else
        {
            // Without the flag the overlay is hidden at once and no coroutine starts, so
            // OnLoadingCompleted is not raised.
            transform.parent.parent.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    IEnumerator loadingBar()
    {
        yield return new WaitForSeconds(0.5f);
        float dist = rectTransform.parent.GetComponent<RectTransform>().sizeDelta.x;
        float spdPerFrame = 5;
        float timee = 0.15f;
        while (rectTransform.sizeDelta.x < dist)
        {
            rectTransform.sizeDelta = new Vector2(
                        rectTransform.sizeDelta.x + spdPerFrame,
                        rectTransform.sizeDelta.y);
            // The wait is 0.15 divided by the number of 5-unit steps. For a 500-wide parent that
            // is 100 steps of 0.0015 s, which is shorter than a frame, so in practice the bar
            // grows about 5 units per frame.
            yield return new WaitForSeconds(timee / (dist/spdPerFrame));
        }      
    }

    string[] dotArray = new string[4] { "","." , "..", "..." };
    IEnumerator loadingTxt()
    {
        int i = 0;              
        while (true)
        {
            if (i >= 0)
            {
                loadingText.text = "Loading" + dotArray[i];               
            }
            yield return new WaitForSeconds(200 / 1000f);
            i++;
            if (i >= dotArray.Length)
                i = 0;
        }        
    }

    IEnumerator loadingTime()
    {
        yield return new WaitForSeconds(0.5f);
        int count = 0;
        float timee = 0.15f;
        int MAX_VALUE = 100;
        while (count < MAX_VALUE)
        {
            count++;
            yield return new WaitForSeconds(timee / MAX_VALUE);
            durationText.text = count + "%";
        }
        float waitTime = 0.5f;
        ScrollLevel.isComingFromAreaScene = false;
        yield return new WaitForSeconds(waitTime);
        LoadingCompleted();
        // isLoading is cleared after the event is raised, so handlers still see it as true.
        isLoading = false;
        transform.parent.parent.gameObject.SetActive(false);
        
    }

    void LoadingCompleted()
    {        
        if (OnLoadingCompleted != null)
        {
            OnLoadingCompleted();            
        }
    }
}
