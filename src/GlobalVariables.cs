/*
 * Holds game-wide state in static fields that any script can read or set without a reference.
 * Start resets the per-run values, and the class also offers a linear range-mapping helper and
 * tag-based audio setters.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GlobalVariables : MonoBehaviour {

	public static float AIVechileSpeed = 10.0f;
	public static float MusicVolume = 1.0f;
	public static float SoundVolume = 1.0f;
	public static e_INSTRUCTION_STATE mInsState;
	public static GameStates GameState;
	
	public static int NoofLives = 3;
	public static float DistanceTravelled;
	public static float KilometerPerHour;
	public static float GainedPoints;
	public static float FinalPoints;
	
	public static int ControlIndex;
	public static bool IsAccelerationPress;
	public static bool IsBreakPress;
	public static bool DisableAcceleration;
	public static bool IsBoosterEnable;
	
	public static int MaxDistance = 230;
	public static int TapIndex;
	public static bool isBoosterOnRoad;
	public static float BoosterValue;
	
	public static float navigationTime = 0.25f;
	public static string sSceneToBeLoaded = "MenuPage";
	public static bool isBackNavigation = true;
	public static string addCoinsFirstTime = "addCoinsFirstTime";
	

	// Use this for initialization
	void Start () 
	{
		// Start overwrites the field initializers each time an instance starts: speed becomes 11
		// rather than 10, and lives go back to 3.
		GameState = GameStates.Ready;
		AIVechileSpeed = 11.0f;
		KilometerPerHour = 0.0f;
		DistanceTravelled = 0.0f;
		GainedPoints = 0.0f;
		FinalPoints = 0.0f;
		NoofLives = 3;
	}
	
	
	public static int iMenuEnableIndex;
	public static bool isMultiPlayerMode;
	
	/// <summary>
	/// Maps z linearly from the range x..y onto i..j. For example, x=0, y=10, z=5, i=100 and j=200
	/// give a scale of 10 and a result of 150.
	/// </summary>
	public static float MapK(float x , float y, float z, float i, float j)
	{
        float Scale = (j - i) / (y - x);
        float answer = ((z - x) * Scale) + i;
		return answer;
	}
	
	//Sound Code
	public static void SetVolumeTo(string tagName, float volume)
	{
		// Only active objects with the tag are found, and objects without an AudioSource are
		// skipped.
		GameObject[] taggedGameObjects = GameObject.FindGameObjectsWithTag (tagName);
		
		foreach (GameObject taggedGameObject in taggedGameObjects)
		{
			if (taggedGameObject.GetComponent<AudioSource>())
			{
				taggedGameObject.GetComponent<AudioSource>().volume = volume;
			}
		}
	}
	
	/// <summary>
	/// Uses the same lookup as SetVolumeTo but sets mute, so each stored volume is left unchanged.
	/// </summary>
	public static void MuteAS(string tagName, bool mute)
	{
		GameObject[] taggedGameObjects = GameObject.FindGameObjectsWithTag (tagName);
		
		foreach (GameObject taggedGameObject in taggedGameObjects)
		{
			if (taggedGameObject.GetComponent<AudioSource>())
			{
				taggedGameObject.GetComponent<AudioSource>().mute = mute;
			}
		}
	}
}
