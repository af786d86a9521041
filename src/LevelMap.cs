/*
 * Builds and runs one playable level from a template child: SetUp clears the previous run, clones
 * the template, themes and measures the clone, pushes the goal display and decides whether hints
 * should appear. Subclasses supply the mode rules through the abstract members, counting slices
 * and goal progress, computing the medal and resetting their counters in OnClean. Finish hands the
 * earned star count to the listener given in SetUp. Hint components found in the clone are kept in
 * hint and shown or hidden through the ShowHint overloads and HideHint. Active reveals the map and
 * briefly freezes time before play resumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class LevelMap : MonoBehaviour, ICleanable
{
    /// <summary>
    /// Set by SetUp; the mode picks the hint rules and collector size, and the level number keys
    /// stored progress.
    /// </summary>
    public LevelData levelData;

    [SerializeField]
    private IOnLevelFinished listenner;
    private bool isAttached;
    [SerializeField]
    private Transform blockHolder;
    [SerializeField]
    private Transform starHolders;
    /// <summary>
    /// Live clone of tempMap made by Attach and destroyed by Clean; InitTheme and the hint lookup
    /// in SetUp search inside it.
    /// </summary>
    private GameObject content;
    /// <summary>
    /// Template taken from child 0 on the first Attach and kept inactive so only its clones are in
    /// play.
    /// </summary>
    private GameObject tempMap;
    [SerializeField]
    private Hint[] hint;
    public int themeId;
    /// <summary>
    /// Counts SetUp calls on this instance; a normal level up to 12 shows hints once this passes 5
    /// without stars.
    /// </summary>
    private int playCount;


    [SerializeField]
    public bool sliceLimit;
    /// <summary>
    /// Summed Rigidbody2D mass per block type, rebuilt by InitTheme and cleared by Clean.
    /// </summary>
    public Dictionary<BlockType, float> totalMass = new Dictionary<BlockType, float>();
    public float mapSize;
    /// <summary>
    /// Written by the subclass CalculateMedal before Finish reports it.
    /// </summary>
    protected int totalEarnedStar;
    [SerializeField]
    private bool isTutorial;

    private void Start()
    {
    }

    /// <summary>
    /// These casts throw InvalidCastException when this map is a different subclass.
    /// </summary>
    public LevelMap_Mode1 GetMode1()
    {
        return (LevelMap_Mode1)this;
    }

    public LevelMap_Mode2 GetMode2()
    {
        return (LevelMap_Mode2)this;
    }

    public LevelMap_Mode3 GetMode3()
    {
        return (LevelMap_Mode3)this;
    }

    /// <summary>
    /// Order matters: Clean must destroy the old clone and reset counters before Attach makes a new
    /// one, and InitTheme needs that clone before SetRequirement updates the display.
    /// </summary>
    public void SetUp(LevelData levelData, IOnLevelFinished listenner)
    {
        this.playCount++;

        Clean();

        this.levelData = levelData;
        this.listenner = listenner;
        Attach(tempMap);
        InitTheme(themeId);
        SetRequirement();

        //check and detect tutorial map
        Transform hint = content.transform.Find("Hint");

        // Without a child named Hint, the child at index 3 is used.
        if (hint == null) hint = content.transform.GetChild(3); //old naming

        // Any hint child whose name contains Pointer marks a tutorial map and registers the level
        // once in the controller's tutorial list.
        foreach (Transform child in hint)
        {
            if (child.gameObject.name.Contains("Pointer"))
            {
                isTutorial = true;
                if (!Controller.Instance.tutorialLevelList.Contains(levelData.level))
                    Controller.Instance.tutorialLevelList.Add(levelData.level);

                break;
            }
        }



        // Any exception here is swallowed, so a failure only skips the automatic hint.
        try
        {
            if (!levelData.mode.Equals(GameMode.challenge))
            {
                // Outside challenge mode a hint appears only while the level has no stars and one
                // of these holds: a normal level at or below 12 set up more than 5 times, a hint
                // already used for it, or a tutorial map.
                if (PrefInfo.GetTotalStarForLevel(levelData.level, levelData.mode) == 0 && (
                       (levelData.level <= 12 && this.playCount>5 &&  levelData.mode.Equals(GameMode.normal)) ||
                       PrefInfo.IsHintUsedForThisLevel(levelData.level, levelData.mode) ||
                       isTutorial
                    ))
                {
                    // Scheduled through Invoke with zero delay rather than called in place.
                    Invoke("ShowHint", 0);
                }
            }
            else if (levelData.mode.Equals(GameMode.challenge))
            {
                if (Controller.TEST_MODE_HINT)//sementara hint selalu keluar
                {
                    Invoke("ShowHint", 0);
                }
                else
                {
                    // Without the test flag, a challenge level shows its hint only while it has no
                    // stars and its stored single hint is not -1.
                    if (PrefInfo.GetTotalStarForLevel(levelData.level, levelData.mode) == 0 &&
                        PrefInfo.GetLevelSingleHint(levelData.level, levelData.mode) != -1)
                    {
                        Invoke("ShowHint", 0);
                    }
                }
            }
        }
        catch { }

    }

    /// <summary>
    /// Freezes game time for 0.1 seconds; WaitForSecondsRealtime is needed because a scaled wait
    /// would not advance while timeScale is 0.
    /// </summary>
    private IEnumerator SetActive()
    {
        Time.timeScale = 0;
        yield return new WaitForSecondsRealtime(0.1f);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Each holder is found by name, falling back to a fixed child index; every section except the
    /// block loop sits in its own try, so a missing holder or component skips only that section.
    /// </summary>
    protected void InitTheme(int themeId)
    {
        // Tracks the highest y among water, stars, star boxes, goals and blocks; starting at -1
        // means objects lower than that never raise it.
        float highestY = -1;

        Transform blockHolder = content.transform.Find("Slice-able Objects");
        if (blockHolder == null) blockHolder = content.transform.GetChild(0);//temporary

        try
        {
            Transform waterHolder = content.transform.Find("Static");
            for (int i = 0; i < waterHolder.childCount; i++)
            {
                float y = waterHolder.GetChild(i).position.y;


                if (highestY < y)
                    highestY = y;
            }
        }
        catch { }
        try
        {
            Transform hintHolder = content.transform.Find("Hint");

            if (hintHolder == null) hintHolder = content.transform.GetChild(3);//temporary

            // GetComponents reads Hint components on the holder object itself; the holder is then
            // hidden until a hint is shown.
            hint = hintHolder.GetComponents<Hint>();
            hintHolder.gameObject.active = false;
            for (int i = 0; i < hint.Length; i++)
            {
                hint[i].Init();

            }
        }
        catch { }

        try
        {
            Transform starHolder = content.transform.Find("StarHolder");
            if (starHolder == null) starHolder = content.transform.GetChild(2);//temporary

            for (int i = 0; i < starHolder.childCount; i++)
            {
                Star s = starHolder.GetChild(i).GetComponent<Star>();
                // Stars, star boxes and goals all take the color of the theme material at themeId.
                s.SetColor(Controller.Instance.themeMaterials[themeId].color);

                float y = s.transform.position.y;
                if (highestY < y)
                    highestY = y;
            }

        }
        catch (Exception e)
        { }





        try
        {
            Transform boxHolder = content.transform.Find("StarBox");
            if (boxHolder == null) boxHolder = content.transform.GetChild(5);//temporary?

            for (int i = 0; i < boxHolder.childCount; i++)
            {
                StarBox s = boxHolder.GetChild(i).GetComponent<StarBox>();
                s.SetUp(this, Controller.Instance.themeMaterials[themeId].color);
                float y = s.transform.position.y;
                if (highestY < y)
                    highestY = y;
            }
        }
        catch { }

        try
        {
            Transform goalHolder = content.transform.Find("Goal");
            if (goalHolder == null) goalHolder = content.transform.GetChild(4);//temporary

            for (int i = 0; i < goalHolder.childCount; i++)
            {
                DeliverZone dz = goalHolder.GetChild(i).GetComponent<DeliverZone>();
                dz.SetUp(Controller.Instance.themeMaterials[themeId].color);
                float y = dz.transform.position.y;
                if (highestY < y)
                    highestY = y;
            }
        }
        catch { }

        for (int i = 0; i < blockHolder.childCount; i++)
        {
            Slicer2D s = blockHolder.GetChild(i).GetComponent<Slicer2D>();
            Block block = s.GetComponent<Block>();

            float y = block.transform.position.y;

            if (highestY < y)
                highestY = y;

            float mass = block.GetComponent<Rigidbody2D>().mass;

            // Adds each block's mass to its type's running total, e.g. two blocks of one type with
            // mass 2 and 3 give 5.
            if (!totalMass.ContainsKey(block.type))
            {
                totalMass.Add(block.type, mass);
            }
            else
                totalMass[block.type] += mass;

            // Blocks without custom gravity get a material: the theme's for BlockType.None,
            // otherwise index (int)type - 1, so a type with value 2 uses material 1.
            if (!block.isEffectByCustomGravity)
            {
                if (block.type == BlockType.None)
                    s.material = Controller.Instance.themeMaterials[themeId];
                else
                    s.material = Controller.Instance.themeMaterials[(int)block.type - 1];
            }

            // Uncuttable blocks go on slicing layer 8 with their outline renderer on; cuttable
            // ones use layer 1 with it off.
            if (!block.isCutable)
            {
                s.slicingLayer = Slicer2D.SlicingLayer.Layer8;
                s.GetComponent<ColliderLineRenderer2D>().enabled = true;
            }
            else
            {
                s.GetComponent<ColliderLineRenderer2D>().enabled = false;
                s.slicingLayer = Slicer2D.SlicingLayer.Layer1;
            }
        }

        // For example a highest y of 7.8 truncates to 7 and gives mapSize 5; any highest y under 3
        // gives 0.
        mapSize = Mathf.Max((int)highestY - 2, 0);

        // Challenge maps get a collector size of 1.3, others 0.6.
        if (levelData.mode.Equals(GameMode.challenge))
        {
            GameController.Instance.collector.SetCollector(1.3f);
        }
        else
        {
            GameController.Instance.collector.SetCollector(0.6f);
        }
    }

    /// <summary>
    /// Each call clones the template under this transform, names it map plus a running count and
    /// activates it; the previous clone is not destroyed here, which SetUp covers by calling Clean
    /// first.
    /// </summary>
    public void Attach(GameObject content)
    {
        if (tempMap == null)
        {
            tempMap = transform.GetChild(0).gameObject;
            tempMap.active = false;
        }
        this.content = Instantiate(tempMap, transform);
        this.content.gameObject.name = "map" + countCreateMap;
        countCreateMap++;
        this.content.gameObject.active = true;

        isAttached = true;
    }

    private int countCreateMap;

    /// <summary>
    /// Reports whatever totalEarnedStar the last CalculateMedal stored.
    /// </summary>
    public void Finish()
    {
        listenner.OnFinished(this, totalEarnedStar);
    }

    public void Active()
    {
        gameObject.active = true;
        StartCoroutine(SetActive());
    }

    public void Deactive()
    {
        gameObject.active = false;
    }

    /// <summary>
    /// Destroys the live clone, empties the mass totals and lets the subclass reset its counters
    /// through OnClean.
    /// </summary>
    public void Clean()
    {
        if (content != null)
            Destroy(content);

        if (totalMass != null) totalMass.Clear();
        isAttached = false;
        OnClean();
    }

    public abstract bool CanSlice();

    public abstract void SetRequirement();

    public abstract void DoSlice();

    public abstract void CalculateMedal();

    public abstract void Check();

    public abstract void OnClean();

    public int GetHintCount()
    {
        return hint.Length;
    }

    /// <summary>
    /// Activates the first non-null hint, shows hints 0 through index and hides the rest; with
    /// three hints and index 1, hints 0 and 1 show and 2 hides. Returns false when every hint is
    /// null or there are none.
    /// </summary>
    public bool ShowHint(int index)
    {
        for (int i = 0; i < hint.Length; i++)
        {
            Hint h = hint[i];
            if (h != null)
            {
                h.Active();
                for (int j = 0; j <= index; j++)
                {
                    Hint h2 = hint[j];
                    h2.Show();
                }
                for (int j = index + 1; j < hint.Length; j++)
                {
                    Hint h2 = hint[j];
                    h2.Hide();
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Outside challenge mode every hint is shown; in challenge mode only hints up to the stored
    /// single hint, with the camera moved to that hint.
    /// </summary>
    public bool ShowHint()
    {
        if (!levelData.mode.Equals(GameMode.challenge))
        {
            for (int i = 0; i < hint.Length; i++)
            {
                Hint h = hint[i];
                if (h != null)
                {
                    h.Active();
                    for (int j = 0; j < hint.Length; j++)
                    {
                        Hint h2 = hint[j];
                        h2.Show();
                    }
                    return true;
                }
            }
        }
        else if (levelData.mode.Equals(GameMode.challenge))
        {
            // The stored index is capped at the last hint, e.g. a stored 5 with three hints gives
            // 2; the test flag forces the last hint.
            int index = Mathf.Min(PrefInfo.GetLevelSingleHint(levelData.level, levelData.mode), (hint.Length - 1));
            if (Controller.TEST_MODE_HINT)//sementara hint selalu keluar
            {
                index = hint.Length - 1;
            }
            GameController.Instance.ui.SetCamera(hint[index].hintPosition);
            return ShowHint(index);
        }

        return false;
    }

    /// <summary>
    /// Throws when the map has no hints.
    /// </summary>
    public Vector3 GetFirstHintPosition()
    {
        return hint[0].hintPosition;
    }

    /// <summary>
    /// Deactivates and hides every non-null hint.
    /// </summary>
    public void HideHint()
    {
        for (int i = 0; i < hint.Length; i++)
        {
            Hint h = hint[i];
            if (h != null)
            {
                h.Deactive();
                h.Hide();
            }
        }
    }

    public abstract void OnBlockDetroyed(Block block, float mass);

    public abstract void OnStarBoxDestroyed(StarBox starBox);
}
