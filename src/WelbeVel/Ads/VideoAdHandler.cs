/*
 * Shows a rewarded video through HeyzapHandler and routes the outcome to callbacks kept in static
 * fields, so only one request's callbacks are held at a time. ShowRewardVideo stores the
 * callbacks, subscribes the completion and failure handlers, preloads if no video is available and
 * then requests the show. The start handler runs onStart once and mutes audio. Completion or
 * failure runs the matching callback, clears all three fields, unsubscribes every handler,
 * preloads the next video and restores volume to 1.
 */
using UnityEngine;
using WelbeVel.Ads;

namespace WelbeVel.Ads
{
    public static class VideoAdHandler
    {


        /// <summary>
        /// Overwritten by each ShowRewardVideo call, so a newer request replaces a pending one.
        /// </summary>
        static System.Action callBack;
        static System.Action failedCallback;
        static System.Action startCallback;

        public static void ShowRewardVideo(System.Action cb)
        {
            // This overload passes no failure or start callback.
            ShowRewardVideo(cb, null, null);
        }
        public static void ShowRewardVideo(System.Action onComplete, System.Action onFail, System.Action onStart = null)
        {

            callBack = onComplete;
            failedCallback = onFail;

            // Subscribed on every call and removed by whichever of OnVideoCompleted or
            // OnVideoFailed fires.
            HeyzapHandler.Instance.OnRewardedVideoAdResultComplete += OnVideoCompleted;
            HeyzapHandler.Instance.OnRewardedVideoAdShowFailed += OnVideoFailed;
            if (!HeyzapHandler.Instance.IsRewardedVideoAvailable())
            {
                HeyzapHandler.Instance.PreloadRewardedVideoAd();
            }
            HeyzapHandler.Instance.ShowRewardedVideoAds();

            if (onStart != null)
            {
                startCallback = onStart;
                // Attached only when onStart is given; OnStartCallback detaches itself after its
                // first run.
                HeyzapHandler.Instance.OnRewardedVideoAdShow += OnStartCallback;
            }

        }

        static void OnStartCallback(string value)
        {

            if (startCallback != null)
                startCallback();
            startCallback = null;
            HeyzapHandler.Instance.OnRewardedVideoAdShow -= OnStartCallback;
            // Mutes all Unity audio while the video plays; completion and failure set it back to
            // 1.
            AudioListener.volume = 0;
        }
        static void OnVideoCompleted(string name)
        {
            if (callBack != null)
                callBack();

            // Cleared after invoking, so a repeated event finds null and calls nothing.
            callBack = null;
            failedCallback = null;
            startCallback = null;
            HeyzapHandler.Instance.OnRewardedVideoAdResultComplete -= OnVideoCompleted;
            HeyzapHandler.Instance.OnRewardedVideoAdShowFailed -= OnVideoFailed;
            HeyzapHandler.Instance.OnRewardedVideoAdShow -= OnStartCallback;
            // Starts loading the next video so VideoAdavailable can report true for a later
            // request.
            HeyzapHandler.Instance.PreloadRewardedVideoAd();
            AudioListener.volume = 1;


        }

        static void OnVideoFailed(string name)
        {
            if (failedCallback != null)
                failedCallback();

            callBack = null;
            failedCallback = null;
            startCallback = null;

            HeyzapHandler.Instance.OnRewardedVideoAdShowFailed -= OnVideoFailed;
            HeyzapHandler.Instance.OnRewardedVideoAdResultComplete -= OnVideoCompleted;
            HeyzapHandler.Instance.OnRewardedVideoAdShow -= OnStartCallback;
            HeyzapHandler.Instance.PreloadRewardedVideoAd();
            AudioListener.volume = 1;


        }


        public static bool VideoAdavailable()
        {
            // Without a HeyzapHandler instance the method returns false instead of dereferencing
            // null.
            if (HeyzapHandler.Instance != null)
            {
                return HeyzapHandler.Instance.IsRewardedVideoAvailable();

            }
            else
            {

                return false;
            }
        }


    }

}
