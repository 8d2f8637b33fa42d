/*
 * Holds the game's tuning values, reward rates and audio and effect assets in one
 * ScriptableObject. Instance loads it from Resources on the first read and caches it; if no asset
 * of this type is at that path, the as-cast leaves it null and every later read tries the load
 * again.
 */
using UnityEngine;

/// <summary>
/// The game's settings, loaded once from Resources "HR_HighwayRacerProperties".
/// </summary>
public class HR_HighwayRacerProperties : ScriptableObject
{
    static HR_HighwayRacerProperties instance;

    public static HR_HighwayRacerProperties Instance
    {
        get
        {
            if (instance == null)
                instance = Resources.Load("HR_HighwayRacerProperties") as HR_HighwayRacerProperties;
            return instance;
        }
    }

    public int _minimumSpeedForGainScore = 80;
    public int _minimumSpeedForHighSpeed = 100;
    public int _minimumCollisionForGameOver = 20;

    // Traffic cars sit on layer 8.
    public LayerMask trafficCarsLayer = 1 << 8;

    public int _totalDistanceMoneyMP = 100;
    public int _totalNearMissMoneyMP = 25;
    public int _totalOverspeedMoneyMP = 10;
    public int _totalOppositeDirectionMP = 15;

    public bool _1MMoneyForTesting = false;

    public AudioClip nearMissAudioClip;
    public AudioClip[] gameplayClips;
    public AudioClip[] mainMenuClips;
    public GameObject explosionEffect;
}
