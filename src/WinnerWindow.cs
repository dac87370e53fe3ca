/*
 * Shows a winner overlay whose object Awake stores in a static field and then hides. Each enable
 * resets it to transparent with the text hidden, waits one second to play the loaded sound, then
 * waits one more to show the text over a half-opaque backdrop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class WinnerWindow : MonoBehaviour
{
    public static GameObject myWinner;
    static AudioSource audioSource;
    static AudioClip sound;
    GameObject WinnerText;
    bool firsttime = true;
    

    void Awake()
    {
        myWinner = this.gameObject;
        WinnerText = HelperOblatraMenu.FindInChildren(this.gameObject, "WinnerText");
        audioSource = this.gameObject.AddComponent<AudioSource>();
        sound = Resources.Load("correct_answer") as AudioClip;
        // Deactivating here means OnEnable, not Awake, runs the reveal each time the object is
        // shown again.
        this.gameObject.SetActiveRecursively(false);
    }

    void OnEnable()
    {
        gameObject.renderer.material.color = new Color(0f, 0f, 0f, 0f);
        WinnerText.SetActiveRecursively(false);
        StartCoroutine("DoWinnerSetting");
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame while active, so a release loads "home" even partway through the
        // reveal.
        if (Input.GetMouseButtonUp(0))
        {
            Application.LoadLevel("home");
        }
    }

    IEnumerator DoWinnerSetting()
    {
        yield return new WaitForSeconds(1f);
        audioSource.clip = sound;
        audioSource.Play();
        yield return new WaitForSeconds(1f);
        WinnerText.SetActiveRecursively(true);
        gameObject.renderer.material.color = new Color(0f, 0f, 0f, 0.5f);
    }
}
