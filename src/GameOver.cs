/*
 * Drives the end-of-race results panel: it fills a four-row ranking table, counts up the coin
 * total, animates earned stars and record badges, and types out a heading before blinking a
 * description. A caller passes text through setString, which builds the ranking (unless an
 * opponent run is being recorded) and starts the star coroutine. setScore separately adds any
 * reward coins and animates the coin counter. Best times, coin totals and star counts persist in
 * PlayerPrefs, while rank, level and opponent order are read from static fields and singleton
 * managers. Replay buttons appear a quarter second after the panel is enabled, or when GhostTool
 * reports a saved recording.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class GameOver : MonoBehaviour
{
    public RawImage[] emptyStarsArray;
    /// <summary>
    /// Set in Start to the portraits of the level's three opponents, one per slot.
    /// </summary>
    public RawImage[] emptyStarsIcons;
    /// <summary>
    /// Hidden in Start and revealed one by one by setStarsWithEffect; only indexes 0 to 2 are used.
    /// </summary>
    public RawImage[] filledStarsArray;
    public Text txt_StuntScore;
    public Text txt_CoinsCollected;
    public Text txt_BeatTime;
    public Text txt_BestStuntScore;
    public Text txt_BestCoinsCollected;
    public Text txt_BestBeatTime;
    public Image[] buttonsArray;
    public Text headingLabel;
    public Text totalCoins;
    public Text descriptionLabel;
    public AudioClip tickSound;
    public AudioClip hitSound;
    public Transform bestTimeBadge;
    string headingStr;
    string descriptionStr;
    bool notExecuted;
    /// <summary>
    /// Captured in Start; blinkDescriptionLabel tweens the panel back to this scale, and before
    /// Start runs it is the zero vector.
    /// </summary>
    Vector3 actualScale;

    public Image newRecordScore;
    public Image newRecordCoins;
    public Image newRecordTime;

    public Transform replayButtons;

    public Text txt_opponentTime;
    public Text txt_playerTime;
    public Text txt_playerBestTime;
    /// <summary>
    /// Added to the saved coin total by typeScore and printed by the reward badge; it stays 0
    /// unless WIN_STATUS is 2.
    /// </summary>
    int rewardCoins;

    /// <summary>
    /// Their world-space y positions are copied into rankPositions.
    /// </summary>
    public RawImage[] rankImages;
    public RawImage[] opponentIcons;
    /// <summary>
    /// Rows 0 to 3 of the ranking table, where row index is rank minus one; txt_names,
    /// opponentIcons and rankText use the same rows.
    /// </summary>
    public Text[] txt_finishedTimes;
    public Text[] txt_names;

    /// <summary>
    /// Shared by every instance of this class, and rebuilt from rankImages in both Start and
    /// OnEnable.
    /// </summary>
    public static float[] rankPositions;
    public static int playerRank;
    /// <summary>
    /// Indexed by opponent number minus one; the last entry is the player's picture.
    /// </summary>
    public Texture2D[] contestentTextures;
    public Text[] rankText;

    void Start()
    {
        // OpponentsOrder holds 1-based opponent numbers, with one row per level at selectedLevel -
        // 1, hence the - 1 when indexing the texture array.
        emptyStarsIcons[0].texture = ReplayComponents.instance.oppImageTextures[RecordingManager.instance.OpponentsOrder[GamePlayUIManager.selectedLevel - 1, 0] - 1];
        emptyStarsIcons[1].texture = ReplayComponents.instance.oppImageTextures[RecordingManager.instance.OpponentsOrder[GamePlayUIManager.selectedLevel - 1, 1] - 1];
        emptyStarsIcons[2].texture = ReplayComponents.instance.oppImageTextures[RecordingManager.instance.OpponentsOrder[GamePlayUIManager.selectedLevel - 1, 2] - 1];
        // On the first enable OnEnable runs before Start, so this hides the buttons and
        // EnableButtons shows them again once its 0.25 s wait ends.
        replayButtons.gameObject.SetActive(false);
        newRecordScore.gameObject.SetActive(false);
        newRecordCoins.gameObject.SetActive(false);
        newRecordTime.gameObject.SetActive(false);
        txt_BestStuntScore.text = "";
        txt_BestCoinsCollected.text = "";
        txt_BestBeatTime.text = "";
        notExecuted = true;
        actualScale = transform.localScale;
        // The flag is forced true, so the filled stars are always hidden here and left for
        // setStarsWithEffect to reveal.
        ScrollLevel.isStars = true;
        if (ScrollLevel.isStars)
        {
            for (int i = 0; i < filledStarsArray.Length; i++)
            {
                filledStarsArray[i].gameObject.SetActive(false);
            }
        }

        // Balanced by the unsubscribe in OnDestroy.
        GhostTool.instance.OnSaved += this.On_Recording_Saved;

        rankPositions = new float[rankImages.Length];

        for (int i = 0; i < rankPositions.Length; i++)
        {
            rankPositions[i] = rankImages[i].GetComponent<RectTransform>().position.y;
        }
    }

    void OnEnable()
    {
        // Recomputed on every enable so the static array holds the current positions of the rank
        // images.
        rankPositions = new float[rankImages.Length];

        for (int i = 0; i < rankPositions.Length; i++)
        {
            rankPositions[i] = rankImages[i].GetComponent<RectTransform>().position.y;
        }
        StartCoroutine(EnableButtons());
    }
    /// <summary>
    /// Shows the replay buttons 0.25 s after each enable, whether or not a ghost recording has been
    /// saved.
    /// </summary>
    IEnumerator EnableButtons()
    {
        yield return new WaitForSeconds(0.25f);
        replayButtons.gameObject.SetActive(true);
    }

    void Update()
    {

    }

    /// <summary>
    /// Fills the ranking table. The player goes in row playerRank - 1, and the three opponents fill
    /// the other rows, read from OpponentsOrder column 2 down to 0. Each opponent is paired with
    /// dec_OpponentFinishedTime[i] by loop index. playerRank is expected to be 1 to 4, and the
    /// branches below differ only in which rows step over the player's.
    /// </summary>
    void SetRank()
    {
        int opponentNum = 0;
        print("P_rank " + GamePlayUIManager.instance.playerRank);
        // The player's row gets the last contestant texture, its rank number and the label "You".
        opponentIcons[GamePlayUIManager.instance.playerRank - 1].GetComponent<RawImage>().texture = contestentTextures[contestentTextures.Length - 1];
        rankText[GamePlayUIManager.instance.playerRank - 1].text = GamePlayUIManager.instance.playerRank.ToString();
        txt_names[GamePlayUIManager.instance.playerRank - 1].text = "You";

        // Minutes come from integer division of the truncated time, seconds from the float
        // remainder. For example, 75.5 gives 1 and 15.5, shown as "01 : 15.500", and 65.25 takes
        // the zero-padding branch to show "01 : 05.250".
        int m = (int)RecordingManager.instance.playerFinishedTime / 60;
        float s = RecordingManager.instance.playerFinishedTime % 60;
        if (m > 10)
        {
            txt_finishedTimes[GamePlayUIManager.instance.playerRank - 1].text = "00 : " + m.ToString() + " : " + string.Format("{0:F3}", s);
        }
        else if (s > 10)
        {
            txt_finishedTimes[GamePlayUIManager.instance.playerRank - 1].text = "0" + m.ToString() + " : " + string.Format("{0:F3}", s);
        }
        else
        {
            txt_finishedTimes[GamePlayUIManager.instance.playerRank - 1].text = "0" + m.ToString() + " : 0" + string.Format("{0:F3}", s);
        }
        // Exactly three opponents are placed, one for each of the three OpponentsOrder columns
        // read here.
        for (int i = 0; i < 3; i++)
        {
            // Rank 1: the opponents fill rows 1 to 3, labelled 2 to 4.
            if (GamePlayUIManager.instance.playerRank == 1)
            {
                opponentNum = RecordingManager.instance.OpponentsOrder[GamePlayUIManager.selectedLevel - 1, 2 - i];
                rankText[i + 1].text = (i + 2).ToString();
                txt_names[i + 1].text = ReplayComponents.instance.oppNames[opponentNum - 1];
                opponentIcons[i + 1].GetComponent<RawImage>().texture = contestentTextures[opponentNum - 1];


                m = (int)RecordingManager.instance.dec_OpponentFinishedTime[i] / 60;
                s = RecordingManager.instance.dec_OpponentFinishedTime[i] % 60;
                if (m > 10)
                {
                    txt_finishedTimes[i + 1].text = "00 : " + m.ToString() + " : " + string.Format("{0:F3}", s);
                }
                else if (s > 10)
                {
                    txt_finishedTimes[i + 1].text = "0" + m.ToString() + " : " + string.Format("{0:F3}", s);
                }
                else
                {
                    txt_finishedTimes[i + 1].text = "0" + m.ToString() + " : 0" + string.Format("{0:F3}", s);
                }

            }
            else if (GamePlayUIManager.instance.playerRank == 2)
            {
                opponentNum = RecordingManager.instance.OpponentsOrder[GamePlayUIManager.selectedLevel - 1, 2 - i];
                rankText[i + 1].text = (i + 2).ToString();
                if (i <= 0)
                {
                    opponentIcons[i].GetComponent<RawImage>().texture = contestentTextures[opponentNum - 1];

                    m = (int)RecordingManager.instance.dec_OpponentFinishedTime[i] / 60;
                    s = RecordingManager.instance.dec_OpponentFinishedTime[i] % 60;
                    if (m > 10)
                    {
                        txt_finishedTimes[i].text = "00 : " + m.ToString() + " : " + string.Format("{0:F3}", s);
                    }
                    else if (s > 10)
                    {
                        txt_finishedTimes[i].text = "0" + m.ToString() + " : " + string.Format("{0:F3}", s);
                    }
                    else
                    {
                        txt_finishedTimes[i].text = "0" + m.ToString() + " : 0" + string.Format("{0:F3}", s);
                    }
                    txt_names[i].text = ReplayComponents.instance.oppNames[opponentNum - 1];
                }
                else
                {
                    txt_names[i + 1].text = ReplayComponents.instance.oppNames[opponentNum - 1];
                    opponentIcons[i + 1].GetComponent<RawImage>().texture = contestentTextures[opponentNum - 1];

                    m = (int)RecordingManager.instance.dec_OpponentFinishedTime[i] / 60;
                    s = RecordingManager.instance.dec_OpponentFinishedTime[i] % 60;
                    if (m > 10)
                    {
                        txt_finishedTimes[i + 1].text = "00 : " + m.ToString() + " : " + string.Format("{0:F3}", s);
                    }
                    else if (s > 10)
                    {
                        txt_finishedTimes[i + 1].text = "0" + m.ToString() + " : " + string.Format("{0:F3}", s);
                    }
                    else
                    {
                        txt_finishedTimes[i + 1].text = "0" + m.ToString() + " : 0" + string.Format("{0:F3}", s);
                    }
                }
            }
            else if (GamePlayUIManager.instance.playerRank == 3)
            {
                opponentNum = RecordingManager.instance.OpponentsOrder[GamePlayUIManager.selectedLevel - 1, 2 - i];
                rankText[i + 1].text = (i + 2).ToString();
                print("IndexValue " + opponentNum);
                if (i <= 1)
                {
                    opponentIcons[i].GetComponent<RawImage>().texture = contestentTextures[opponentNum - 1];

                    m = (int)RecordingManager.instance.dec_OpponentFinishedTime[i] / 60;
                    s = RecordingManager.instance.dec_OpponentFinishedTime[i] % 60;
                    if (m > 10)
                    {
                        txt_finishedTimes[i].text = "00 : " + m.ToString() + " : " + string.Format("{0:F3}", s);
                    }
                    else if (s > 10)
                    {
                        txt_finishedTimes[i].text = "0" + m.ToString() + " : " + string.Format("{0:F3}", s);
                    }
                    else
                    {
                        txt_finishedTimes[i].text = "0" + m.ToString() + " : 0" + string.Format("{0:F3}", s);
                    }
                    txt_names[i].text = ReplayComponents.instance.oppNames[opponentNum - 1];


                }
                else
                {
                    opponentIcons[i + 1].GetComponent<RawImage>().texture = contestentTextures[opponentNum - 1];

                    m = (int)RecordingManager.instance.dec_OpponentFinishedTime[i] / 60;
                    s = RecordingManager.instance.dec_OpponentFinishedTime[i] % 60;
                    if (m > 10)
                    {
                        txt_finishedTimes[i + 1].text = "00 : " + m.ToString() + " : " + string.Format("{0:F3}", s);
                    }
                    else if (s > 10)
                    {
                        txt_finishedTimes[i + 1].text = "0" + m.ToString() + " : " + string.Format("{0:F3}", s);
                    }
                    else
                    {
                        txt_finishedTimes[i + 1].text = "0" + m.ToString() + " : 0" + string.Format("{0:F3}", s);
                    }
                    txt_names[i + 1].text = ReplayComponents.instance.oppNames[opponentNum - 1];


                }
            }
            else
            {
                opponentNum = RecordingManager.instance.OpponentsOrder[GamePlayUIManager.selectedLevel - 1, 2 - i];
                txt_names[i].text = ReplayComponents.instance.oppNames[opponentNum - 1];
                opponentIcons[i].GetComponent<RawImage>().texture = contestentTextures[opponentNum - 1];
                opponentIcons[i].GetComponent<RawImage>().texture = contestentTextures[opponentNum - 1];

                m = (int)RecordingManager.instance.dec_OpponentFinishedTime[i] / 60;
                s = RecordingManager.instance.dec_OpponentFinishedTime[i] % 60;
                if (m > 10)
                {
                    txt_finishedTimes[i].text = "00 : " + m.ToString() + " : " + string.Format("{0:F3}", s);
                }
                else if (s > 10)
                {
                    txt_finishedTimes[i].text = "0" + m.ToString() + " : " + string.Format("{0:F3}", s);
                }
                else
                {
                    txt_finishedTimes[i].text = "0" + m.ToString() + " : 0" + string.Format("{0:F3}", s);
                }
            }
        }
    }

    public void setString(string heading, string description)
    {
        // While an opponent run is being recorded, the ranking table is left untouched.
        if (!RecordingManager.instance.isOpponentRecording)
        {
            SetRank();
        }

        headingStr = "";
        descriptionStr = "";
        headingLabel.text = "";
        descriptionLabel.text = "";
        headingStr = heading;
        descriptionStr = description;
        StartCoroutine(typeTheText());
        // Starts with all flags false, so only stars reached by the level's saved star count are
        // shown.
        StartCoroutine(setStarsWithEffect(false, false, false));
    }
    /// <summary>
    /// Each true flag forces its star on; flags left false can still be raised by the saved star
    /// count.
    /// </summary>
    public void setStars(bool star_1, bool star_2, bool star_3)
    {
        StartCoroutine(setStarsWithEffect(star_1, star_2, star_3));
    }
    IEnumerator setStarsWithEffect(bool star_1, bool star_2, bool star_3)
    {
        yield return null;
        int savedStars;

        if (!RecordingManager.instance.isOpponentRecording)
        {
            // GetFloat returns 0 for a missing key, so 0 means no best time yet. Either a first
            // finish or a lower finish time is stored as the new best and announced by the
            // time-record badge.
            float besttime = PlayerPrefs.GetFloat("PlayerBestTime_" + GamePlayUIManager.selectedLevel);
            if (besttime != 0)
            {
                if (besttime > RecordingManager.instance.playerFinishedTime)
                {
                    // ShowRecord waits 0.15 s before reading the key, so it sees the value stored
                    // on the next line.
                    StartCoroutine(ShowRecord(3, 0.15f));
                    PlayerPrefs.SetFloat("PlayerBestTime_" + GamePlayUIManager.selectedLevel, RecordingManager.instance.playerFinishedTime);
                    besttime = PlayerPrefs.GetFloat("PlayerBestTime_" + GamePlayUIManager.selectedLevel);
                }
            }
            else
            {
                StartCoroutine(ShowRecord(3, 0.15f));
                PlayerPrefs.SetFloat("PlayerBestTime_" + GamePlayUIManager.selectedLevel, RecordingManager.instance.playerFinishedTime);
                besttime = PlayerPrefs.GetFloat("PlayerBestTime_" + GamePlayUIManager.selectedLevel);

            }
            // Same minutes and seconds split as SetRank but with two decimals; for example,
            // 125.456 gives "02 : 05.46".
            int minutes = (int)besttime / 60;
            float seconds = besttime % 60;

            if (minutes > 10)
            {
                txt_playerBestTime.text = "00 : " + minutes.ToString() + ":" + string.Format("{0:F2}", seconds);
            }
            else if (seconds > 10)
            {
                txt_playerBestTime.text = "0" + minutes.ToString() + " : " + string.Format("{0:F2}", seconds);
            }
            else
            {
                txt_playerBestTime.text = "0" + minutes.ToString() + " : 0" + string.Format("{0:F2}", seconds);
            }


            // WIN_STATUS 2 is also the case in which typeScore awards reward coins; this badge
            // prints rewardCoins when it appears 0.2 s later.
            if (GamePlayUIManager.WIN_STATUS == 2)
            {
                StartCoroutine(ShowRecord(2, 0.2f));
            }
        }
        print("gSelected " + LevelOrder.levelOrders[ScrollLevel.index]);
        // The star count is saved per level under a key built from the level order at
        // ScrollLevel.index, not from selectedLevel.
        savedStars = PlayerPrefs.GetInt("level" + LevelOrder.levelOrders[ScrollLevel.index]);

        print("Show Stars" + savedStars);
        if (savedStars >= 1)
        {

            star_1 = true;

        }
        if (savedStars >= 2)
        {
            star_2 = true;
        }
        if (savedStars >= 3)
        {
            star_3 = true;
        }
        ScrollLevel.isStars = true;
        if (ScrollLevel.isStars)
        {
            // Clamped to the range 0 to 3; for example, 5 becomes 3 and -1 becomes 0.
            savedStars = savedStars > 0 ? savedStars >= 3 ? 3 : savedStars : 0;
            float dur = 0.25f;
            // Stars animate in turn. Each one pops to 1.8x over 0.25 s, plays its sound, then
            // settles back to 1x with an elastic ease, so three stars take about 1.5 s.
            if (star_1)
            {
                yield return new WaitForSeconds(0.00001f);
                filledStarsArray[0].gameObject.SetActive(true);
                Vector3 scaleBig = new Vector3(1.8f, 1.8f, 1.8f);
                iTween.ScaleTo(filledStarsArray[0].gameObject, iTween.Hash("scale", scaleBig, "time", dur, "easeType", "easeInCubic", "isLocal", true));
                yield return new WaitForSeconds(dur + 0.001f);
                if (PlaySound.instance != null)
                    PlaySound.instance.playStar1Sound();
                iTween.ScaleTo(filledStarsArray[0].gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", dur, "easeType", "easeOutElastic", "isLocal", true));
                yield return new WaitForSeconds(dur + 0.001f);
            }
            if (star_2)
            {
                yield return new WaitForSeconds(0.00001f);
                filledStarsArray[1].gameObject.SetActive(true);
                Vector3 scaleBig = new Vector3(1.8f, 1.8f, 1.8f);
                iTween.ScaleTo(filledStarsArray[1].gameObject, iTween.Hash("scale", scaleBig, "time", dur, "easeType", "easeInCubic", "isLocal", true));
                yield return new WaitForSeconds(dur + 0.001f);
                if (PlaySound.instance != null)
                    PlaySound.instance.playStar2Sound();
                iTween.ScaleTo(filledStarsArray[1].gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", dur, "easeType", "easeOutElastic", "isLocal", true));
                yield return new WaitForSeconds(dur + 0.001f);
            }
            if (star_3)
            {
                yield return new WaitForSeconds(0.00001f);
                filledStarsArray[2].gameObject.SetActive(true);
                Vector3 scaleBig = new Vector3(1.8f, 1.8f, 1.8f);
                iTween.ScaleTo(filledStarsArray[2].gameObject, iTween.Hash("scale", scaleBig, "time", dur, "easeType", "easeInCubic", "isLocal", true));
                yield return new WaitForSeconds(dur + 0.001f);
                if (PlaySound.instance != null)
                    PlaySound.instance.playStar3Sound();
                iTween.ScaleTo(filledStarsArray[2].gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", dur, "easeType", "easeOutElastic", "isLocal", true));
                yield return new WaitForSeconds(dur + 0.001f);
            }
        }
    }
    /// <summary>
    /// Restarts alpha from 0, whatever its current value, and adds 1/6 every 0.1 s until alpha
    /// reaches 1, which takes about six steps or 0.6 s. An image already at full alpha is left
    /// unchanged.
    /// </summary>
    IEnumerator FadeIn(Image img)
    {
        float val = 0f;
        while (img.color.a < 1)
        {
            val += 1f / 6f;
            Color newCol = new Color(img.color.r, img.color.g, img.color.b, val);
            img.color = newCol;
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// The reward badge reads rewardCoins when it appears, and typeScore is what assigns it, so
    /// this should run before that badge shows.
    /// </summary>
    public void setScore()
    {
        StartCoroutine(typeScore());
    }
    IEnumerator typeScore()
    {
        if (GamePlayUIManager.WIN_STATUS == 2)
        {
            // The reward table is indexed in reverse of rank: rank 1 reads entry 2, rank 2 entry
            // 1, and rank 3 entry 0.
            rewardCoins = GamePlayUIManager.instance.rewardCoins[2 - (GamePlayUIManager.instance.playerRank - 1)];
        }
        // The reward is written to PlayerPrefs at once, so every call adds it to the total again.
        PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + rewardCoins);
        int coinTotal = PlayerPrefs.GetInt("totalCoins");
        // Counts up in about 50 steps. A total of 1234 gives a step of 24, showing 0, 24 and so on
        // up to 1224 before the final line shows 1234; totals under 100 count up by 1.
        int step = Mathf.Max(1, coinTotal / 50);
        int stepCount = 0;
        if (coinTotal > 0)
            for (int i = 0; i <= coinTotal; i += step)
            {
                totalCoins.text = "" + i;

                stepCount++;
                yield return new WaitForSeconds(0.00001f);
                // A tick sound plays on every third step rather than on every step.
                if (stepCount % 3 == 0)
                    if (PlaySound.instance != null)
                        PlaySound.instance.playScoreSound();
            }
        // Sets the exact total, because the stepped loop can stop short of it and is skipped
        // entirely when the total is 0 or less.
        totalCoins.text = "" + coinTotal;
    }

    /// <summary>
    /// Shows one badge after the given delay: type 1 for the stunt score saved under
    /// BestStuntScore_, type 2 for rewardCoins, and type 3 for the best time just saved. Each badge
    /// starts at zero scale, grows to 1.8x over 0.5 s, then settles to 1x with an elastic ease as
    /// the record sound plays.
    /// </summary>
    IEnumerator ShowRecord(int recordType, float delay)
    {
        yield return new WaitForSeconds(delay);
        float dur = 0.5f;
        if (recordType == 1)
        {
            newRecordScore.transform.GetChild(0).gameObject.GetComponent<Text>().text = "New Score Record\n" + PlayerPrefs.GetInt("BestStuntScore_" + GamePlayUIManager.selectedLevel);
            newRecordScore.gameObject.SetActive(true);
            newRecordScore.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
            Vector3 scaleBig = new Vector3(1.8f, 1.8f, 1.8f);
            iTween.ScaleTo(newRecordScore.gameObject, iTween.Hash("scale", scaleBig, "time", dur, "easeType", "easeInCubic", "isLocal", true));
            yield return new WaitForSeconds(dur + 0.001f);
            iTween.ScaleTo(newRecordScore.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", dur, "easeType", "easeOutElastic", "isLocal", true));
            if (PlaySound.instance != null)
                PlaySound.instance.playNewRecordSound();
        }
        else if (recordType == 2)
        {
            newRecordCoins.transform.GetChild(0).gameObject.GetComponent<Text>().text = "Reward Coins\n" + rewardCoins;
            newRecordCoins.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
            Vector3 scaleBig = new Vector3(1.8f, 1.8f, 1.8f);
            newRecordCoins.gameObject.SetActive(true);
            iTween.ScaleTo(newRecordCoins.gameObject, iTween.Hash("scale", scaleBig, "time", dur, "easeType", "easeInCubic", "isLocal", true));
            yield return new WaitForSeconds(dur + 0.001f);
            iTween.ScaleTo(newRecordCoins.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", dur, "easeType", "easeOutElastic", "isLocal", true));
            if (PlaySound.instance != null)
                PlaySound.instance.playNewRecordSound();
        }
        if (recordType == 3)
        {
            // Reads the best time from PlayerPrefs rather than from a parameter, so it shows
            // whatever setStarsWithEffect stored before the delay ended.
            int minutes = (int)PlayerPrefs.GetFloat("PlayerBestTime_" + GamePlayUIManager.selectedLevel) / 60;
            float sec = PlayerPrefs.GetFloat("PlayerBestTime_" + GamePlayUIManager.selectedLevel) % 60;
            newRecordTime.gameObject.SetActive(true);
            newRecordTime.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
            if (minutes > 10)
            {
                newRecordTime.transform.GetChild(0).gameObject.GetComponent<Text>().text = "New Time Record\n" + "0" + minutes.ToString() + ":" + string.Format("{0:F3}", sec);
            }
            else if (sec > 10)
            {
                newRecordTime.transform.GetChild(0).gameObject.GetComponent<Text>().text = "New Time Record\n" + "0" + minutes.ToString() + ":" + string.Format("{0:F3}", sec);
            }
            else
            {
                newRecordTime.transform.GetChild(0).gameObject.GetComponent<Text>().text = "New Time Record\n" + "0" + minutes.ToString() + ":" + "0" + string.Format("{0:F3}", sec);
            }
            newRecordTime.transform.GetChild(0).gameObject.GetComponent<Text>().text = "New Time Record\n" + "0" + minutes.ToString() + ":" + string.Format("{0:F3}", sec);
            Vector3 scaleBig = new Vector3(1.8f, 1.8f, 1.8f);
            iTween.ScaleTo(newRecordTime.gameObject, iTween.Hash("scale", scaleBig, "time", dur, "easeType", "easeInCubic", "isLocal", true));
            yield return new WaitForSeconds(dur + 0.001f);
            iTween.ScaleTo(newRecordTime.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", dur, "easeType", "easeOutElastic", "isLocal", true));
            if (PlaySound.instance != null)
                PlaySound.instance.playNewRecordSound();
        }
    }

    /// <summary>
    /// Clears the same strings and labels that setString clears before typing.
    /// </summary>
    void resetAll()
    {
        headingStr = "";
        descriptionStr = "";
        headingLabel.text = "";
        descriptionLabel.text = "";
    }
    /// <summary>
    /// Reveals the heading one character every 0.15 s, so a seven-letter heading takes about 1.05
    /// s; an empty heading starts the blinking at once.
    /// </summary>
    IEnumerator typeTheText()
    {
        for (int i = 0; i < headingStr.Length; i++)
        {
            headingLabel.text = headingStr.Substring(0, i + 1);
            yield return new WaitForSeconds(0.15f);
        }
        blinkDescriptionLabel();
    }
    /// <summary>
    /// Reassigns the text and toggles the description on or off. It then tweens the panel's scale
    /// to actualScale over 0.55 s, and the tween's oncomplete calls this method again, so the
    /// description blinks every 0.55 s with no end condition.
    /// </summary>
    void blinkDescriptionLabel()
    {
        descriptionLabel.text = descriptionStr;
        if (descriptionLabel.gameObject.activeSelf)
        {
            descriptionLabel.gameObject.SetActive(false);
        }
        else if (!descriptionLabel.gameObject.activeSelf)
        {
            descriptionLabel.gameObject.SetActive(true);
        }

        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", actualScale, "time", 0.55, "oncomplete", "blinkDescriptionLabel", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// GhostTool's saved callback: it reveals the replay buttons and ignores the saved name.
    /// </summary>
    void On_Recording_Saved(string _name)
    {
        print("ReplayButtons");
        replayButtons.gameObject.SetActive(true);
    }
    /// <summary>
    /// Removes the handler so GhostTool's event no longer calls into this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        GhostTool.instance.OnSaved -= this.On_Recording_Saved;
    }
}
