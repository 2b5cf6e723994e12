/*
 * Moves a camera rig from one checkpoint object to the next and can offset it by device tilt.
 * Swipes, arrow keys and swipe events move the checkpoint index. Once the rig is within
 * reachDistance of the current checkpoint, the next step is allowed and, with the gyroscope on,
 * accelerometer changes push the camera sideways within a per-checkpoint margin. Touch events also
 * steer an eye target, count quick repeated double touches, and raycast into the scene to trigger
 * TouchBaseClass components. Start must resolve the rig hierarchy and the active checkpoint set
 * before LateUpdate can run.
 */
using System;
using UnityEngine;

public class CameraAnimation : MonoBehaviour
{
    public float cameraSpeed = 4f;
    public float gyroSpeed = 4f;
    public float reachDistance = 1f;
    public float reachAngle = 1f;
    public float cameraLookAtDistance = 10f;
    public bool cameraSwitchIsActive = true;
    public bool useCheckPoints;
    public float angleSensitivity = 0.02f;
    public int camSetDefault;
    /// <summary>
    /// Two alternative checkpoint sets: camSetDefault 0 selects the first and any other value
    /// selects the second.
    /// </summary>
    public GameObject[] checkpointsList;
    public GameObject[] checkpointsList2;
    /// <summary>
    /// Every index step and bounds check uses this array's length, not either public list directly.
    /// </summary>
    private GameObject[] activeCamSet;
    public bool isGyroY = true;
    private bool firstValueGyro = true;
    public int firstCheckpointIndex;
    public bool useGyroscope;
    /// <summary>
    /// Read at the current checkpoint index, so with useGyroscope on it needs at least as many
    /// entries as the active set, like gyroscopeMargesList.
    /// </summary>
    public float[] gyroscopeForcesList;
    public float[] gyroscopeMargesList;
    public string[] gyroscopeAxesList;
    public GameObject cameraLookAtObject;
    private int currentCheckpointIndex;
    private GameObject currentCheckpoint;
    /// <summary>
    /// Target that LateUpdate lerps the rig's top node toward in both phases.
    /// </summary>
    private Vector3 currentCheckpointPosition;
    private Vector3 currentCheckpointInitialPosition;
    private float currentGyroscopeForce;
    private float currentGyroscopeMarge;
    /// <summary>
    /// Blocks ChangeTarget until the rig has arrived, and switches LateUpdate from the approach
    /// phase to the gyroscope phase.
    /// </summary>
    private bool checkpointReached;
    private bool checkpointAngleReached;
    /// <summary>
    /// Previous frame's rounded accelerometer readings; the tilt offset is driven by the change
    /// from these, not by absolute tilt.
    /// </summary>
    private float tempInputAccelerationY;
    private float tempInputAccelerationX;
    private string eventDoubleTouchName;
    private string eventTouchStartName;
    private string eventTouchEndName;
    public GameObject[] eyes;
    public GameObject eyeConstraint;
    private Quaternion eyesRotationSave;
    public bool eyesTrackingIsActive;
    public GameObject eyesLookAtItem;
    /// <summary>
    /// Local position the eye look-at item slides toward; touches set it and idling or a checkpoint
    /// change resets it to the origin.
    /// </summary>
    private Vector3 targetLookAt;
    private Vector3 targetLookAtOrigin;
    /// <summary>
    /// CamIdleTimer is zeroed by each touch; after timeIdleValue seconds without one, the eye
    /// target returns to its origin.
    /// </summary>
    public float timeIdleValue = 1f;
    private float CamIdleTimer;
    /// <summary>
    /// Three-level rig: CamParent travels between checkpoints, CamGyroParent carries the tilt
    /// offset, and this object turns toward the look-at object.
    /// </summary>
    private GameObject CamParent;
    private GameObject CamRotationParent;
    private GameObject CamGyroParent;
    /// <summary>
    /// Local-position target for CamGyroParent; cleared whenever a checkpoint is reached or
    /// changed.
    /// </summary>
    private Vector3 CurrentGyroTarget;
    public float eyesPower = 0.5f;
    public GameObject slideManager;
    /// <summary>
    /// numTouch counts double touches inside a countdown window of numtTouchTimeMax seconds held in
    /// numtTouchTime.
    /// </summary>
    public int numTouchMin = 4;
    private int numTouch;
    public float numtTouchTimeMax = 0.25f;
    private float numtTouchTime;

    private void Start()
    {
        // This object needs at least two ancestors: its grandparent becomes the travelling node
        // and its parent the tilt node.
        this.CamParent = this.transform.parent.transform.parent.gameObject;
        // The top node takes over this camera's pose, and the lower nodes are reset to zero
        // offsets so the camera sits on the rig's origin.
        this.CamParent.transform.position = this.transform.position;
        this.CamParent.transform.rotation = this.transform.rotation;
        this.CamGyroParent = this.transform.parent.gameObject;
        this.CamGyroParent.transform.localPosition = Vector3.zero;
        this.CamRotationParent = this.gameObject;
        this.CamRotationParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this.transform.localPosition = Vector3.zero;
        this.CamParent.transform.localPosition = Vector3.zero;
        this.CurrentGyroTarget = Vector3.zero;
        // Event names are resolved once; SendTouchXY tells touch start and double touch apart by
        // comparing against them.
        this.eventDoubleTouchName = SingleBehaviour<EventManager>.instance.EVENT_LIST["double_touch"];
        this.eventTouchStartName = SingleBehaviour<EventManager>.instance.EVENT_LIST["touch_start"];
        this.eventTouchEndName = SingleBehaviour<EventManager>.instance.EVENT_LIST["touch_end"];
        // Swipes route to ChangeTargetExt, while touch start and double touch share SendTouchXY.
        SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["swipe"], this.ChangeTargetExt);
        SingleBehaviour<EventManager>.instance.RegisterHandler(this.eventTouchStartName, this.SendTouchXY);
        SingleBehaviour<EventManager>.instance.RegisterHandler(this.eventDoubleTouchName, this.SendTouchXY);
        // If several eyes are active, the last active one's rotation is the one kept.
        foreach (GameObject eye in this.eyes)
        {
            if (eye.activeSelf)
            {
                this.eyesRotationSave = eye.transform.localRotation;
            }
        }
        if (this.camSetDefault == 0)
        {
            this.activeCamSet = this.checkpointsList;
        }
        else
        {
            this.activeCamSet = this.checkpointsList2;
        }
        // firstCheckpointIndex must be a valid index into the active set when checkpoints are
        // used.
        if (this.useCheckPoints)
        {
            this.currentCheckpointIndex = this.firstCheckpointIndex;
            this.currentCheckpoint = this.activeCamSet[this.currentCheckpointIndex];
            this.currentCheckpointPosition = (this.currentCheckpointInitialPosition = this.currentCheckpoint.transform.position);
        }
        // Without checkpoints the index is still zero, so the first entry of each gyroscope list
        // is used.
        if (this.useGyroscope)
        {
            this.currentGyroscopeForce = this.gyroscopeForcesList[this.currentCheckpointIndex];
            this.currentGyroscopeMarge = this.gyroscopeMargesList[this.currentCheckpointIndex];
            // This baseline is rounded to three decimals, but the first gyroscope frame in
            // LateUpdate replaces it with a two-decimal reading anyway.
            this.tempInputAccelerationX = (float)Math.Round(Input.acceleration.x, 3);
            this.tempInputAccelerationY = (float)Math.Round(Input.acceleration.y, 3);
        }
        if (this.eyesLookAtItem != null)
        {
            this.targetLookAt = this.eyesLookAtItem.transform.position;
            // The eye rest target is one unit below the look-at item's starting position.
            this.targetLookAtOrigin = new Vector3(this.targetLookAt.x, this.targetLookAt.y - 1f, this.targetLookAt.z);
            this.eyeConstraint.transform.LookAt(this.targetLookAtOrigin);
        }
    }

    private void Update()
    {
        // A finger moving left calls ChangeTarget(true). This fires on every moving frame, but
        // ChangeTarget ignores calls until the rig reaches its checkpoint, so a drag advances only
        // once per arrival.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (Input.GetTouch(0).deltaPosition.x < 0f)
                {
                    this.ChangeTarget(true);
                }
                if (Input.GetTouch(0).deltaPosition.x > 0f)
                {
                    this.ChangeTarget(false);
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            this.ChangeTarget(true);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            this.ChangeTarget(false);
        }
        // After the idle time passes the timer stops growing and the eye target is pinned back to
        // its origin every frame.
        if (this.CamIdleTimer >= this.timeIdleValue)
        {
            this.targetLookAt = this.targetLookAtOrigin;
        }
        else
        {
            this.CamIdleTimer += Time.deltaTime;
        }
        // Counts down the window in which further double touches add to numTouch.
        if (this.numtTouchTime > 0f)
        {
            this.numtTouchTime -= Time.deltaTime;
        }
    }

    private void LateUpdate()
    {
        // Eye tracking needs eyesLookAtItem set; it runs even when checkpoints are off.
        if (this.eyesTrackingIsActive)
        {
            this.eyeConstraint.transform.LookAt(this.eyesLookAtItem.transform);
        }
        // Without checkpoints nothing below runs, including the smoothing of the eye look-at item.
        if (!this.useCheckPoints)
        {
            return;
        }
        // Exponential approach: at 60 fps the factor is about 8/60 ≈ 0.13, so each frame closes
        // roughly 13% of the remaining angle, which depends on frame rate.
        this.CamParent.transform.rotation = Quaternion.Slerp(this.CamParent.transform.rotation, this.currentCheckpoint.transform.rotation, Time.deltaTime * 8f);
        float speed = this.cameraSpeed;
        // Approach phase, which runs until the rig is within reachDistance of the checkpoint.
        if (!this.checkpointReached)
        {
            if (this.useGyroscope)
            {
                // The look-at object is kept cameraLookAtDistance ahead of the travelling node,
                // and this object turns toward it at rate 4.
                this.cameraLookAtObject.transform.position = this.CamParent.transform.position + this.CamParent.transform.forward * this.cameraLookAtDistance;
                this.cameraLookAtObject.transform.rotation = this.CamRotationParent.transform.rotation;
                this.CamRotationParent.transform.rotation = Quaternion.Slerp(this.CamRotationParent.transform.rotation, Quaternion.LookRotation(this.cameraLookAtObject.transform.position - this.CamRotationParent.transform.position), Time.deltaTime * 4f);
            }
            // On arrival the tilt target is cleared so the offset at each checkpoint starts from
            // zero.
            if (this.currentCheckpoint != null && Vector3.Distance(this.CamParent.transform.position, this.currentCheckpoint.transform.position) < this.reachDistance)
            {
                this.checkpointReached = true;
                this.CurrentGyroTarget = Vector3.zero;
            }
        }
        else if (this.useGyroscope)
        {
            // In the gyroscope phase the travelling node also lerps with gyroSpeed instead of
            // cameraSpeed.
            speed = this.gyroSpeed;
            // The offset bounds are symmetric around zero; a margin of 0.5 gives a range of −0.5
            // to 0.5 on each axis.
            float maxX = Vector3.zero.x + this.currentGyroscopeMarge;
            float minX = Vector3.zero.x - this.currentGyroscopeMarge;
            float maxY = Vector3.zero.y + this.currentGyroscopeMarge;
            float minY = Vector3.zero.y - this.currentGyroscopeMarge;
            float accelY = (float)Math.Round(Input.acceleration.y, 2);
            float accelX = (float)Math.Round(Input.acceleration.x, 2);
            if (!this.firstValueGyro)
            {
                // Dead zone: with angleSensitivity 0.02, previous 0.10 and new 0.11, the squared
                // difference is 0.0001, below 0.0004, so the reading stays 0.10 and the delta
                // becomes zero.
                if (Math.Pow(accelX - this.tempInputAccelerationX, 2.0) < Math.Pow(this.angleSensitivity, 2.0))
                {
                    accelX = this.tempInputAccelerationX;
                }
                if (Math.Pow(accelY - this.tempInputAccelerationY, 2.0) < Math.Pow(this.angleSensitivity, 2.0))
                {
                    accelY = this.tempInputAccelerationY;
                }
            }
            else
            {
                // First gyroscope frame: the baseline becomes the current reading so no jump is
                // applied.
                this.tempInputAccelerationX = accelX;
                this.tempInputAccelerationY = accelY;
                this.firstValueGyro = false;
            }
            float deltaY = accelY - this.tempInputAccelerationY;
            float deltaX = accelX - this.tempInputAccelerationX;
            // Steps scale the frame-to-frame change; a delta of 0.05 with force 4 at dt 0.02 gives
            // 0.004.
            float stepY = deltaY * this.currentGyroscopeForce * Time.deltaTime;
            float stepX = deltaX * this.currentGyroscopeForce * Time.deltaTime;
            if (this.isGyroY)
            {
                // A step is added only if the actual current offset plus the step stays inside the
                // margin. Otherwise Y clamps only at the top, and a step past minY leaves the
                // target unchanged.
                if ((deltaY > 0f && this.CamGyroParent.transform.localPosition.y + stepY <= maxY) || (deltaY < 0f && this.CamGyroParent.transform.localPosition.y + stepY >= minY))
                {
                    this.CurrentGyroTarget.y += stepY;
                }
                else
                {
                    if (this.CamGyroParent.transform.localPosition.y + stepY > maxY)
                    {
                        this.CurrentGyroTarget.y = maxY;
                    }
                }
            }
            if ((deltaX > 0f && this.CamGyroParent.transform.localPosition.x + stepX <= maxX) || (deltaX < 0f && this.CamGyroParent.transform.localPosition.x + stepX >= minX))
            {
                this.CurrentGyroTarget.x += stepX;
            }
            else
            {
                // X clamps to whichever bound the step would cross.
                if (deltaX > 0f && this.CamGyroParent.transform.localPosition.x + stepX > maxX)
                {
                    this.CurrentGyroTarget.x = maxX;
                }
                else
                {
                    if (this.CamGyroParent.transform.localPosition.x + stepX < minX)
                    {
                        this.CurrentGyroTarget.x = minX;
                    }
                }
            }
            // Stores this frame's readings so the next frame measures its change from them.
            this.tempInputAccelerationY = accelY;
            this.tempInputAccelerationX = accelX;
            // The look-at object is not moved in this phase, so the camera keeps turning toward
            // where the approach phase left it.
            this.CamRotationParent.transform.rotation = Quaternion.Slerp(this.CamRotationParent.transform.rotation, Quaternion.LookRotation(this.cameraLookAtObject.transform.position - this.CamRotationParent.transform.position), Time.deltaTime * this.gyroSpeed);
            this.CamGyroParent.transform.localPosition = Vector3.Lerp(this.CamGyroParent.transform.localPosition, this.CurrentGyroTarget, Time.deltaTime * this.gyroSpeed);
        }
        this.CamParent.transform.position = Vector3.Lerp(this.CamParent.transform.position, this.currentCheckpointPosition, Time.deltaTime * speed);
        if (this.eyesLookAtItem != null)
        {
            // The eye look-at item eases toward its target at rate 10 per second.
            this.eyesLookAtItem.transform.localPosition = Vector3.Slerp(this.eyesLookAtItem.transform.localPosition, this.targetLookAt, Time.deltaTime * 10f);
        }
    }

    public void ChangeTargetExt(EventBase e)
    {
        string text;
        // "left" steps right in the list, "right" steps left, "up" and "down" go to the
        // SlideManager on slideManager, and any other value is ignored.
        e.TryGetParamValue<string>("Side", out text);
        if (text != "down" && text != "up")
        {
            if (text == "left")
            {
                this.ChangeTarget(true);
                return;
            }
            if (text != "right")
            {
                return;
            }
            this.ChangeTarget(false);
            return;
        }
        else
        {
            this.slideManager.GetComponent<SlideManager>().Slide(e);
        }
    }

    public void ChangeTarget(bool toTheRight)
    {
        Debug.Log(" -- ChangeTarget() ------------------- ");
        Debug.Log("checkpointReached = " + this.checkpointReached);
        Debug.Log("cameraSwitchIsActive = " + this.cameraSwitchIsActive);
        // Steps are ignored until the rig has reached its current checkpoint.
        if (!this.checkpointReached)
        {
            return;
        }
        bool changed = false;
        if (this.cameraSwitchIsActive)
        {
            if (toTheRight)
            {
                // There is no wraparound: with three checkpoints and index 2, a step right leaves
                // the index at 2 and changes nothing.
                if (this.currentCheckpointIndex + 1 < this.activeCamSet.Length)
                {
                    Debug.Log("CameraAnimaion ChangeTarget() ++ ");
                    this.currentCheckpointIndex++;
                    changed = true;
                }
            }
            else
            {
                if (this.currentCheckpointIndex - 1 >= 0)
                {
                    Debug.Log("CameraAnimaion ChangeTarget() -- ");
                    this.currentCheckpointIndex--;
                    changed = true;
                }
            }
        }
        if (changed)
        {
            // A change resets the eye target, loads the new checkpoint and clears both flags, so
            // LateUpdate returns to the approach phase.
            this.targetLookAt = this.targetLookAtOrigin;
            this.currentCheckpoint = this.activeCamSet[this.currentCheckpointIndex];
            this.currentCheckpointPosition = (this.currentCheckpointInitialPosition = this.currentCheckpoint.transform.position);
            this.checkpointReached = false;
            this.checkpointAngleReached = false;
            this.CurrentGyroTarget = Vector3.zero;
            if (this.useGyroscope)
            {
                this.currentGyroscopeForce = this.gyroscopeForcesList[this.currentCheckpointIndex];
                this.currentGyroscopeMarge = this.gyroscopeMargesList[this.currentCheckpointIndex];
            }
            // Every TouchBaseClass in the scene is told the new index so it can reload its event
            // for that checkpoint.
            TouchBaseClass[] touchObjects = UnityEngine.Object.FindObjectsOfType(typeof(TouchBaseClass)) as TouchBaseClass[];
            foreach (TouchBaseClass touchBaseClass in touchObjects)
            {
                touchBaseClass.ReloadEvent(this.currentCheckpointIndex);
            }
        }
    }

    public void restartCamera()
    {
        // Jumps to the first checkpoint even while the rig is still travelling; the eye reset
        // needs eyeConstraint set.
        this.ChangeTargetByIndex(this.firstCheckpointIndex);
        if (this.eyeConstraint != null)
        {
            this.targetLookAt = this.targetLookAtOrigin;
            this.eyeConstraint.transform.LookAt(this.targetLookAtOrigin);
        }
    }

    public void ChangeTargetByIndex(int pIndex)
    {
        bool changed = false;
        // pIndex must not be negative, since only the upper limit is tested. Unlike ChangeTarget,
        // this ignores checkpointReached and cameraSwitchIsActive.
        if (pIndex < this.activeCamSet.Length)
        {
            this.currentCheckpointIndex = pIndex;
            changed = true;
        }
        if (changed)
        {
            this.currentCheckpoint = this.activeCamSet[this.currentCheckpointIndex];
            this.currentCheckpointPosition = (this.currentCheckpointInitialPosition = this.currentCheckpoint.transform.position);
            this.checkpointReached = false;
            this.checkpointAngleReached = false;
            this.CurrentGyroTarget = Vector3.zero;
            if (this.useGyroscope)
            {
                this.currentGyroscopeForce = this.gyroscopeForcesList[this.currentCheckpointIndex];
                this.currentGyroscopeMarge = this.gyroscopeMargesList[this.currentCheckpointIndex];
            }
            TouchBaseClass[] touchObjects = UnityEngine.Object.FindObjectsOfType(typeof(TouchBaseClass)) as TouchBaseClass[];
            foreach (TouchBaseClass touchBaseClass in touchObjects)
            {
                touchBaseClass.ReloadEvent(this.currentCheckpointIndex);
            }
        }
    }

    public bool isAngleReached(Vector3 angle_)
    {
        // True when the checkpoint's rotation is within reachAngle degrees of the given Euler
        // angles.
        float angle = Quaternion.Angle(this.currentCheckpoint.transform.rotation, Quaternion.Euler(angle_));
        if (angle < this.reachAngle)
        {
            return true;
        }
        return false;
    }

    public void activateGyro(bool bool_)
    {
        // Turning the gyroscope on or off restarts the rig at the first checkpoint; when it is on,
        // that checkpoint's force and margin are loaded.
        this.useGyroscope = bool_;
        this.restartCamera();
    }

    private void SendTouchXY(EventBase e)
    {
        // A ButtonsGUI on this object, if present, receives every touch before the rest runs.
        ButtonsGUI buttons = this.gameObject.GetComponent<ButtonsGUI>();
        if (buttons != null)
        {
            buttons.TriggerButton(e);
        }
        float touchX = e.GetParamValue<float>("x", 0f);
        float touchY = e.GetParamValue<float>("y", 0f);
        // Flips y to the bottom-left screen origin that ScreenPointToRay uses, so the event's y is
        // taken as counted from the top.
        Vector3 screenPoint = new Vector3(touchX, Screen.height - touchY, 0f);
        this.CamIdleTimer = 0f;
        if (this.eyesLookAtItem != null)
        {
            // The offset from screen centre is scaled by eyesPower: with width 1080, x 740 and
            // power 0.5 this gives (740 − 540) × 0.5 = 100. Screen.width / 2 uses integer
            // division.
            this.targetLookAt = new Vector3((touchX - Screen.width / 2) * this.eyesPower, (Screen.height / 2 - touchY) * this.eyesPower, this.eyesLookAtItem.transform.localPosition.z);
        }
        // Every touch, of either kind, dispatches cat_attention.
        SingleBehaviour<EventManager>.instance.DispatchEvent("{\"eventName\":\"cat_attention\"}");
        // The first double touch outside a window opens one with count 0. Later double touches
        // inside it add one, and reaching numTouchMin dispatches repeated_touch and opens a fresh
        // window. Because the window is not extended, the default settings need four more double
        // touches within 0.25 s.
        if (this.numtTouchTime > 0f && e.EventName.ToLower() == this.eventDoubleTouchName.ToLower())
        {
            this.numTouch++;
            if (this.numTouch >= this.numTouchMin)
            {
                SingleBehaviour<EventManager>.instance.DispatchEvent("{\"eventName\":\"repeated_touch\"}");
                this.numTouch = 0;
                this.numtTouchTime = this.numtTouchTimeMax;
            }
        }
        else
        {
            if (e.EventName.ToLower() == this.eventDoubleTouchName.ToLower())
            {
                this.numTouch = 0;
                this.numtTouchTime = this.numtTouchTimeMax;
            }
        }
        // Raycasts up to 100 units from the main camera; the name checks below are case-sensitive,
        // unlike the counting above.
        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        RaycastHit raycastHit;
        float maxDistance = 100f;
        Debug.Log(e.EventName.ToLower() + " = " + this.eventDoubleTouchName.ToLower() + " " + touchX + " " + touchY);
        if (Physics.Raycast(ray, out raycastHit, maxDistance))
        {
            GameObject hitObject = raycastHit.collider.gameObject;
            if (raycastHit.collider.gameObject != null)
            {
                if (hitObject.GetComponent(typeof(TouchBaseClass)) != null && e.EventName == this.eventTouchStartName)
                {
                    TouchBaseClass touchStartTarget = (TouchBaseClass)hitObject.GetComponent(typeof(TouchBaseClass));
                    touchStartTarget.TriggerEvent();
                    return;
                }
                if (hitObject.GetComponent(typeof(TouchBaseClass)) != null && e.EventName == this.eventDoubleTouchName)
                {
                    TouchBaseClass doubleTouchTarget = (TouchBaseClass)hitObject.GetComponent(typeof(TouchBaseClass));
                    doubleTouchTarget.MouseDoubleEvent();
                    return;
                }
            }
        }
    }

    public void ChangeCamSet(int camset_)
    {
        this.camSetDefault = camset_;
        // The new set is used from firstCheckpointIndex, which must also be valid in that set.
        if (this.camSetDefault == 0)
        {
            this.activeCamSet = this.checkpointsList;
        }
        else
        {
            this.activeCamSet = this.checkpointsList2;
        }
        this.restartCamera();
    }
}
