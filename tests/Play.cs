using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as the engine's scripts do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>
    /// A new player's scene, past the logo video.
    /// </summary>
    public static Scene Started()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        MobileAds.Fill = true;
        MobileAds.Shown.Clear();
        Scene scene = Scene.Build();
        scene.Wait(2.1f);
        return scene;
    }
}
