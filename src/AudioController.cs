/*
 * Plays the clip set at an action's index one second after that action's event, whether it
 * switched on or off.
 */
using Jam.Game;
using UnityEngine;

public class AudioController : ActionListener
{
    [SerializeField] private AudioClip[] _AudioClips;

    private AudioClip _Clip;

    protected override void OnAction(Jam.Enumerators.EAction action, bool enabled)
    {
        AudioClip clip = _AudioClips[(int)action];

        if (clip  == null)
        {
            return;
        }

        _Clip = clip;
        Invoke("PlaySound", 1.0f);
    }

    private void PlaySound()
    {
        // Overlapping calls share one clip slot, so the first callback plays the latest clip and
        // clears it, and later callbacks stop here.
        if (_Clip == null)
        {
            return;
        }

        AudioManager.instance.PlaySound(_Clip);

        _Clip = null;
    }
}
