/*
 * Plays showroom sounds for the "GarageAudio" message, which carries an Audio value and a string.
 * Awake registers the handler and two named sources on this object. Rotation starts or stops the
 * rotation clip on the "UI" source, and Music starts the showroom loop.
 */
using UnityEngine;

public class GarageAudio : MonoBehaviour
{
    public enum Audio
    {
        Rotation,
        Music
    }

    void Awake()
    {
        Messenger<Audio, string>.AddListener("GarageAudio", OnPlay);

        AudioManager.instance.AddAudioSource(gameObject, "Music_in_Game", false);
        AudioManager.instance.AddAudioSource(gameObject, "UI"           , false);
    }

    void OnDestroy()
    {
        Messenger<Audio, string>.RemoveListener("GarageAudio", OnPlay);
    }

    void OnPlay(Audio audio, string data)
    {
        switch(audio)
        {
            case Audio.Rotation :
                // Only the exact value "Stop" stops the clip. Any other value, null included,
                // calls Play again without first checking whether the clip is already playing.
                if(data == "Stop")
                    AudioManager.instance.Stop(gameObject, "UI");
                else
                    AudioManager.instance.Play(gameObject, "UI", "Sfx_vehicle_rotation", 1, false, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            break;
            case Audio.Music :
                AudioManager.instance.Play(gameObject, "Music_in_Game" , "Sfx_Music_showroom_loop" , 0.4f, true, 1.0f, false, 1, 500, 128, AudioRolloffMode.Linear, false);
            break;
        }
    }

}
