/*
 * Drives a progress bar. Each frame, the player's and three opponents' local x positions are
 * scaled into x offsets for their indicators, up to a usable width equal to the bar width minus
 * the indicator width. Start derives that width and the first scale factor from the level's entry
 * in lenghts, so it must run before SetPlayer or SetOpponent. Those two methods assign a target,
 * reset its indicator to zero and, during a replay, rebuild the scale. Each call then starts a 1.2
 * second delay before tracking resumes, and an indicator stops once it reaches the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrackTarget : MonoBehaviour
{
    public RectTransform playerPathLength, opponentPathLength, playerPathIndicator;
    public RectTransform[] opponentPathIndicator;
    public RawImage opponentTrackerImage;
    float length;
    public float[] lenghts;
    float plrDistanceRatio, oppDistanceRatio;
    float targetDistance;
    [HideInInspector]
    public Transform targetPlayer;
    [HideInInspector]
    public Transform[] targetOpponent;
    /// <summary>
    /// Overwritten by each instance's Awake, so with several instances the last one to wake is the
    /// one stored here.
    /// </summary>
    public static TrackTarget instance;
    float[] opponentXPos;
    float playerXPos;
    float[] posX;
    float plrPosX, plrX;
    /// <summary>
    /// A value of 1 freezes the indicator, either before the delay ends or after it reaches the
    /// end, and 0 lets TrackPlayer move it. opponentReached holds the same flag per opponent.
    /// </summary>
    int playerReached;
    int[] opponentReached;
    

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        opponentXPos = new float[3];
        posX = new float[3];

        playerReached = 1;
        opponentReached = new int[3];

        opponentReached[0] = 1;
        opponentReached[1] = 1;
        opponentReached[2] = 1;
        targetOpponent = new Transform[3];

        length = playerPathLength.transform.GetComponent<RectTransform>().rect.width;
        // Example: a 500-wide bar with a 20-wide indicator gives 480, the largest x any indicator
        // may take.
        targetDistance = length - playerPathIndicator.rect.width;

        int index = 0;

        // Levels are numbered from 1, so subtracting 1 turns the level number into an index for
        // lenghts.
        if (ScrollLevel.isComingFromAreaScene)
            index = LevelOrder.levelOrders[ScrollLevel.index] - 1;
        else
            index = GamePlayUIManager.selectedLevel - 1;

        // Example: 480 over a level length of 2400 gives 0.2 bar units per world unit.
        plrDistanceRatio = targetDistance / lenghts[index];

        // All opponents share this one ratio, so a replaying SetOpponent call changes it for all
        // three.
        oppDistanceRatio = plrDistanceRatio;

        RecordingManager.instance.OnPlayerReplayStarted += On_PlayerReplay_Started;

        // Raises opponentNum to 1 when it is zero or below.
        if (RecordingManager.opponentNum - 1 <= -1) RecordingManager.opponentNum = 1;     
    }

    // Update is called once per frame
    void Update()
    {
        TrackPlayer();
        TrackOpponents();
    }

    public void SetOpponent(Transform target, bool isReplaying, int opponentNum)
    {
        targetOpponent[opponentNum - 1] = target;
        // In a replay the offset is -vehicleParentPos.x, and the ratio divides targetDistance by
        // that offset plus the recorded distance. Example: with vehicleParentPos.x of -100 and 900
        // recorded, the ratio is 480 / 1000 = 0.48, so a target x of 900 maps to exactly 480.
        opponentXPos[opponentNum - 1] = isReplaying ? -BikeController.instance.vehicleParentPos.x : 0f;
        opponentPathIndicator[opponentNum - 1].localPosition = new Vector3(0f, opponentPathIndicator[opponentNum - 1].localPosition.y, opponentPathIndicator[opponentNum - 1].localPosition.z);

        if(isReplaying)
        {
            if (opponentNum == 1)
                oppDistanceRatio = targetDistance / (-BikeController.instance.vehicleParentPos.x + GhostRecordStruct.opp1_DistCoveredAfterReplaying);
            else if (opponentNum == 2)
                oppDistanceRatio = targetDistance / (-BikeController.instance.vehicleParentPos.x + GhostRecordStruct.opp2_DistCoveredAfterReplaying);
            else if (opponentNum == 3)
                oppDistanceRatio = targetDistance / (-BikeController.instance.vehicleParentPos.x + GhostRecordStruct.opp3_DistCoveredAfterReplaying);
        }
            
        // Each call starts its own coroutine, and each one clears the flags of every indicator,
        // not only this one.
        StartCoroutine(StartIndicatorTrackAfterDelay());
    }

    public void SetPlayer(Transform target, bool isReplaying)
    {
        targetPlayer = target;
        playerXPos = isReplaying ? -BikeController.instance.vehicleParentPos.x : 0f;
        playerPathIndicator.localPosition = new Vector3(0f, playerPathIndicator.localPosition.y, playerPathIndicator.localPosition.z);

        if (isReplaying)
        {
            plrDistanceRatio = targetDistance / (-BikeController.instance.vehicleParentPos.x + GhostRecordStruct.plrDistCoveredAfterReplaying);
        }

        StartCoroutine(StartIndicatorTrackAfterDelay());
    }

    /// <summary>
    /// Freezes every indicator at x 0; they stay frozen until a coroutine from SetPlayer or
    /// SetOpponent clears the flags.
    /// </summary>
    void On_PlayerReplay_Started()
    {
        playerReached = 1;
        for (int i = 1; i <= 3; i++)
        {
            opponentReached[i - 1] = 1;
            opponentPathIndicator[i - 1].localPosition = new Vector3(0f, opponentPathIndicator[i - 1].localPosition.y, opponentPathIndicator[i - 1].localPosition.z);
        }

        playerPathIndicator.localPosition = new Vector3(0f, playerPathIndicator.localPosition.y, playerPathIndicator.localPosition.z);
    }

    IEnumerator StartIndicatorTrackAfterDelay()
    {
        yield return new WaitForSeconds(1.2f);
        playerReached = 0;
        opponentReached[0] = 0;
        opponentReached[1] = 0;
        opponentReached[2] = 0;
    }

    void TrackOpponents()
    {        
        for (int i = 1; i <= 3; i++)
        {
            // Skipped once the indicator has reached targetDistance, while no target is set, or
            // while the flag is 1.
            if (opponentPathIndicator[i - 1].localPosition.x < targetDistance &&
                 targetOpponent[i - 1] != null &&
                 opponentReached[i - 1] == 0)
            {
                posX[i - 1] = (targetOpponent[i - 1].localPosition.x + opponentXPos[i - 1]) * oppDistanceRatio;
                        
                // A negative mapped value leaves the indicator where it is instead of moving it
                // before the bar start.
                if (posX[i - 1] >= 0f)
                {
                    opponentPathIndicator[i - 1].localPosition = new Vector3((targetOpponent[i - 1].localPosition.x + opponentXPos[i - 1]) * oppDistanceRatio, opponentPathIndicator[i - 1].localPosition.y, opponentPathIndicator[i - 1].localPosition.z);

                    // Pins an overshoot at the end and freezes it there. For example, 0.2 × 2450 =
                    // 490 is clamped to 480.
                    if (opponentPathIndicator[i - 1].localPosition.x >= targetDistance)
                    {
                        opponentPathIndicator[i - 1].localPosition = new Vector3(targetDistance, opponentPathIndicator[i - 1].localPosition.y, opponentPathIndicator[i - 1].localPosition.z);
                        opponentReached[i - 1] = 1;
                    }
                }
            }
        }
    }

    void TrackPlayer()
    {
        if (playerPathIndicator.localPosition.x < targetDistance &&
            targetPlayer != null &&
            playerReached == 0)
        {
            // Same mapping as for opponents but with plrDistanceRatio. For example, x 1200 with
            // offset 0 and ratio 0.2 gives 240.
            plrX = (targetPlayer.localPosition.x + playerXPos) * plrDistanceRatio;

            if (plrX >= 0f)
            {
                playerPathIndicator.localPosition = new Vector3((targetPlayer.localPosition.x + playerXPos) * plrDistanceRatio, playerPathIndicator.localPosition.y, playerPathIndicator.localPosition.z);

                if (playerPathIndicator.localPosition.x >= targetDistance)
                {
                    playerPathIndicator.localPosition = new Vector3(targetDistance, playerPathIndicator.localPosition.y, playerPathIndicator.localPosition.z);
                    playerReached = 1;
                }
            }
        }
    }
}
