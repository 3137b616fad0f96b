/*
 * Plays sound effects by id. Callers reach the component through the static instance that Awake
 * sets. PlaySound scans Sounds in list order for the first entry with the requested id, sets the
 * pitch on the shared AudioSource and plays that clip as a one-shot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the game's sound effects by id through one AudioSource. Mixer carries the volume settings.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public enum AUDIO_ID
    {
        AWAKEN,
        BUTTON_TAP,
        CARD_DISCOVERED,
        CARD_FLIP,
        CARD_REWARD_SPAWNED,
        COMBAT_RAIL_REACHED,
        COMBO,
        COMBO_GAINED,
        DEFEAT,
        ENEMY_DEAD,
        ENEMY_HIT,
        FORTUNE_ROLLED,
        GOGOGO,
        MONSTER_COMBO,
        PACKOPEN_EXPLOSION,
        PACKOPEN_SPINNING,
        PARTICLE_HIT,
        POWER_UP,
        RANK_UP,
        RARITY_UP,
        RATE_ME_SHOWN,
        SECTION_OVER,
        SECTION_SHOW,
        SLOT_TICK,
        SPELL_READY,
        STAR_GAINED,
        STAR_GAINED_SMALL,
        VICTORY
    }

    [Serializable]
    public class Sound
    {
        public AUDIO_ID AudioId;
        public AudioClip Clip;
    }

    public AudioMixer Mixer;
    public AudioSource SoundSource;
    /// <summary>
    /// The search stops at the first match, so if an id appears twice only its first entry ever
    /// plays.
    /// </summary>
    public List<Sound> Sounds = new List<Sound>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// An id with no clip assigned plays nothing.
    /// </summary>
    public void PlaySound(AUDIO_ID audioId, float pitch = 1f)
    {
        foreach (Sound sound in Sounds)
        {
            if (sound.AudioId == audioId)
            {
                // Every call sets the pitch before it plays, so the default of 1 restores normal
                // pitch after a pitched call. For example, a pitch of 2 plays the clip twice as
                // fast and higher.
                SoundSource.pitch = pitch;
                SoundSource.PlayOneShot(sound.Clip);
                return;
            }
        }
    }
}
