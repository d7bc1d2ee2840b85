/*
 * Loads the scene named by the static LoadScene asynchronously as soon as this object starts. It
 * fills an image from 0 to 100 percent, one point per frame, and lets the new scene activate only
 * once the bar is full. LoadScene must be assigned before this object starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public Image LoaingImage;
    public static string LoadScene;
    private void Start()
    {
        LoadGame(LoadScene);
    }
    public void LoadGame(string Scene)
    {
        StartCoroutine(StartLoadingGame(Scene));
    }
    IEnumerator StartLoadingGame(string scene)
    {
        int displayProgress = 0, toProgress = 0;
        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        // While activation is held back, Unity's progress stops at 0.9, which ends the loop below.
        // For example, progress 0.45 gives toProgress 45, and the bar climbs to it one percent per
        // frame.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        // The last stretch is filled by the display alone, so finishing still takes one frame for
        // each remaining percent.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }

        op.allowSceneActivation = true;
    }

    void SetLoadingPercentage(int DisplayProgress)
    {
        // Maps 0–100 onto fillAmount 0–1, so 37 gives 0.37.
        LoaingImage.fillAmount = DisplayProgress*0.01f; 
    }

}
