using UnityEngine;

public enum BgmEnum
{
    room,
    assessment,
}

public enum SeEnum
{
    Select,
    Cancel,
    ReelStart,
    Good,
    Bad,
    VeryGood,
}

/// <summary>
/// Plays the music and the sound effects; sits on the UserDataManager object.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    [SerializeField] private AudioSource bgmSource_ = null;
    [SerializeField] private AudioSource seSource_ = null;
    // BgmEnum順
    [SerializeField] private AudioClip[] bgmList_ = null;
    // SeEnum順, then the scenario's further effects (TextTable se_id - 1)
    [SerializeField] private AudioClip[] seList_ = null;

    /// <summary>
    /// The music already playing is not restarted.
    /// </summary>
    public void PlayBgm(BgmEnum bgm)
    {
        AudioClip clip = bgmList_[(int)bgm];
        if (bgmSource_.clip == clip)
        {
            return;
        }

        bgmSource_.clip = clip;
        bgmSource_.Play();
    }

    public void PlaySe(SeEnum se)
    {
        PlaySe((int)se);
    }

    public void PlaySe(int id)
    {
        seSource_.PlayOneShot(seList_[id]);
    }
}
