/*
 * Fades a full-screen black overlay in when the scene starts and out before leaving it. Start runs
 * FadeIn, which pauses Time.timeScale, can hold the screen black with a pulsing loading text until
 * SceneReady is called, then clears the overlay and restores time. ChangeScene, SimpleFadeScene
 * and ReloadScene fade to black over one unscaled second and then load a scene. Every fade reads
 * its alpha from fadeAnimCurve.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CSSceneLoader : MonoBehaviour
{
    [Header("Text")]
    [SerializeField]
    protected TMP_Text loadingTextBox;

    [Header("Background")]
    [SerializeField]
    protected GameObject imageGameObject;
    [SerializeField]
    protected Image imgToFade;
    [SerializeField]
    protected AnimationCurve fadeAnimCurve = new AnimationCurve();
    protected bool fadeComplete;
    public bool FadeComplete
    {
        get { return fadeComplete; }
    }
    /// <summary>
    /// When set, FadeIn keeps the screen black and the loading text shown until SceneReady is
    /// called from outside.
    /// </summary>
    [SerializeField]
    protected bool waitForSceneReady;
    protected bool sceneReady;

    void Start()
    {
        //do initial setup
        fadeComplete = false;
        sceneReady = false;
        imageGameObject.SetActive(true);
        if (waitForSceneReady)
            loadingTextBox.gameObject.SetActive(true);
        else
            loadingTextBox.gameObject.SetActive(false);
        StartCoroutine(FadeIn());
    }

    public void SceneReady()
    {
        sceneReady = true;
    }

    public void ChangeScene(string scene)
    {
        imageGameObject.SetActive(true);
        // StartCoroutine runs LoadNewScene up to its first yield inside this call, so this opaque
        // alpha is replaced by the curve's first sampled value before the frame is drawn.
        imgToFade.color = new Color(0f, 0f, 0f, 1f);
        loadingTextBox.gameObject.SetActive(true);
        StartCoroutine(LoadNewScene(scene));
    }

    private IEnumerator LoadNewScene(string scene)
    {
        //fade out
        float timer = 0f;
        // The timer climbs from 0 past 1 on unscaled time, so the fade lasts about one second even
        // with timeScale at 0 and plays the curve from its start to its end.
        while (timer < 1f)
        {
            timer += Time.unscaledDeltaTime;
            float tempVal = fadeAnimCurve.Evaluate(timer);
            imgToFade.color = new Color(0f, 0f, 0f, tempVal);
            yield return null;
        }
        //load scene
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        // PingPong on unscaled time swings the text alpha between 0 and 0.5 once a second; at 0.75
        // seconds it gives 0.25, and the same formula in FadeIn keeps both pulses in step.
        while (!async.isDone)
        {
            //change the colour of the loading language to show that the game has not crashed and is in fact loading
            loadingTextBox.color = new Color(loadingTextBox.color.r, loadingTextBox.color.g, loadingTextBox.color.b,
                Mathf.PingPong(Time.unscaledTime, 0.5f));
            yield return null;
        }
        //fade in, attached to new scene
    }

    private IEnumerator FadeIn()
    {
        // With timeScale at 0, scaled gameplay stays frozen while this runs; the loop counts with
        // unscaledDeltaTime because scaled delta time would stay 0 and never end it.
        Debug.Log("Start fade in, pause time scale");
        //set image to black
        Time.timeScale = 0f;
        imgToFade.color = new Color(0f, 0f, 0f, 1f);
        imgToFade.gameObject.SetActive(true);
        //wait a sec
        float fadeInTimer = 1f;
        while (fadeInTimer > 0f)
        {
            // While waiting, the timer is not reduced, so the screen stays fully black and the
            // one-second fade only begins after SceneReady; continue skips the fade code for that
            // frame.
            if (waitForSceneReady && !sceneReady)
            {
                #region code to run loading flash
                //synced with the same flash used during scene loading time
                loadingTextBox.color = new Color(loadingTextBox.color.r, loadingTextBox.color.g, loadingTextBox.color.b,
                    Mathf.PingPong(Time.unscaledTime, 0.5f));
                yield return null;
                continue;
                #endregion
            }
            //run fade in
            fadeInTimer -= Time.unscaledDeltaTime;
            // The curve is sampled backwards from 1 toward 0, so the fade in is the fade out
            // played in reverse.
            float tempVal = fadeAnimCurve.Evaluate(fadeInTimer);
            imgToFade.color = new Color(0f, 0f, 0f, tempVal);
            yield return null;
        }
        Debug.Log("fade in has finished");
        Time.timeScale = 1f;
        fadeComplete = true;
        imgToFade.gameObject.SetActive(false);
        loadingTextBox.gameObject.SetActive(false);
    }

    public void SimpleFadeScene(string scene)
    {
        imageGameObject.SetActive(true);
        imgToFade.color = new Color(0f, 0f, 0f, 1f);
        StartCoroutine(FadeOut(scene));
        Debug.Log("Simple Fade to scene: " + scene);
    }

    private IEnumerator FadeOut(string scene)
    {
        //fade out
        float timer = 0f;
        while (timer < 1f)
        {
            timer += Time.unscaledDeltaTime;
            float tempVal = fadeAnimCurve.Evaluate(timer);
            imgToFade.color = new Color(0f, 0f, 0f, tempVal);
            // Yielding 0 waits one frame, like yield return null; LoadScene then switches scenes
            // with no progress loop.
            yield return 0;
        }
        SceneManager.LoadScene(scene);
    }

    public void ReloadScene()
    {
        imageGameObject.SetActive(true);
        imgToFade.color = new Color(0f, 0f, 0f, 1f);
        StartCoroutine(ReloadSceneFade());
    }

    private IEnumerator ReloadSceneFade()
    {
        //fade out
        float timer = 0f;
        while (timer < 1f)
        {
            timer += Time.unscaledDeltaTime;
            float tempVal = fadeAnimCurve.Evaluate(timer);
            imgToFade.color = new Color(0f, 0f, 0f, tempVal);
            yield return 0;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void QuitGame()
    {
        Debug.Log("Quiting application");
        Application.Quit();
    }
}
