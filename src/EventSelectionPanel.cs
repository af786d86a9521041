/*
 * Runs a sideways-scrolling picker over three seasonal game modes, with one highlighted dot per
 * page. OnLeft and OnRight move the index and start the ToPage coroutine, which slides the holder
 * to the new page. The canChange flag blocks any further step until that slide ends. SelectEvent
 * hands the chosen mode to the menu and saved preferences, then closes the panel. Active and
 * Deactive register and release the panel with the back button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventSelectionPanel : MonoBehaviour, OnBack
{
    /// <summary>
    /// Page order: index i shows mode[i], and dots[i] marks it.
    /// </summary>
    GameMode[] mode = new GameMode[] { GameMode.halloween, GameMode.christmas, GameMode.valentine };

    [SerializeField] private RectTransform holder;
    int selectedIndex;

    /// <summary>
    /// Starts at halloween, matching index 0 so the default page and mode agree.
    /// </summary>
    GameMode selectedMode=GameMode.halloween;

    [SerializeField] private Image[] dots;
    bool canChange=true;


    public void Clean()
    {
        
    }

    private void Start()
    {
        
    }

    public void SelectEvent()
    {
        // Outside normal mode, HotStart runs before the new event is applied.
        if (!MenuController.Instance.currentSelectedMode.Equals(GameMode.normal))
        {
            MenuController.Instance.HotStart();
        }
        MenuController.Instance.SetActiveEvent(selectedMode);
        PrefInfo.SetSelectedEvent(selectedMode);
        Close();
    }

    IEnumerator ToPage(int index)
    {
        
        // Each page is 200 units wide, so index 2 slides the holder to x = -400.
        Vector3 to = new Vector3(-200 * index, 0);
        SetIndex();
        while (Vector3.Distance(holder.localPosition, to) > 5)
        {
            // Moves at most 50 units per frame, so a one-page move of 200 takes about four frames
            // before the within-5 check ends the loop and the position snaps.
            holder.localPosition = Vector3.MoveTowards(holder.localPosition, to, 50);
            yield return null;
        }
        canChange = true;
        holder.localPosition = to;

    }



    public void OnLeft()
    {
        if (!canChange)
            return;
        canChange = false;


        if (selectedIndex > 0)
        {
            selectedIndex--;

            StartCoroutine(ToPage(selectedIndex));

          

            selectedMode = mode[selectedIndex];


        }
        else
        {
            // At the first page nothing animates, so the lock is released here or the arrows would
            // stay dead.
            canChange = true;
        }
    }
    public void OnRight()
    {
        if (!canChange)
            return;
        canChange = false;
        if (selectedIndex<mode.Length-1)
        {
            selectedIndex++;
            StartCoroutine(ToPage(selectedIndex));

            selectedMode = mode[selectedIndex];

        }
        else
        {
            canChange = true;
        }
    }

    public bool IsActive()
    {
        return gameObject.active;
    }

    public void Deactive()
    {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void SetUp()
    {

    }

    public void SetIndex()
    {
        // Needs dots to hold at least mode.Length entries; the other dots fade to 30% over 0.2s.
        for (int i = 0; i < mode.Length; i++)
        {
            if (i != selectedIndex)
            {
                
                    dots[i].CrossFadeAlpha(0.3f, .2f, true);
            }
        }
       
            dots[selectedIndex].CrossFadeAlpha(1, .2f, true);
        
    }


    public void Active()
    {
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
        // Jumps straight to the stored page with no animation on reopening.
        holder.localPosition = new Vector3(selectedIndex * -200, 0);
        SetIndex();
        canChange = true;
    }

    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        BackButton.Instance.Back(false);
    }

    public void OnBack()
    {
        Back();
    }
}
