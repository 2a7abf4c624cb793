/*
 * Keeps one music player alive across scene loads and lets other scripts switch its AudioSource
 * between a happy clip and a sad clip.
 */
using UnityEngine;

public class DontDestroyOnloadScript : MonoBehaviour
{
    private AudioSource audioSource;
    private static DontDestroyOnloadScript _instance;
    public AudioClip happyClip;
    public AudioClip sadClip;

    private void Awake()
    {
        // The first instance is kept as the shared one, and any later copy destroys its own object
        // so that only one track plays.
        if (!_instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);

        audioSource = GetComponent<AudioSource>();
    }
    // Start is called before the first frame update
    void Start()
    {
        PlayHappy();
    }

    public void PlayHappy()
    {
        audioSource.clip = happyClip;
        audioSource.Play();
    }

    public void PlaySad()
    {
        audioSource.clip = sadClip;
        audioSource.Play();
    }
}
