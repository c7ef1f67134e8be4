/*
 * Makes an AI version of the slide cart that reports to the AI race channel, uses the stage's AI
 * speed as its top speed, and resets to full forward speed whenever it is paused or unpaused.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZenFulcrum.Track {
        public class TrackCartWaterSlideAI : TrackCartWaterSlide {

                protected override bool IsPlayer {
                        get { return false; }
                }

                protected override void Awake() {
                        base.Awake();

                        // Replaces the boat's maxSpeed set by the base Awake; minSpeed stays the
                        // boat's value.
                        maxSpeed = Database.Instance.GetStage (StageSelection.currentLevel).AISpeed;

                        localVel = new Vector3(0, 0, maxSpeed);
                        cartRB.velocity = _transform.TransformDirection(localVel);
                }

                protected override void EventManager_OnPauseSlide(bool pause) {
                        slidePaused = pause;
                        cartRB.isKinematic = pause;

                        // Runs on both pause and unpause, so the AI always resumes at full
                        // maxSpeed straight along its facing.
                        localVel = new Vector3(0, 0, maxSpeed);
                        cartRB.velocity = _transform.TransformDirection(localVel);
                }
        }

}
