using UnityEngine;

public class playMusic : MonoBehaviour
{
    private AudioSource fxSound;
    public AudioClip backMusic;
      
    // Start is called before the first frame update
    void Start()
    {
        
        fxSound = GetComponent<AudioSource>();
        // Plays the clip already assigned to this object's AudioSource component.
        fxSound.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
