// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched; Show prints that the
// ad plays, tells the listeners that it started, and a second of game time later that it finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        static bool initialized;
        static string playing;
        static float playedFor;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }
        public static void AddListener(IUnityAdsListener listener) { listeners.Add(listener); }
        public static void RemoveListener(IUnityAdsListener listener) { listeners.Remove(listener); }
        /// <summary>
        /// In this stub any placement is ready once Initialize has run. The Unity Ads SDK reports
        /// readiness for each placement separately.
        /// </summary>
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId)
        {
            Console.WriteLine("[ad] " + placementId + " plays");
            playing = placementId;
            playedFor = 0;
            foreach (IUnityAdsListener l in listeners.ToArray()) l.OnUnityAdsDidStart(placementId);
        }

        internal static void Step(float deltaTime)
        {
            if (playing == null || (playedFor += deltaTime) < 1 - 1e-4f)
                return;
            string placementId = playing;
            playing = null;
            Console.WriteLine("[ad] " + placementId + " finished");
            foreach (IUnityAdsListener l in listeners.ToArray()) l.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
        }
    }
}
