/*
 * A static event hub that lets game components talk without holding references to each other:
 * listeners attach handlers to the static events with +=, and any code raises an event by calling
 * the static method of the same name minus the "On" prefix. Each raise method checks the event for
 * null first, so raising an event nobody has subscribed to does nothing. RequestFinalTime is the
 * one exception: with no subscribers it logs an error and returns -1. Because the events are
 * static, handlers stay attached, and their targets stay referenced, until they are removed with
 * -=.
 */
using System;
using UnityEngine;

public class EventManager
{
    /// <summary>
    /// Parameterless signature shared by most events below, which carry no data and only signal
    /// that something happened.
    /// </summary>
    public delegate void Event();
    /// <summary>
    /// Signature for a handler that takes a T and returns a value of the same type.
    /// </summary>
    public delegate T ReturnDelegate<T>(T item);
    /// <summary>
    /// Variant that takes a Y and returns a T, so input and output types can differ.
    /// </summary>
    public delegate T ReturnDelegate<T, Y>(Y item);

    public delegate void GenericDelegate<T>(T item);
    public delegate void GenericDoubleDelegate<T, Y>(T item1, Y item2);
    /// <summary>
    /// Signature for a handler that supplies a value instead of receiving one; OnRequestFinalTime
    /// uses it to pull data from a listener.
    /// </summary>
    public delegate T GenericReturn<T>();

    /// <summary>
    /// Static events are shared across the whole game, so every subscriber to one event is invoked,
    /// in the order it subscribed, each time the event is raised.
    /// </summary>
    public static event Event OnCashUpdated;
    public static event Event OnLeftUp;
    public static event Event OnLeftDown;
    public static event Event OnRightUp;
    public static event Event OnRightDown;

    public static event Event OnLevelComplete;

    public static event GenericDelegate<int> OnStageSelected;
    public static event GenericDelegate<float> OnWaterSlidePitch;

    public static event Event OnTrackEnd;
    public static event Event OnUpdateHudCounters;

    public static event GenericDelegate<bool> OnPauseSlide;
    public static event Event OnStartSlide;
    public static event GenericDelegate<string> OnSpecialSlidesPurchaseSuccess;

    public static event Event OnEndlessTrackEnd;

    public static event GenericDelegate<float> OnUpdateSpeed;
    public static event GenericDelegate<string> OnUpdateDistanceText;
    public static event GenericDoubleDelegate<float, int> OnUpdateEndlessTime;
    /// <summary>
    /// The Action&lt;float, int&gt; has the same shape as UpdateEndlessTime's (fillAmount,
    /// seconds), so a listener can answer the request by invoking it.
    /// </summary>
    public static event GenericDelegate<Action<float, int>> OnRequestEndlessTime;

    public static event Event OnCoinCollected;
    public static event Event OnObstacleCollision;

    public static event Event OnEndlessTimeUp;
    public static event Event OnEndlessStopped;
    public static event Event OnEndlessContinue;
    public static event Event OnUpdateEndlessTimeInstant;

    public static event Event OnLoadingComplete;

    public static event Event OnTurnOffEnvironment;

    public static event GenericReturn<float> OnRequestFinalTime;

    public static event GenericDoubleDelegate<int, float> OnUpdateAIRacePos;
    public static event GenericDoubleDelegate<int, float> OnUpdatePlayerRacePos;

    public static event Event OnShowSteerLeftTutorial;
    public static event Event OnShowSteerRightTutorial;
    public static event Event OnShowCollectCoinsTutorial;
    public static event Event OnShowObstacleTutorial;
    public static event Event OnShowEndlessTutorial;

    /// <summary>
    /// A static event with no handlers is null, and invoking it would throw NullReferenceException;
    /// every raise method below guards against that the same way.
    /// </summary>
    public static void EndlessTrackEnd()
    {
        if (OnEndlessTrackEnd != null)
            OnEndlessTrackEnd();
    }

    public static void CashUpdated()
    {
        if (OnCashUpdated != null)
            OnCashUpdated();
    }

    public static void LeftUp()
    {
        if (OnLeftUp != null)
            OnLeftUp();
    }

    public static void LeftDown()
    {
        if (OnLeftDown != null)
            OnLeftDown();
    }

    public static void RightUp()
    {
        if (OnRightUp != null)
            OnRightUp();
    }

    public static void RightDown()
    {
        if (OnRightDown != null)
            OnRightDown();
    }

    public static void LevelComplete()
    {
        if (OnLevelComplete != null)
            OnLevelComplete();
    }

    public static void TrackEnd()
    {
        if (OnTrackEnd != null)
            OnTrackEnd();
    }

    public static void UpdateHudCounters()
    {
        if (OnUpdateHudCounters != null)
            OnUpdateHudCounters();
    }

    /// <summary>
    /// The index is forwarded unchanged, with no range check.
    /// </summary>
    public static void StageSelected(int index)
    {
        if (OnStageSelected != null)
            OnStageSelected(index);
    }

    public static void WaterSlidePitch(float pitch)
    {
        if (OnWaterSlidePitch != null)
            OnWaterSlidePitch(pitch);
    }

    /// <summary>
    /// One event carries both states through the bool instead of using separate pause and resume
    /// events.
    /// </summary>
    public static void PauseSlide(bool pause)
    {
        if (OnPauseSlide != null)
            OnPauseSlide(pause);
    }

    public static void StartSlide()
    {
        if (OnStartSlide != null)
            OnStartSlide();
    }

    public static void SpecialSlidesPurchaseSuccess(string message)
    {
        if (OnSpecialSlidesPurchaseSuccess != null)
            OnSpecialSlidesPurchaseSuccess(message);
    }

    public static void UpdateSpeed(float speed)
    {
        if (OnUpdateSpeed != null)
            OnUpdateSpeed(speed);
    }

    public static void UpdateDistanceText(string distance)
    {
        if (OnUpdateDistanceText != null)
            OnUpdateDistanceText(distance);
    }

    /// <summary>
    /// Both values go to every listener exactly as given; nothing here clamps fillAmount or checks
    /// seconds.
    /// </summary>
    public static void UpdateEndlessTime(float fillAmount, int seconds)
    {
        if (OnUpdateEndlessTime != null)
            OnUpdateEndlessTime(fillAmount, seconds);
    }

    /// <summary>
    /// If nothing is subscribed, the callback is dropped and never invoked, so the caller gets no
    /// reply at all.
    /// </summary>
    public static void RequestEndlessTime(Action<float, int> callback)
    {
        if (OnRequestEndlessTime != null)
            OnRequestEndlessTime(callback);
    }

    public static void CoinCollected()
    {
        if (OnCoinCollected != null)
            OnCoinCollected();
    }

    public static void ObstacleCollision()
    {
        if (OnObstacleCollision != null)
            OnObstacleCollision();
    }

    public static void EndlessTimeUp()
    {
        if (OnEndlessTimeUp != null)
            OnEndlessTimeUp();
    }

    public static void EndlessStopped()
    {
        if (OnEndlessStopped != null)
            OnEndlessStopped();
    }

    public static void EndlessContinue()
    {
        if (OnEndlessContinue != null)
            OnEndlessContinue();
    }

    public static void LoadingComplete()
    {
        if (OnLoadingComplete != null)
            OnLoadingComplete();
    }

    public static void TurnOffEnvironment()
    {
        if (OnTurnOffEnvironment != null)
            OnTurnOffEnvironment();
    }

    public static void UpdateEndlessTimeInstant()
    {
        if (OnUpdateEndlessTimeInstant != null)
            OnUpdateEndlessTimeInstant();
    }

    public static void ShowSteerLeftTutorial()
    {
        if (OnShowSteerLeftTutorial != null)
            OnShowSteerLeftTutorial();
    }

    public static void ShowSteerRightTutorial()
    {
        if (OnShowSteerRightTutorial != null)
            OnShowSteerRightTutorial();
    }

    public static void ShowCollectCoinsTutorial()
    {
        if (OnShowCollectCoinsTutorial != null)
            OnShowCollectCoinsTutorial();
    }

    public static void ShowObstacleTutorial()
    {
        if (OnShowObstacleTutorial != null)
            OnShowObstacleTutorial();
    }

    public static void ShowEndlessTutorial()
    {
        if (OnShowEndlessTutorial != null)
            OnShowEndlessTutorial();
    }

    /// <summary>
    /// With several subscribers, invoking a multicast delegate that returns a value runs all of
    /// them but yields only the last one's result. For example, handlers returning 12.5 and then 40
    /// give 40.
    /// </summary>
    public static float RequestFinalTime()
    {
        if (OnRequestFinalTime != null)
            return OnRequestFinalTime();

        // -1 serves as a sentinel that callers can test for, since the method must return a float
        // even when no listener is subscribed.
        Debug.LogError("No subscribed listeners to OnRequestFinalTime, returning -1");
        return -1f;
    }

    /// <summary>
    /// The arguments go to the handler in (int, float) order, matching
    /// GenericDoubleDelegate&lt;int, float&gt;.
    /// </summary>
    public static void UpdatePlayerRacePos(int trackIndex, float trackPosition)
    {
        if (OnUpdatePlayerRacePos != null)
            OnUpdatePlayerRacePos(trackIndex, trackPosition);
    }

    /// <summary>
    /// Mirrors UpdatePlayerRacePos but raises a separate event, so AI and player positions reach
    /// different listeners.
    /// </summary>
    public static void UpdateAIRacePos(int trackIndex, float trackPosition)
    {
        if (OnUpdateAIRacePos != null)
            OnUpdateAIRacePos(trackIndex, trackPosition);
    }
}
