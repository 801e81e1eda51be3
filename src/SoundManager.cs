/*
 * Central audio controller reached through instance. One-shot effects play unless SoundMuted is
 * set, while the alarm ignores that flag. The three music tracks are exclusive because each Play
 * method stops them all first. The mute toggles write the choice to Account, save it, and reapply
 * it through SetMusic.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public bool MusicMuted;
    /// <summary>
    /// Checked by the one-shot Play methods. SetMusic does not change it; Account's flags reach the
    /// sources only through each source's mute property.
    /// </summary>
    public bool SoundMuted = false;

    public AudioSource MenuMusic;
    public AudioSource ActionMusic;
    public AudioSource SneakMusic;
    public AudioSource[] fx;
    public AudioSource lootPickup;
    public AudioSource death;
    public AudioSource Alarm;
    public AudioSource buySound;
    #region Init
    public void Init()
    {
        instance = this;
        // Applies the saved mute settings right after registering, provided Account exists by
        // then.
        SetMusic();
    }

    public void PlayBuySound()
    {
        if (SoundMuted)
            return;
        buySound.Play();
    }

    public void PlayLootpickup()
    {
        if (SoundMuted)
            return;
        lootPickup.Play();
    }

    public void PlayDeath()
    {
        if (SoundMuted)
            return;
        death.Play();
    }

    public void PlayAlarm()
    {
        Alarm.Play();
    }

    public void StopAlarm()
    {
        Alarm.Stop();
    }

    #endregion
    /// <summary>
    /// Applies the saved mute flags from Account to all music and the fx array; does nothing while
    /// Account.instance is null.
    /// </summary>
    public void SetMusic()
    {
        if (Account.instance == null)
            return;



        // Muting leaves the tracks playing silently, so unmuting resumes them at their current
        // position.
        MenuMusic.mute = Account.instance.MuteMusic;
        ActionMusic.mute = Account.instance.MuteMusic;
        SneakMusic.mute = Account.instance.MuteMusic;



        foreach (AudioSource audio in fx)
        {
            audio.mute = Account.instance.MuteSound;
        }
    }

    public void StopAllMusic()
    {
        MenuMusic.Stop();
        ActionMusic.Stop();
        SneakMusic.Stop();
    }
    public void PlayMenu()
    {
        StopAllMusic();
        MenuMusic.Play();
    }
    public void PlayAction()
    {
        StopAllMusic();
        ActionMusic.Play();
    }

    public void PlaySneak()
    {
        StopAllMusic();
        SneakMusic.Play();
    }

    public void PlayMusic()
    {
        // The flag is saved before SetMusic reapplies it to the sources.
        Account.instance.MuteMusic = false;
        Account.instance.Save();
        SetMusic();
    }
    public void StopMusic()
    {
        Account.instance.MuteMusic = true;
        Account.instance.Save();
        SetMusic();
    }

    public void UnMuteSound()
    {
        Account.instance.MuteSound = false;
        Account.instance.Save();
        SetMusic();
    }

    public void MuteSound()
    {
        Account.instance.MuteSound = true;
        Account.instance.Save();
        SetMusic();
    }
}
