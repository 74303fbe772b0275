using UnityEngine;

/// <summary>
/// The city's sounds, driven by the "Audio" message carrying an Audio value and a string.
/// </summary>
public class CityAudio : MonoBehaviour
{
    public enum Audio
    {
        PurchaseNeighborhood
    }

    void Awake()
    {
        Messenger<Audio, string>.AddListener("Audio", OnPlay);

        AudioManager.instance.AddAudioSource(gameObject, "UI", false);
    }

    void OnDestroy()
    {
        Messenger<Audio, string>.RemoveListener("Audio", OnPlay);
    }

    void OnPlay(Audio audio, string data)
    {
        switch (audio)
        {
            case Audio.PurchaseNeighborhood:
                AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_neighborhood_purchased", 1);
                break;
        }
    }
}
