/*
 * Shows the end-of-game text that GameRuleScript requests. A win also plays this object's audio
 * clip, while a loss only changes the text.
 */
using UnityEngine;
using TMPro;

public class NotificationScript : MonoBehaviour
{
    public TextMeshProUGUI textComponent;
    private AudioSource audioSource;

    void Start()
    {
        
    }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Lose()
    {
        textComponent.text = "YOU LOSE";
    }

    public void Win()
    {
        textComponent.text = "YOU WIN";
        audioSource.Play();
    }
}
