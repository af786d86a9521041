/*
 * Runs the in-game HUD for one level at a time: SetUp fills in the mode name, the padded level
 * number and the theme colours, and chooses between the challenge-mode slider and the hint/skip
 * buttons. Gameplay code then calls one of the three SetRequirement methods to refresh the
 * counters, which briefly grow and shrink when their text changes. The shared canPress flag blocks
 * Back, Retry and the hint/skip panels while the view is scrolling, moving or showing a result.
 * MoveCamera, SetCamera and the slider callbacks move the camera over the level map. Show and Hide
 * slide the whole panel in and out, and Clean resets per-level state between levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameUI : MonoBehaviour, ICleanable
{
    [Header("TEXT")]
    [SerializeField] Text totalSliceText;
    [SerializeField] Text totalStarText;
    [SerializeField] Text totalMassText;

    [Header("BUTTON")]
    [SerializeField] Image hintButtonPanel;
    [SerializeField] Image skipButtonPanel;
    [SerializeField] Image amountHintImage;
    [SerializeField] Image amountSkipImage;
    [SerializeField] Sprite buttonEmptySprite;
    [SerializeField] Sprite buttonDefaultSprite;
    [SerializeField] Sprite starSprite;
    [SerializeField] Sprite candySprite;
    [SerializeField] Sprite boxSprite;
    [SerializeField] Sprite heartSprite;

    [Header("SLIDE/CUT TEXT")]
    [SerializeField] Text hintButtonText;
    [SerializeField] Text skipButtonText;
    [SerializeField] Text currentLevelText;
    [SerializeField] Text sliceModeText;
    [SerializeField] Text modeNameText;


    [Header("HINT")]
    public HintPanel_Stuck hintPanel_Stuck;
    public HintPanel hintPanel;
    public SkipPanel skipPanel;

    private Transform _transform;
    [SerializeField] Transform bottomPanel;

    [SerializeField] Transform sliceTextTransform;
    [SerializeField] Animator sliceTextAni;

    public ResultPanel result;

    public bool canPress = true;
    [SerializeField] GameObject hintAmountPanel;
    [SerializeField] GameObject skipAmountPanel;

    public Transform startPosPointer;
    public Transform endPosPointer;

    public Transform wormPos;
    [SerializeField] Animator wormAni;
    int retryCount = 0;

    /// <summary>
    /// Recorded only when a slice limit applies, so MaxWarning can pass the latest pair to the
    /// message panel.
    /// </summary>
    [HideInInspector] public int currentCut;
    [HideInInspector] public int maxCut;

    /// <summary>
    /// toPos/toScale give the enlarged pose of the slice text while it is emphasised;
    /// defPos/defScale give its rest pose, captured in Awake and again on the first Clean.
    /// </summary>
    Vector3 toPos;
    Vector3 toScale;
    Vector3 defPos;
    Vector3 defScale;

    [SerializeField]
    [Header("Chapter 3")]
    GameObject skipAndHintHolder;
    [SerializeField]
    GameObject hintHolder;

    /// <summary>
    /// A y of -1 means no start height has been stored yet. Hide puts it back to -1, so the first
    /// challenge-mode SetUp after a hide scrolls from the map top and then stores the first hint's
    /// height for later SetUps.
    /// </summary>
    [SerializeField] Vector3 initMapPosition = new Vector3(0,-1f);

    [SerializeField] Slider scroller;
    [SerializeField] Image[] scrollerImages;


    private void Awake()
    {
        // Replaces any Animator assigned in the inspector with the one on wormPos.
        wormAni = wormPos.GetComponent<Animator>();

        toPos = new Vector3(-30.3f, 96.6f, 0);
        toScale = new Vector3(1.5f, 1.5f, 1f);

        // Captured before any animation has run, so it is the pose that ShowingMaxSlice and the
        // counter updates snap back to.
        defPos = sliceTextTransform.localPosition;
        defScale = sliceTextTransform.localScale;

        // The camera is moved through this cached transform of the shake singleton.
        camera = CameraShake.Instance.transform;
    }

    public void SetUp(LevelData levelData)
    {
        this.levelData = levelData;

        // A coroutine started on this object stops when the object is deactivated, so a move cut
        // off by Hide could leave isMovingCamera true; clearing it here lets the next MoveCamera
        // run.
        isMovingCamera = false;
        if (levelData.mode.Equals(GameMode.challenge))
        {
            isUsingScroller = true;

        } else
        {
            isUsingScroller = false;
        }
        // The mode's enum value is used as an index into the chapter-name array.
        modeNameText.text = Controller.chapterNames[(int)levelData.mode];

        int level = levelData.level;
        // Both pointers get the chapter theme colour; the chapter index is (level - 1) / levels
        // per chapter, so with 20 levels per chapter level 20 gives 0 and level 21 gives 1.
        endPosPointer.GetComponent<SpriteRenderer>().color = startPosPointer.GetComponent<SpriteRenderer>().color = Controller.Instance.GetThemeColor((level - 1) / Controller.GetTotalLevelPerChapter(levelData.mode), levelData.mode);

        // Pads the number to three digits with coloured rich-text zeros: 7 becomes 00 + 7, 42
        // becomes 0 + 42, and 100 or more gets no padding.
        currentLevelText.text = "";
        if (level < 10)
        {
            currentLevelText.text += "<color=#878787>00</color>";
        }
        else if (level < 100)
        {
            currentLevelText.text += "<color=#878787>0</color>";
        }
        currentLevelText.text += level;

        // The hint holder is reset for every mode and only offset below when challenge mode hides
        // the combined skip-and-hint holder.
        hintHolder.transform.localPosition = new Vector3(0f, 0f);
        if (levelData.mode.Equals(GameMode.challenge))
        {
            scroller.gameObject.SetActive(true);
            scroller.value = 0f;
            skipAndHintHolder.SetActive(false);
            hintHolder.transform.localPosition = new Vector3(86.2f, 0f);

            if(initMapPosition.y == -1f)
            {
                StartCoroutine(MoveCamera(new Vector3(0f, GameController.Instance.levelGenerator.selectedLevelMap.mapSize), 0.01f, true));
                initMapPosition.y = GameController.Instance.levelGenerator.selectedLevelMap.GetFirstHintPosition().y;
            }
            else
            {
                StartCoroutine(MoveCamera(new Vector3(0f, initMapPosition.y), 0.01f, true));
            }

            
        }
        else
        {
            scroller.gameObject.SetActive(false);
            skipAndHintHolder.SetActive(true);
        }
        // The amount badges always take the chapter-0 theme colour of the mode, whatever the
        // level.
        amountHintImage.color = amountSkipImage.color = Controller.Instance.GetThemeColor(0,levelData.mode);

        // Snaps the camera to the bottom of the map at once; any MoveCamera started above only
        // starts moving after its 0.1 s wait.
        SetCamera(0f);

        canPress = true;
    }

    /// <summary>
    /// Maps a slider fraction to a height: rate 0.5 with mapSize 20 puts the camera at y = 10, and
    /// x is always set to 0.
    /// </summary>
    public void SetCamera(float rate)
    {
        camera.localPosition = new Vector3(0f, rate * GameController.Instance.levelGenerator.selectedLevelMap.mapSize) ;
        
    }

    /// <summary>
    /// Animated, skippable move at speed 0.3 that ends up back in canPress = true.
    /// </summary>
    public void SetCamera(Vector3 to)
    {
        
        StartCoroutine(MoveCamera(to, 0.3f, true));
    }

    /// <summary>
    /// Changes the slider value rather than the camera itself. The target becomes a fraction y /
    /// mapSize capped at 1, and each frame closes the fraction `speed` of the remaining gap until
    /// it is under 0.01. At 0.3 from 0 to 1 this gives 0.3, 0.51, 0.657 and so on. At 0.01 it takes
    /// about 458 frames, unless canSkip lets a mouse press stop it.
    /// </summary>
    IEnumerator MoveCamera(Vector3 toPos, float speed = 0.3f, bool canSkip = false)
    {
        
        yield return new WaitForSeconds(0.1f);
        // Checked after the wait, so if two moves start together the first to resume sets the flag
        // and the other exits.
        if (isMovingCamera)
        {
            yield break;
        }

        isMovingCamera = true;

        

        
        float to = Mathf.Min(toPos.y / GameController.Instance.levelGenerator.selectedLevelMap.mapSize, 1f);

        while (Mathf.Abs(scroller.value - to) > 0.01f)
        {
            scroller.value = Mathf.LerpUnclamped(scroller.value, to, speed);
            if (canSkip)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    break;
                }
            }
            yield return null;
        }

        

        // canPress is turned back on at the end even if it was on before the move started.
        isMovingCamera = false;
        canPress = true;
    }


    /// <summary>
    /// Called while the user drags the slider: presses are blocked, the camera follows the slider
    /// value directly, and the slider images become fully opaque at once.
    /// </summary>
    public void OnScroll()
    {
        canPress = false;
        isScrolling = true;
        SetCamera(scroller.value);

        for(int i = 0; i < scrollerImages.Length; i++)
        {
            scrollerImages[i].CrossFadeAlpha(1f, 0f, true);
        }
    }

    /// <summary>
    /// Fades the slider images to 0.4 alpha over 0.1 s, ignoring time scale, and allows presses
    /// again.
    /// </summary>
    public void OnNotScroll()
    {
        isScrolling = false;


        for (int i = 0; i < scrollerImages.Length; i++)
        {
            scrollerImages[i].CrossFadeAlpha(0.4f, 0.1f, true);
        }

        canPress = true;
    }

    /// <summary>
    /// Only x and y are taken from the inputs; both pointers are placed at local z = -5.
    /// </summary>
    public void UpdatePointer(Vector2 s, Vector2 e)
    {
        Vector3 start = new Vector3(s.x, s.y, -5f);
        Vector3 end = new Vector3(e.x, e.y, -5f);

        startPosPointer.localPosition = start;
        endPosPointer.localPosition = end;

        
    }

    /// <summary>
    /// Reads the stored counts from PrefInfo. Both labels are first reset to "0", and each amount
    /// badge is shown only when its count is nonzero.
    /// </summary>
    public void UpdateHintAndSkipInfo()
    {
        int hintAmount = PrefInfo.GetTotalHint();
        int skipAmount = PrefInfo.GetTotalSkip();

        hintButtonText.text = "0";
        skipButtonText.text = "0";

        if (hintAmount != 0)
        {
            hintAmountPanel.active = true;
            hintButtonText.text = "" + hintAmount;
        }
        else
        {
            hintAmountPanel.active = false;
        }

        if (skipAmount != 0)
        {
            skipAmountPanel.active = true;
            skipButtonText.text = "" + skipAmount;
        }
        else
        {
            skipAmountPanel.active = false;
        }
    }

    /// <summary>
    /// Counts MaxWarning calls; Clean and the third call set it back to 0.
    /// </summary>
    int countWarning;

    /// <summary>
    /// Each call pops the MAX label and gives a short camera shake. Every third call opens the
    /// message panel with the recorded cut counts.
    /// </summary>
    public void MaxWarning()
    {

        countWarning++;

        StartCoroutine(Poppop(sliceModeText.transform));
        CameraShake.Instance.Shake(0.05f, 0.08f);

        if (countWarning >= 3)
        {
            countWarning = 0;
            Controller.Instance.messagePanel.SetUp("", "", "...");
            Controller.Instance.messagePanel.MaxSliceTUt(currentCut,maxCut);
            Controller.Instance.messagePanel.Active();
            
            
        }
    }

    /// <summary>
    /// Runs at most once between resets of didShowMaxSlice, which happen in Hide and ShowResult.
    /// </summary>
    public void ShowMaxSlice()
    {
        if (didShowMaxSlice)
        {
            return;
        }

        didShowMaxSlice = true;
        
        StartCoroutine(ShowingMaxSlice());


    }

    /// <summary>
    /// After 0.5 s the slice text grows 30% of the gap per frame toward scale 1.5 and toPos until x
    /// scale is within 0.02, holds for 1 s, shrinks back at 40% per frame, then snaps to rest. If
    /// the rest x scale is already 1.48 or more, the growth loop is skipped.
    /// </summary>
    IEnumerator ShowingMaxSlice()
    {
        yield return new WaitForSeconds(0.5f);
        while (sliceTextTransform.localScale.x < toScale.x -0.02f)
        {
            sliceTextTransform.localScale = Vector3.Lerp(sliceTextTransform.localScale, toScale, 0.3f);
            sliceTextTransform.localPosition = Vector3.Lerp(sliceTextTransform.localPosition, toPos, 0.3f);

            yield return null;
        }

        float timer = 1f;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        while (sliceTextTransform.localScale.x > defScale.x + 0.02f)
        {
            sliceTextTransform.localScale = Vector3.Lerp(sliceTextTransform.localScale, defScale, 0.4f);
            sliceTextTransform.localPosition = Vector3.Lerp(sliceTextTransform.localPosition, defPos, 0.4f);

            yield return null;
        }

        sliceTextTransform.localPosition = defPos;
        sliceTextTransform.localScale = defScale;



    }

    /// <summary>
    /// Star-mode counters. The old label text is compared before it is overwritten, so a counter
    /// pops only when its value changes, for example "1/3" going to "2/3". With a slice limit the
    /// label reads MAX and turns red with a pop once currentCut equals totalCut; without one it
    /// reads BEST.
    /// </summary>
    public void SetRequirement_Mode1(int currentCut, int totalCut, int currentStar, int totalStar, bool isSliceLimit = false)
    {
        

        if (isSliceLimit)
        {
            this.currentCut = currentCut;
            this.maxCut = totalCut;

            sliceModeText.text = "MAX";
            if (currentCut == totalCut)
            {
                sliceModeText.color = Color.red;
                StartCoroutine(Poppop(sliceModeText.transform));
            }
            else
            {
                sliceModeText.color = new Color(0.7529412f, 0.7529412f, 0.7529412f, 1f);
            }
        }
        else
        {
            sliceModeText.text = "BEST";
            sliceModeText.color = new Color(0.7529412f, 0.7529412f, 0.7529412f, 1f);
        }


        // Triggers the emphasis at the start of a level that allows more than one cut, whether or
        // not the limit applies.
        if(totalCut > 1 && currentCut == 0)
        {
            ShowMaxSlice();
        }

        totalStarText.gameObject.active = true;
        totalSliceText.gameObject.active = true;
        totalMassText.gameObject.active = false;

        if (!totalStarText.text.Equals(currentStar + "/" + totalStar))
        {
             StartCoroutine(Poppop(totalStarText.transform));
        }

        if (!totalSliceText.text.Equals(currentCut + "/" + totalCut))
        {

            // Puts the slice text back to rest before popping the counter, so the pop starts from
            // the rest scale.
            sliceTextTransform.localPosition = defPos;
            sliceTextTransform.localScale = defScale;
            StartCoroutine(Poppop(totalSliceText.transform));
        }

        totalSliceText.text = currentCut + "/" + totalCut;
        totalStarText.text = currentStar + "/" + totalStar;

    }

    /// <summary>
    /// Mass-mode counters, using the same MAX/BEST handling as the star mode. The star counter is
    /// hidden and the mass counter is shown with the box icon.
    /// </summary>
    public void SetRequirement_Mode2(int currentCut, int totalCut, float currentMass, int totalMass, BlockType type, bool isSliceLimit = false)
    {

        if (isSliceLimit)
        {

            this.currentCut = currentCut;
            this.maxCut = totalCut;

            sliceModeText.text = "MAX";
            if (currentCut == totalCut)
            {
                sliceModeText.color = Color.red;
                StartCoroutine(Poppop(sliceModeText.transform));
            }
            else
            {
                sliceModeText.color = new Color(0.7529412f, 0.7529412f, 0.7529412f, 1f);
            }
        }
        else
        {

            sliceModeText.text = "BEST";
            sliceModeText.color = new Color(0.7529412f, 0.7529412f, 0.7529412f, 1f);

        }

        if (totalCut > 1 && currentCut == 0)
        {
            ShowMaxSlice();
        }

        totalStarText.gameObject.active = false;
        totalSliceText.gameObject.active = true;
        totalMassText.gameObject.active = true;

        if (!totalMassText.text.Equals(currentMass + "/" + totalMass) )
        {
             StartCoroutine(Poppop(totalMassText.transform));
        }

        if (!totalSliceText.text.Equals(currentCut + "/" + totalCut))
        {
            sliceTextTransform.localPosition = defPos;
            sliceTextTransform.localScale = defScale;
            StartCoroutine(Poppop(totalSliceText.transform));
        }

        totalSliceText.text = currentCut + "/" + totalCut;
        // The mass is shown truncated toward zero, so 2.7 out of 4 reads "2/4".
        totalMassText.text = (int)currentMass + "/" + totalMass;

        totalMassText.GetComponentInChildren<Image>().sprite = boxSprite;
        // A nonzero block type picks themeMaterials[type - 1]. Type 0 uses the level's chapter
        // theme in normal mode and the mode-wide theme colour in other modes.
        if ((int)type != 0)
        {
            totalMassText.GetComponentInChildren<Image>().color = Controller.Instance.themeMaterials[(int)type - 1].color;
        } else if(GameController.Instance.selectedLevelData.mode.Equals(GameMode.normal))
        {
            totalMassText.GetComponentInChildren<Image>().color = Controller.Instance.GetThemeColor((GameController.Instance.selectedLevelData.level - 1) / Controller.GetTotalLevelPerChapter(GameMode.normal), GameController.Instance.selectedLevelData.mode);
        } else
        {
            totalMassText.GetComponentInChildren<Image>().color = Controller.Instance.GetThemeColor(GameController.Instance.selectedLevelData.mode);
        }
    }

    /// <summary>
    /// Pop state is shared by all counters, so only one pop runs at a time and Poppop calls made
    /// meanwhile are dropped. popTarget and popScale let OnDisable restore the counter whose pop
    /// was interrupted.
    /// </summary>
    bool isPopping = false;
    Transform popTarget;
    Vector3 popScale;

    /// <summary>
    /// A pop cut short by deactivation puts its target back to rest and frees the flag.
    /// </summary>
    void OnDisable()
    {
        if (isPopping)
        {
            popTarget.localScale = popScale;
            isPopping = false;
        }
    }

    /// <summary>
    /// Grows the target by 0.2 on x and y, closing half the gap each frame (1, 1.1, 1.15, …) until
    /// within 0.01, snaps to the peak, then shrinks the same way back to the scale it had when the
    /// pop started.
    /// </summary>
    IEnumerator Poppop(Transform obj)
    {
        if (isPopping)
        {
            yield break;
        }
        isPopping = true;
        Vector3 defScale = obj.localScale;
        popTarget = obj;
        popScale = defScale;
        Vector3 toScale = defScale + new Vector3(0.2f, 0.2f);

        while (obj.localScale.x < toScale.x - 0.01f)
        {
            obj.localScale = Vector3.Lerp(obj.localScale, toScale, 0.5f);
            yield return null;
        }

        obj.localScale = toScale;

        while (obj.localScale.x > defScale.x + 0.01f)
        {
            obj.localScale = Vector3.Lerp(obj.localScale, defScale, 0.5f);
            yield return null;
        }

        obj.localScale = defScale;

        isPopping = false;
    }


    /// <summary>
    /// Box/zone-mode counters with the star icon, using the same MAX/BEST and pop handling as the
    /// other modes. The icon colour depends on the mode and on the chapter theme.
    /// </summary>
    public void SetRequirement_Mode3(int currentCut, int totalCut, int currentBox, int totalZone, bool isSliceLimit = false)
    {

        if (isSliceLimit)
        {
            sliceModeText.text = "MAX";
            this.currentCut = currentCut;
            this.maxCut = totalCut;
            if (currentCut == totalCut)
            {
                sliceModeText.color = Color.red;
                StartCoroutine(Poppop(sliceModeText.transform));
            }
            else
            {
                sliceModeText.color = new Color(0.7529412f, 0.7529412f, 0.7529412f, 1f);
            }
        }
        else
        {
            sliceModeText.text = "BEST";
            sliceModeText.color = new Color(0.7529412f, 0.7529412f, 0.7529412f, 1f);
        }


        if (totalCut > 1 && currentCut == 0)
        {
            ShowMaxSlice();
        }

        totalStarText.gameObject.active = false;
        totalSliceText.gameObject.active = true;
        totalMassText.gameObject.active = true;

        if (!totalMassText.text.Equals(currentBox + "/" + totalZone))
        {
             StartCoroutine(Poppop(totalMassText.transform));
        }

        if (!totalSliceText.text.Equals(currentCut + "/" + totalCut))
        {
            sliceTextTransform.localPosition = defPos;
            sliceTextTransform.localScale = defScale;
            StartCoroutine(Poppop(totalSliceText.transform));
        }



        totalSliceText.text = currentCut + "/" + totalCut;
        totalMassText.text = currentBox + "/" + totalZone;



        Image imag = totalMassText.GetComponentInChildren<Image>();
        LevelData data = GameController.Instance.selectedLevelData;

        imag.sprite = starSprite;


        // Christmas gets white and Halloween gets a fixed light tint. Other modes use the same
        // tint only when the level's chapter theme material is named Ocean, and black otherwise.
        if (data.mode.Equals(GameMode.christmas))
        {
            imag.color = Color.white;
            return;
        }

        if (data.mode.Equals(GameMode.halloween))
        {
            imag.color = new Color(1f, 0.90588236f, 0.827451f);
            return;
        }


        // Chapter index as in SetUp: level 21 with 20 levels per chapter gives 1.
        int index = (data.level - 1) / Controller.GetTotalLevelPerChapter(data.mode);
        if (Controller.Instance.themeMaterials[index].name.Equals("Ocean"))
        {
            imag.color = new Color(1f, 0.90588236f, 0.827451f);
            return;
        }







        imag.color = Color.black;

    }

    /// <summary>
    /// Does nothing beyond caching the transform when the object is inactive, since a coroutine
    /// cannot be started on it. Otherwise it starts the slide-out and clears the per-level flags
    /// used by ShowMaxSlice and challenge SetUp.
    /// </summary>
    public void Hide()
    {
        if (_transform == null)
        {
            _transform = transform;
        }

        if (!gameObject.active)
        {
            return;
        }

        StartCoroutine(HideUI());
        
        didShowMaxSlice = false;

        initMapPosition.y = -1f;
        
    }

    /// <summary>
    /// Activates the object first so the slide-in coroutine can be started on it.
    /// </summary>
    public void Show()
    {

        Active();
        if (_transform == null)
        {
            _transform = transform;
        }

        if (!gameObject.active)
        {
            return;
        }


       
        StartCoroutine(ShowUI());

    }

    /// <summary>
    /// Moves 30% of the way toward x = 550 each frame and stops once past 500. From 0 this goes
    /// 165, 280.5, 361.35, … and reaches 504.7 on the seventh frame, then snaps to 500 and
    /// deactivates the object.
    /// </summary>
    IEnumerator HideUI()
    {
        Vector2 to = new Vector2(550f, 0f);

        while (_transform.localPosition.x < 550f - 50 )
        {
            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector3(500f, 0f);
        Deactive();

    }

    /// <summary>
    /// The lerp aims past the resting point at -50 so that x actually drops to 0 or below. From 500
    /// it reaches -4.7 after seven frames, and the position is then snapped to exactly 0.
    /// </summary>
    IEnumerator ShowUI()
    {
        Vector2 from = new Vector2(500f, 0f);
        Vector2 to = new Vector2(-50, 0f);

        _transform.localPosition = from;

        while (_transform.localPosition.x > 0f)
        {

            _transform.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            yield return null;
        }

        _transform.localPosition = new Vector3(0f, 0f);

    }

    public void Active()
    {
        gameObject.active = true;

    }

    public void Deactive()
    {
        gameObject.active = false;
    }

    /// <summary>
    /// Ignored while presses are blocked. Leaving the level resets the retry count and hides the
    /// worm.
    /// </summary>
    public void Back()
    {
        if (!canPress)
        {
            return;
        }

        retryCount = 0;
        wormPos.gameObject.active = false;
        GameController.Instance.Close();

    }

    /// <summary>
    /// Each accepted retry counts up. On the eighth the worm is shown and the count resets, unless
    /// the worm is already visible.
    /// </summary>
    public void Retry()
    {
        if (!canPress)
        {
            return;
        }

        retryCount++;
        GameController.Instance.Retry();

        if (retryCount > 7 && !wormPos.gameObject.active )
        {
            wormPos.gameObject.active = true;
            retryCount = 0;
        }

    }

    /// <summary>
    /// canPress stays false until something turns it back on, such as SetUp, Clean, a finished
    /// MoveCamera or OnNotScroll.
    /// </summary>
    public void ShowHintPanel()
    {
        if (!canPress)
        {
            return;
        }

        FireBaseManager.Instance.LogPressHint();
        canPress = false;
        hintPanel.Active();
    }

    public void ShowSkipPanel()
    {
        if (!canPress)
        {
            return;
        }

        FireBaseManager.Instance.LogPressSkip();
        canPress = false;
        skipPanel.Active();
    }

    /// <summary>
    /// Has no canPress check; the counters are refreshed only when HintManager accepts the hint for
    /// the current map.
    /// </summary>
    public void Hint()
    {
        
        if (HintManager.Instance.UseHint(GameController.Instance.levelGenerator.selectedLevelMap))
        {
           
            UpdateHintAndSkipInfo();
        }

    }

    public void HintStuck()
    {

        hintPanel_Stuck.Active();

    }

    public void Skip()
    {
        if (HintManager.Instance.UseSkip(GameController.Instance.levelGenerator.selectedLevelMap))
        {
            UpdateHintAndSkipInfo();
        }

    }

    public void GetMoreSkip()
    {

        MasterControl.Instance.BuySkip();
    }

    public void GetMoreHint()
    {
        MasterControl.Instance.BuyHint();
    }


    /// <summary>
    /// Blocks presses and resets retry, worm and max-slice state. The result panel opens after a
    /// 0.7 s wait that StopWaitForResult can cancel.
    /// </summary>
    public void ShowResult(int level, int totalStar)
    {
        canPress = false;
        retryCount = 0;
        wormPos.gameObject.active = false;
        didShowMaxSlice = false;
        StartCoroutine(WaitShowResult(level, totalStar));
    }


    /// <summary>
    /// Set by StopWaitForResult and cleared 0.1 s later through Invoke, so it cancels only a result
    /// wait that checks it within that window.
    /// </summary>
    bool stopWaiting = false;
    public void StopWaitForResult()
    {
        stopWaiting = true;

        Invoke("ResetStop", 0.1f);

        
    }

    void ResetStop()
    {
        stopWaiting = false;
    }

    /// <summary>
    /// Counts 0.7 s of frame time. A cancel clears the flag and exits without showing the result;
    /// otherwise the panel is activated before it is set up.
    /// </summary>
    IEnumerator WaitShowResult(int level, int totalStar)
    {
        float timer = 0.7f;

        while (timer > 0f)
        {
            timer -= Time.deltaTime;

            if (stopWaiting)
            {
                stopWaiting = false;
                yield break;
            }
            yield return null;
        }

        result.Active();
        result.SetUp(level, totalStar);
    }

    LevelData levelData;
    bool isUsingScroller = false;
    /// <summary>
    /// Makes Clean capture the slice text's rest pose and targets only on its first call, before
    /// the resets below use them.
    /// </summary>
    bool isInitSliceText = false;
    /// <summary>
    /// Per-level reset: presses are allowed again, the warning count is cleared, the hint/skip
    /// counts are reread, the pointers are hidden and the slice text is put back to rest.
    /// </summary>
    public void Clean()
    {
        canPress = true;
        countWarning = 0;
        UpdateHintAndSkipInfo();
       


        if (!isInitSliceText)
        {
            isInitSliceText = true;
            toPos = new Vector3(-30.3f, 96.6f, 0);
            toScale = new Vector3(1.5f, 1.5f, 1f);

            defPos = sliceTextTransform.localPosition;
            defScale = sliceTextTransform.localScale;

            
        }

        startPosPointer.gameObject.active = false;
        endPosPointer.gameObject.active = false;

        sliceTextTransform.localPosition = defPos;
        sliceTextTransform.localScale = defScale;

        // The bottom panel sits higher when ads are in use (y 125 instead of 75).
        if (PrefInfo.IsUsingAd())
        {
            bottomPanel.localPosition = new Vector3(31f ,125f);
        }
        else
        {
            bottomPanel.localPosition = new Vector3(31f, 75f);
        }

        

    }

    bool isScrolling = false;
    bool didShowMaxSlice = false;
    Transform camera;
    bool isMovingCamera = false;
}
