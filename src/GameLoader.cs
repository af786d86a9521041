/*
 * Shows the loading screen while the game scene (build index 1) loads in the background. DoLoad
 * holds the scene's activation until loading reaches 0.9 and at least 1.5 s have passed, then
 * plays a jump and activates the scene 0.65 s later, which replaces this scene. Meanwhile
 * Interface animates the dots of the "LOADING" text, and taps make the Spine character jump, with
 * isJumping preventing overlapping jumps. Start also initializes the IronSource ad SDK with the
 * serialized key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class GameLoader : MonoBehaviour
{
    public static GameLoader Instance;
    public SkeletonGraphic momo;

    [SerializeField]
    private string apiKey = "";


    [SerializeField]
    private GameObject obj;

    [SerializeField]
    private Animator ani;
    [SerializeField]
    private Text text;


    private Scene game;
    private Scene loading;

    private bool isJumping;

    private bool isUnloaded;

    private void Start()
    {
        Instance = this;
        isUnloaded = false;
        obj.SetActive(true);
        loading = SceneManager.GetActiveScene();
        LoadScene();
        StartCoroutine(Interface());


        IronSource.Agent.init(apiKey);
        IronSource.Agent.setAdaptersDebug(true);
        IronSource.Agent.validateIntegration();
    }

    public void Walk()
    {
        // Track 0 is shared by Walk, Jump and Idle, so each call replaces the animation that is
        // playing.
        momo.AnimationState.SetAnimation(0, "animation", true);
    }


    public void Jump()
    {
        if (isJumping)
        {
            return;
        }
        // The flag stays set for the 0.5 s jump, so taps and DoLoad cannot restart it
        // mid-animation.
        isJumping = true;
        StartCoroutine(Jumping());
    }


    IEnumerator Jumping()
    {
        momo.AnimationState.SetAnimation(0, "jump", false);

        yield return new WaitForSeconds(0.5f);

        Idle();
        isJumping = false;
    }


    public void Idle()
    {
        momo.AnimationState.SetAnimation(0, "wait", true);
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !isJumping)
        {
            Jump();
        }
    }

    public void LoadScene()
    {
        StartCoroutine(DoLoad());
    }



    /// <summary>
    /// Cycles through the six texts at 0.15 s each, a 0.9 s loop, for as long as the component is
    /// enabled.
    /// </summary>
    IEnumerator Interface()
    {
        while (this.enabled)
        {
            text.text = "LOADING";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING.";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING..";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING...";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING..";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING.";
            yield return new WaitForSeconds(0.15f);
        }
    }


    IEnumerator DoLoad()
    {
        Scene loading = SceneManager.GetSceneAt(0);

        // Activation is held back, so Unity's reported progress stops at 0.9 until Load allows it.
        AsyncOperation async = SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
        game = SceneManager.GetSceneAt(1);
        async.allowSceneActivation = false;

        SceneManager.SetActiveScene(loading);

        float timer = 0;
        while (async.progress < 0.9f)
        {
            // The timer adds each frame's time, so the 1.5 s minimum holds at any frame rate.
            timer += Time.deltaTime;
            yield return null;
        }

        // Enforces a minimum total wait of 1.5 s, counting the time already spent loading.
        while (timer < 1.5f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        Jump();
        yield return new WaitForSeconds(0.65f);

        Load(async);


    }

    public void Unload()
    {
        isUnloaded = true;
    }

    public void Load(AsyncOperation async)
    {
        async.allowSceneActivation = true;
    }
}
