/*
 * Drives a physics cart down a water slide and applies speed rules each physics step. Awake loads
 * the selected boat's speed limits, freezes the cart as paused and subscribes to slide events that
 * pause it, start a slow stop or cancel it. FixedUpdate does nothing while paused; otherwise it
 * runs the base step, counts track changes and reports race progress. PushThings holds the forward
 * local speed between the boat limits once the minimum is first reached, or brakes it to a stop
 * after time runs out. For the player it also drives water scroll, camera FOV and slide pitch from
 * that speed.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZenFulcrum.Track {
        public class TrackCartWaterSlide : TrackCart {

                /// <summary>
                /// Cached in Awake because PushThings converts between world and local velocity
                /// every step.
                /// </summary>
                protected Transform _transform;

                /// <summary>
                /// Latches true the first time forward speed reaches minSpeed, and clamping only
                /// starts after that, so the cart can build up speed from rest.
                /// </summary>
                protected bool minSpeedReached = false;
                protected Vector3 vel;
                /// <summary>
                /// Velocity in the cart's own frame, where z is forward speed along the slide.
                /// </summary>
                protected Vector3 localVel;

                /// <summary>
                /// Inspector defaults only; Awake overwrites both limits from the selected boat's
                /// data.
                /// </summary>
                [SerializeField] protected float minSpeed = 8.5f;
                [SerializeField] protected float maxSpeed = 28.0f;

                public float scrollMultiplier = 0.1f;
                public float zoomSpeed = 1.0f;

                // FOV
                private const float FOV_MIN = 40.0f;
                /// <summary>
                /// Both the resting FOV and the lower clamp for targetFov, so the camera never
                /// zooms in below this during the ride.
                /// </summary>
                private const float FOV_START = 60.0f;
                private const float FOV_MAX = 80.0f;
                private Camera cam;
                private float targetFov;


                // Player Boat
                private BoatDataObject boatData;

                // Slow Down
                private bool slowToStop = false;
                /// <summary>
                /// Forward speed lost per second while braking; with 0.02 s steps that is 0.2 per
                /// step, so 20 units/s stops in about 2 s.
                /// </summary>
                private float slowSpeed = 10.0f;

                protected virtual bool IsPlayer {
                        // Decides whether race position and speed effects go to the player
                        // channels; the AI cart overrides this to false.
                        get { return true; }
                }

                /// <summary>
                /// Last track seen by FixedUpdate, compared by reference to detect moving onto a
                /// new piece.
                /// </summary>
                protected Track oldTrack; 
                protected int trackIndex;
                protected float trackCurvePos;

                /// <summary>
                /// Must run before any physics step, since PushThings reads cartRB, _transform and
                /// the boat limits set here.
                /// </summary>
                protected virtual void Awake() {
                        _transform = transform;
                        cartRB = GetComponent<Rigidbody>();
                        minSpeedReached = false;
                        cam = Camera.main;

                        // The boat key is read from PlayerPrefs, so the selection must be saved
                        // before this object wakes.
                        boatData = Database.Instance.GetBoat(PlayerPrefs.GetString("CurrentBoatSelection"));

                        minSpeed = boatData.MinSpeed;
                        maxSpeed = boatData.MaxSpeed;

                        // start with slide paused
                        EventManager_OnPauseSlide(true);

                        // Sends the starting progress, which is track index 0 at position 0 since
                        // nothing has been assigned yet.
                        if (IsPlayer)
                        EventManager.UpdatePlayerRacePos(trackIndex, trackCurvePos);
                        else
                        EventManager.UpdateAIRacePos(trackIndex, trackCurvePos);

                        EventManager.OnPauseSlide += EventManager_OnPauseSlide;
                        EventManager.OnEndlessTimeUp += EventManager_OnEndlessTimeUp;
                        EventManager.OnEndlessContinue += EventManager_OnEndlessContinue;
                        // Loading completion reuses the continue handler, so it clears any pending
                        // slow stop.
                        EventManager.OnLoadingComplete += EventManager_OnEndlessContinue;
                }

                /// <summary>
                /// Unsubscribes every handler added in Awake so the static events stop calling into
                /// a destroyed cart.
                /// </summary>
                protected virtual void OnDestroy() {
                        EventManager.OnPauseSlide -= EventManager_OnPauseSlide;
                        EventManager.OnEndlessTimeUp -= EventManager_OnEndlessTimeUp;
                        EventManager.OnEndlessContinue -= EventManager_OnEndlessContinue;
                        EventManager.OnLoadingComplete -= EventManager_OnEndlessContinue;
                }

                public override void FixedUpdate()
                {

                        // Skips the base step too, so nothing pushes or steers the cart while
                        // paused.
                        if (slidePaused == true) {
                                return;
                        }

                        base.FixedUpdate();
                        if (CurrentTrack != null)
                        {
                                // The first track ever seen also differs from the null oldTrack,
                                // so the index becomes 1 on the first piece and grows by one on
                                // each later change.
                                if (oldTrack != CurrentTrack)
                                {
                                        oldTrack = CurrentTrack;
                                        trackIndex = trackIndex + 1;
                                }
                                trackCurvePos = currentTrackPos;

                                if (IsPlayer)
                                EventManager.UpdatePlayerRacePos(trackIndex, trackCurvePos);
                                else
                                EventManager.UpdateAIRacePos(trackIndex, trackCurvePos);
                        }

                }

                private Vector3 slowDownVel;
                /// <summary>
                /// Captures the current local velocity as the starting point for braking in
                /// PushThings.
                /// </summary>
                protected virtual void EventManager_OnEndlessTimeUp() {

                        // start slowdown
                        
                        slowDownVel = localVel; // start slowmo
                        slowToStop = true;

                }

                protected virtual void EventManager_OnEndlessContinue()
                {
                        // when continue, just stop the slow down
                        slowToStop = false;
                }

                /// <summary>
                /// Runs the base push first, then reads back the resulting rigidbody velocity and
                /// corrects only its forward component.
                /// </summary>
                protected override void PushThings(SimpleTransform trackTangent, out float forwardness) {
                        base.PushThings(trackTangent, out forwardness);

                        float dt = Time.deltaTime;

                        vel = cartRB.velocity;
                        localVel = _transform.InverseTransformDirection(vel);

                        if (slowToStop == false) {
                                if (minSpeedReached == true) {
                                        // With minSpeed 8.5 and maxSpeed 28, a forward speed of 30
                                        // becomes 28 and 6 becomes 8.5; sideways and vertical
                                        // parts are kept.
                                        if (localVel.z > maxSpeed || localVel.z < minSpeed) {
                                                localVel = new Vector3(localVel.x, localVel.y, Mathf.Clamp(localVel.z, minSpeed, maxSpeed));
                                                cartRB.velocity = _transform.TransformDirection(localVel); // store global velocity
                                        }
                                } else {
                                        if (localVel.z >= minSpeed) {
                                                minSpeedReached = true; 
                                        } else {
                                                minSpeedReached = false;
                                        }
                                }
                        } else {

                                // Slow breaking
                                localVel = new Vector3(localVel.x, localVel.y, Mathf.MoveTowards(slowDownVel.z, 0, slowSpeed * dt));

                                // Stored so the next step continues braking from this value.
                                slowDownVel = localVel;

                                // Below 0.01 the cart is stopped outright, paused, and the
                                // endless-run stop is announced.
                                if (localVel.z < 0.01f) {
                                        localVel = Vector3.zero;
                                        EventManager.PauseSlide(true);
                                        EventManager.EndlessStopped();
                                }

                                cartRB.velocity = _transform.TransformDirection(localVel);
                        }

                        // only player
                        if (IsPlayer) {
                                // At full speed the multiplier is 1 + 0.1 = 1.1, and 1.0 at rest.
                                WaterScrollUVs.SpeedMultiplier = 1f + (localVel.z / maxSpeed) * scrollMultiplier;

                                // Raw value is 40 + 40 × speed/maxSpeed, so it stays at 60 up to
                                // half of maxSpeed and reaches 80 at maxSpeed; at 21 of 28 it
                                // gives 70.
                                targetFov = Mathf.Clamp(FOV_MIN + FOV_MIN * (localVel.z / maxSpeed), FOV_START, FOV_MAX);

                                // Eases toward the target instead of jumping, at a rate set by
                                // zoomSpeed.
                                if (stopFovUpdate == false)
                                        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, targetFov, dt * zoomSpeed);

                                // Pitch runs from 0.25 at rest to 1.5 at maxSpeed.
                                EventManager.WaterSlidePitch(0.25f + 1.25f * (localVel.z / maxSpeed));

                                EventManager.UpdateSpeed(localVel.z);
                        }

                }

                public void OnObstacleCollision() {
                        // Scales the whole velocity, so a durability of 0.8 keeps 80% of the speed
                        // in every direction.
                        cartRB.velocity *= boatData.Durability; // slow down based on boat dataset durability value
                }

                public void OnCoinCollect() {

                        // add little speedboost
                        cartRB.velocity += _transform.TransformDirection(new Vector3(0, 0, 0.5f));
                }

                protected bool slidePaused = false;

                private bool stopFovUpdate = false;
                /// <summary>
                /// Snaps the camera to 60 and stops all later FOV easing; nothing in this class
                /// clears stopFovUpdate again.
                /// </summary>
                public void ResetCamFov(){
                        cam.fieldOfView = FOV_START;
                        stopFovUpdate = true;
                }

                /// <summary>
                /// Kinematic mode freezes the rigidbody so gravity and collisions no longer move
                /// the cart while paused.
                /// </summary>
                protected virtual void EventManager_OnPauseSlide(bool pause) {
                        slidePaused = pause;
                        cartRB.isKinematic = pause;
                }

        }

}
