using UnityEngine;

/// <summary>
/// Plays sound effects from Resources; instance points to the last one woken.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    private void Awake()
    {
        instance = this;
    }

    // SFX
    public void PlaySFX(string _path, GameObject _source)
    {
        AudioSource.PlayClipAtPoint(Resources.Load(_path) as AudioClip, _source.transform.position);
    }
}
