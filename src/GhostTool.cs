/*
 * Runs one persistent entry point for recording, caching, saving, loading and playing back ghost
 * replays, and hands the work to GhostRecordHandler, GhostDataHandler and GhostReplayHandler. A
 * recording starts as a container in GhostRecordHandler.trackedObjects. Stopping it by name moves
 * it into GhostDataHandler's cache, and from there it can be saved under another name. A loaded
 * replay is registered with GhostReplayHandler and then found by uniqueID in the start, pause,
 * resume and stop methods. FixedUpdate ticks recording and Update ticks data and replay handling,
 * so all three handlers advance only while this component is alive.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

public class GhostTool : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to run Awake. The static callbacks isSaved and isFinished
    /// dereference it, so they must not be called before that Awake.
    /// </summary>
    public static GhostTool instance;

    /// <summary>
    /// Taken from the first child of this object, so the object needs at least one child when Awake
    /// runs. Both replay parent groups are created under it.
    /// </summary>
    public static Transform ghostParent;
    /// <summary>
    /// startReplaying reparents opponent ghost objects under this group and the player's ghosts
    /// under plrRplyParent.
    /// </summary>
    private GameObject oppRplyParent;
    private GameObject plrRplyParent;



    public delegate void Saved(string name);
    /// <summary>
    /// Raised by the static isSaved with the saved name.
    /// </summary>
    public event Saved OnSaved;

    public delegate void Finished(string id);
    /// <summary>
    /// Raised by the static isFinished with a replay ID.
    /// </summary>
    public event Finished OnFinished;

    void Awake()
    {
        // Only the first instance becomes the singleton, survives scene loads, builds the two
        // parent groups and initialises GhostDataHandler.
        if (instance == null)
        {
            DontDestroyOnLoad(this);
            instance = this;
            ghostParent = transform.GetChild(0);
           
            oppRplyParent = new GameObject("oppRplyParent");
            oppRplyParent.transform.SetParent(ghostParent.transform);

            plrRplyParent = new GameObject("plrRplyParent");
            plrRplyParent.transform.SetParent(ghostParent.transform);

            GhostDataHandler.Init();
        }
        else
        {
            // A later instance removes only this component, not its GameObject, so the singleton's
            // groups and handler state stay as they are.
            Destroy(this);
        }
    }
    /// <summary>
    /// Reset to zero each time RecordingManager raises OnPlayerReplayStarted.
    /// </summary>
    int opponentNum;
    // Use this for initialization
    void Start()
    {     
		// The handler is subscribed only if RecordingManager already exists when Start runs, and
		// OnDestroy removes the same handler.
		if (RecordingManager.instance != null)
        {
            RecordingManager.instance.OnPlayerReplayStarted += OnPlayerReplayStarted;
        }
    }
    void FixedUpdate()
    {
        // Recording samples on the fixed timestep, which matches the Time.fixedTime stamp passed
        // to each new recording container.
        GhostRecordHandler.Tick();
    }
    void Update()
    {
        // Data handling advances before replay playback in each rendered frame.
        GhostDataHandler.Tick();
        GhostReplayHandler.Tick();
    }
    public void startRecording(Ghostable _target, string _name)
    {
        // Bones are never recorded on their own. A skinned target is packed together with its
        // bones into one container, with the target in slot 0 and bone i in slot i+1. For example,
        // a target with boneCount 3 and three bones gives a 4-element array.
        if (!_target.isBone)
        {
            if (_target.isSkinned) //if character animation is there
            {
                Ghostable[] targetAndBones = new Ghostable[_target.boneCount + 1];
                targetAndBones[0] = _target;
                for (int i = 0; i < _target.bones.Length; i++)
                {

                    targetAndBones[i + 1] = _target.bones[i];
                }

                GhostRecordHandler.trackedObjects.Add(new GhostRecordContainer(_name, 100, Time.fixedTime, targetAndBones));
            }
            else
            {
                // A plain target is wrapped in a single GhostRecordStruct instead of an array of
                // targets.
                GhostRecordHandler.trackedObjects.Add(new GhostRecordContainer(new GhostRecordStruct(_name, 100, Time.fixedTime, _target)));
            }

        }
    }

    /// <summary>
    /// Flattens several targets into one container under one name, dropping bones passed in
    /// directly. For example, targets [car, skinned rider with 2 bones] become [car, rider, bone0,
    /// bone1].
    /// </summary>
    public void startRecording(Ghostable[] _targets, string _name)
    {
        List<Ghostable> tempTargets = new List<Ghostable>();

        foreach (Ghostable target in _targets)
        {
            if (!target.isBone)
            {
                if (target.isSkinned)
                {
                    Ghostable[] targetAndBones = new Ghostable[target.boneCount + 1];
                    targetAndBones[0] = target;
                    for (int i = 0; i < target.bones.Length; i++)
                    {
                        targetAndBones[i + 1] = target.bones[i];
                    }
                    tempTargets.AddRange(targetAndBones);
                }
                else
                {
                    tempTargets.Add(target);
                }
            }
        }

        // If the array was empty or held only bones, nothing is recorded, and stopRecording for
        // this name will log a warning.
        if (tempTargets.Count != 0)
        {
            Ghostable[] finalTargets = tempTargets.ToArray();

            GhostRecordHandler.trackedObjects.Add(new GhostRecordContainer(_name, 100, Time.fixedTime, finalTargets));
        }
    }

    public void stopRecording(string _name)
    {
        // Only the first container with this name is stopped. If two recordings share the name,
        // the other keeps being tracked and sampled.
        GhostRecordContainer found = GhostRecordHandler.trackedObjects.Where(p => p.name == _name).FirstOrDefault();

        if (found != null)
        {
            // Removing the container from trackedObjects ends its FixedUpdate sampling. The cache
            // is keyed by this name, which saveRecordingFromCache looks up later.
            GhostRecordHandler.trackedObjects.Remove(found);
            GhostDataHandler.AddToCache(_name, found);
        }
        else
        {
            Debug.LogWarning(_name + " is not a valid ID - Aborting");
        }

    }

    public void saveRecordingFromCache(string _name, bool blocking, string _saveName)
    {
        // _name is the cache key given to stopRecording, and _saveName is the name the ghost is
        // stored under. blocking chooses SaveGhost over SaveGhostNonBlocking.
        if (GhostDataHandler.IsCached(_name))
        {
            if (blocking)
            {
                GhostDataHandler.SaveGhost(_saveName, GhostDataHandler.SaveCache[_name]);
            }
            else
            {
                GhostDataHandler.SaveGhostNonBlocking(_saveName, GhostDataHandler.SaveCache[_name]);
            }
        }
        else
        {
            Debug.LogError("Error E1 - Cache does not contain " + _name);
        }
    }

    public string loadReplay(string _name)
    {
        GhostReplayContainer loaded = GhostDataHandler.LoadGhost(_name);

        Debug.Log("****_reply " + loaded.name);
        // The loaded data is wrapped in a new replay container and registered. The string
        // GhostReplayHandler.Add returns is handed back to the caller, while the playback methods
        // below look containers up by uniqueID.
        string _reply = GhostReplayHandler.Add(new GhostReplayContainer(loaded));

        return _reply;
    }

    public void deleteSavedReplay(string _name)
    {
        GhostDataHandler.DeleteSavedReplay(_name);
    }

    public bool isReplayExisting(string _name)
    {
        return GhostDataHandler.CheckIfExists(_name);
    }


    public void startReplaying(string _id)
    {
        // Does nothing when RecordingManager is missing or the collection is empty. The last
        // struct is the ghost that gets the trigger, tag, icon and camera target, and the first
        // goes to the IgnoreInReplay layer.
        GhostReplayContainer selected = GhostReplayHandler.recordedObjects.Where(p => p.uniqueID == _id).FirstOrDefault();

        if (selected != null)
        {
            if (RecordingManager.instance != null)
            {
                if (selected.replayCollection.Count > 0)
                {
                    // Stays 0 for the player's own replay, and that 0 is what the ReplayTrigger
                    // receives.
                    int _oppNum = 0;

                    if (selected.name != RecordingManager.instance.playerFileName)
                    {
                        string intInString = string.Empty;
                        // Only the last character of the name is examined. A name ending in 2
                        // gives opponent 2. Any other name, without a trailing digit from 1 to 3,
                        // takes opponent 3, as it takes the third material below.
                        for (int i = selected.name.Length - 1; i < selected.name.Length; i++)
                        {
                            if (char.IsDigit(selected.name[i]))
                            {
                                intInString += selected.name[i];    //this is an int
                            }
                        }
                        if (intInString.Length > 0)
                        {
                            _oppNum = int.Parse(intInString);
                        }
                        // This clamp keeps _oppNum - 1 a valid icon index whenever at least one
                        // opponent icon exists.
                        if (_oppNum < 1 || _oppNum > ReplayComponents.instance._opponentIcon.Length)
                        {
                            _oppNum = ReplayComponents.instance._opponentIcon.Length;
                        }
                    }
                    int totalReplayLength = selected.replayCollection.Count;

                    // The component is added once here, and the later GetComponent<ReplayTrigger>
                    // calls on the same object find it.
                    selected.replayCollection[totalReplayLength - 1].ghostObject.AddComponent<ReplayTrigger>();
                    selected.replayCollection[totalReplayLength - 1].ghostObject.GetComponent<ReplayTrigger>().opponentNumber = _oppNum;
    
                    // With a single struct, index 0 and the last index are the same object.
                    selected.replayCollection[0].ghostObject.gameObject.layer = LayerMask.NameToLayer("IgnoreInReplay");

                    if (selected.name != RecordingManager.instance.playerFileName)
                    {
                        selected.replayCollection[totalReplayLength - 1].ghostObject.GetComponent<ReplayTrigger>().myTag = "Opponent";
                        // myTag is set at once, but the GameObject tag is applied one second later
                        // by SetTagAfterDelay. If the ghost is destroyed within that second, the
                        // tag is skipped.
                        StartCoroutine(SetTagAfterDelay(selected.replayCollection[totalReplayLength - 1].ghostObject, "Opponent"));
                        // Icons are indexed from zero, so opponent 2 enables and targets
                        // _opponentIcon[1].
                        ReplayComponents.instance._opponentIcon[_oppNum - 1].gameObject.SetActive(true);
                        ReplayComponents.instance._opponentIcon[_oppNum - 1].GetComponent<FollowOpponentPosition>().target = selected.replayCollection[totalReplayLength - 1].ghostObject.transform;
                    }

                    if (selected.name == RecordingManager.instance.playerFileName)
                    {
                        selected.replayCollection[totalReplayLength - 1].ghostObject.gameObject.layer = LayerMask.NameToLayer("IgnoreInReplay");
                        selected.replayCollection[totalReplayLength - 1].ghostObject.GetComponent<ReplayTrigger>().myTag = "Player";
                        StartCoroutine(SetTagAfterDelay(selected.replayCollection[totalReplayLength - 1].ghostObject, "Player"));

                        // For the player, the track target, the camera's SmoothFollow and
                        // animationCharacters[0] all follow the last ghost.
                        TrackTarget.instance.SetPlayer(selected.replayCollection[totalReplayLength - 1].ghostObject.transform, true);
                        if (Camera.main.GetComponent<SmoothFollow>() != null)
                        {
                            Camera.main.GetComponent<SmoothFollow>().target = selected.replayCollection[totalReplayLength - 1].ghostObject.transform;
                        }
                        if (ReplayComponents.instance.IsAnimCharacterPresent && ReplayComponents.instance.animationCharacters[0].GetComponent<FollowBodyInReplay>() != null)
                        {
                            ReplayComponents.instance.animationCharacters[0].SetActive(true);
                            ReplayComponents.instance.animationCharacters[0].GetComponent<FollowBodyInReplay>().target = selected.replayCollection[totalReplayLength - 1].ghostObject.transform;
                        }
                    }
					if (selected.name != RecordingManager.instance.playerFileName) // condition for animation character
					{
						TrackTarget.instance.SetOpponent(selected.replayCollection[totalReplayLength - 1].ghostObject.transform, true, _oppNum);
                        // Opponents use animationCharacters[_oppNum], so opponent 3 needs at least
                        // four entries, with slot 0 kept for the player.
                        if (ReplayComponents.instance.IsAnimCharacterPresent && ReplayComponents.instance.animationCharacters[_oppNum].GetComponent<FollowBodyInReplay>() != null)
                        {
                            ReplayComponents.instance.animationCharacters[_oppNum].SetActive(true);
                            ReplayComponents.instance.animationCharacters[_oppNum].GetComponent<FollowBodyInReplay>().target = selected.replayCollection[totalReplayLength - 1].ghostObject.transform;
                        }
                        // While an opponent is being recorded, the main camera follows this
                        // opponent's ghost instead.
                        if (RecordingManager.instance.isOpponentRecording)
                        {
                            Camera.main.GetComponent<SmoothFollow>().target = selected.replayCollection[totalReplayLength - 1].ghostObject.transform;
                        }
					}

                    #region To set material
                    // Opponent structs take material 0 or 1 when the name matches
                    // opponentFileName1 or opponentFileName2, and 2 otherwise. The player's
                    // structs use BikeSelection.selectedItem, falling back to 0 when it is 0 or
                    // less or above the material count. For example, with four materials, 2
                    // selects playerCarMaterials[2] and 5 selects [0].
                    int _selMat = BikeSelection.selectedItem;
                    int _selCarMat = 0;
                    foreach (GhostReplayStruct ghost in selected.replayCollection)
                    {
                        if (selected.name != RecordingManager.instance.playerFileName)
                        {
                            _selCarMat = selected.name == RecordingManager.instance.opponentFileName1 ? 0 : (selected.name == RecordingManager.instance.opponentFileName2 ? 1 : 2);
                            ghost.ghostObject.GetComponent<MeshRenderer>().material = ReplayComponents.instance.opponentCarMaterials[_selCarMat];

                            ghost.ghostObject.transform.parent = oppRplyParent.transform;

                        }
                        else if (selected.name == RecordingManager.instance.playerFileName)
                        {
                            _selMat = BikeSelection.selectedItem;
                            if (BikeSelection.selectedItem <= 0 || BikeSelection.selectedItem > ReplayComponents.instance.playerCarMaterials.Length)
                            {
                                _selMat = 0;
                            }
                            ghost.ghostObject.GetComponent<MeshRenderer>().material = ReplayComponents.instance.playerCarMaterials[_selMat];

                            ghost.ghostObject.transform.parent = plrRplyParent.transform;
                        }

                        // Each ghost is activated only after its material and parent are set.
                        ghost.ActivateGhostObject(true);
                    }

                    // pauseReplaying clears this flag and resumeReplaying sets it again.
                    selected.replay = true;
                    #endregion

                }
            }
        }
        else
        {
            Debug.LogWarning(_id + " is not a valid ID - Aborting");
        }
    }

    public void stopReplaying(string _id)
    {
        GhostReplayContainer selected = GhostReplayHandler.recordedObjects.Where(p => p.uniqueID == _id).FirstOrDefault();

        if (selected != null)
        {
            // GhostReplayHandler.Finished takes the container's list position, not its ID.
            int index = GhostReplayHandler.recordedObjects.IndexOf(selected);
            GhostReplayHandler.Finished(index);
        }
        else
        {
            Debug.LogWarning(_id + " is not a valid ID - Aborting");
        }
    }

    public bool isReplaying(string _id)
    {

        // Returns true as long as a container with this ID is registered, even while it is paused.
        if (GhostReplayHandler.recordedObjects.Where(p => p.uniqueID == _id).FirstOrDefault() != null)
        {
            return true;
        }
        return false;
    }

    public void pauseReplaying(string _id)
    {
        GhostReplayContainer selected = GhostReplayHandler.recordedObjects.Where(p => p.uniqueID == _id).FirstOrDefault();

        if (selected != null)
        {
            foreach (GhostReplayStruct ghost in selected.replayCollection)
            {
                // Every struct stores the same pause time, which resumeReplaying uses to shift its
                // start.
                ghost.paused = Time.time;
            }
            selected.replay = false;
        }
        else
        {
            Debug.LogWarning(_id + " is not a valid ID - Aborting");
        }
    }

    public void resumeReplaying(string _id)
    {
        GhostReplayContainer selected = GhostReplayHandler.recordedObjects.Where(p => p.uniqueID == _id).FirstOrDefault();

        if (selected != null)
        {
            for (int p = 0; p < selected.replayCollection.Count; p++)
            {
                // Each start is moved forward by the time spent paused, so elapsed time carries on
                // from where it stopped. For example, started 10, paused at 25 and resumed at 40
                // gives started 25, and elapsed time at 40 is 15, the same as at the pause.
                selected.replayCollection[p].started = selected.replayCollection[p].started + Time.time - selected.replayCollection[p].paused;
            }
            selected.replay = true;
        }
        else
        {
            Debug.LogWarning(_id + " is not a valid ID - Aborting");
        }
    }

    public byte[] shareReplay(string _name)
    {
        // Passes straight through to GhostDataHandler, as receiveReplay does in the other
        // direction with a name and byte data.
        return GhostDataHandler.ShareReplay(_name);
    }

    public void receiveReplay(string _name, byte[] _data)
    {
        GhostDataHandler.ReceiveReplay(_name, _data);
    }



    //Callbacks
    public static void isSaved(string _name)
    {
        // Works on the static instance, so it needs Awake to have run. It raises nothing when no
        // listener is attached.
        if (instance.OnSaved != null)
        {
            instance.OnSaved(_name);
        }
    }

    public static void isFinished(string _id)
    {
        if (instance.OnFinished != null)
        {
            instance.OnFinished(_id);
        }
    }

    IEnumerator SetTagAfterDelay(GameObject obj , string tagName)
    {
        // The delay runs on this component's coroutine, so it stops if this component is destroyed
        // or disabled first.
        yield return new WaitForSeconds(1f);
        if(obj != null)
        {
            obj.tag = tagName;
        }
    }

    private void OnPlayerReplayStarted()
    {
        opponentNum = 0;
    }

    private void OnDestroy()
    {
        if (RecordingManager.instance != null)
        {
            // Undoes the subscription made in Start, using the same existence check.
            RecordingManager.instance.OnPlayerReplayStarted -= OnPlayerReplayStarted;
        }
    }
}
