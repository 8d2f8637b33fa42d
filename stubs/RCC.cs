// Plain stand-in for the car-physics kit (RCC): the members the game calls only.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public Transform COM;
    public bool highBeamHeadLightsOn;

    // km/h from the Rigidbody on this object; 0 while it is kinematic.
    public float speed
    {
        get
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            return rb && !rb.isKinematic ? rb.velocity.magnitude * 3.6f : 0f;
        }
    }
}

public class RCC_UIDashboardDisplay : MonoBehaviour
{
    public UnityEngine.UI.Text overTakeTxt;
}

public class RCC_CreateAudioSource
{
    // minDistance and maxDistance are 3-D sound settings with nothing to hold them here.
    public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance,
        float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        GameObject child = new GameObject(audioName);
        child.transform.position = go.transform.position;
        child.transform.SetParent(go.transform);
        AudioSource source = child.AddComponent<AudioSource>();
        source.clip = audioClip;
        source.volume = volume;
        source.loop = loop;
        if (playNow) source.Play();
        if (destroyAfterFinished) Object.Destroy(child, audioClip.length);
        return source;
    }
}

public class RCC_Settings : ScriptableObject
{
    static RCC_Settings instance;
    public static RCC_Settings Instance
    {
        get { return instance ? instance : (instance = CreateInstance<RCC_Settings>()); }
    }

    public float UIButtonSensitivity = 3f, UIButtonGravity = 5f;
}
