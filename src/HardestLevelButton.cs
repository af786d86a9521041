/*
 * A level button for the hardest mode that also shows how many players have passed the level.
 * Active and Refresh read the pass count for this level, clamp the current level to the mode's
 * total, and pop up and register the button when it matches that level, or return it to its
 * default scale otherwise. Select lets the level open when it is unlocked, is the stored
 * selection, or follows an unlocked level.
 */
using UnityEngine;
using UnityEngine.UI;


public class HardestLevelButton : LevelButton
{
    [SerializeField] Text playerPassedTotalText;

    public override void Active(int currentLevel = 1)
    {
        gameObject.SetActive(true);

        // The pass count is read at level - 1; if the read throws, for example out of range, a
        // fixed fallback string is shown instead.
        try
        {
            UpdatePlayerPassed(Controller.Instance.hardestPlayerPassedTotal[level -1]);
        }
        catch
        {
            UpdatePlayerPassed("2433/5394");
        }
        

        // A current level beyond the mode's total is clamped, so with 50 levels a value of 60
        // selects the last button.
        if (currentLevel > Controller.GetTotalLevel(mode))
        {
            currentLevel = Controller.GetTotalLevel(mode);
        }

        

        isSelected = currentLevel == level;

        if (isSelected)
        {
            StopAllCoroutines();
            // The pop-up is only started when the object is active, since a coroutine cannot start
            // on an inactive one.
            if (gameObject.active)
            {
                StartCoroutine(PopUp());
            }
            MenuController.Instance.currentSelectedLevelButtons[(int)mode] = _transform;
        }
        else
        {
            _transform.localScale = defaultScale;
        }
    }

    public override void UpdatePlayerPassed(string total)
    {

        try
        {
            // Expects "count/total". With "12/40" and this level unlocked it shows "13/40". A
            // string without a slash or a non-numeric count is only logged and leaves the text as
            // it was.
            string[] totalSplited = total.Split('/');

            int a = int.Parse(totalSplited[0]);

            if (PrefInfo.IsThisLevelUnlocked(level, mode) )
            {
                a++;
            }

            playerPassedTotalText.text = a + "/" + totalSplited[1];

            
        }
        catch(System.Exception E)
        {
            Debug.Log("ERRRO 3058304 " + E.ToString());
        }

        
    }

    public override void Refresh(int currentLevel)
    {

        try
        {
            UpdatePlayerPassed(Controller.Instance.hardestPlayerPassedTotal[level - 1]);
        }
        catch
        {
            UpdatePlayerPassed("2433/5394");
        }


        

        if (currentLevel > Controller.GetTotalLevel(mode))
        {
            currentLevel = Controller.GetTotalLevel(mode);
        }

      

        isSelected = currentLevel == level;

        if (isSelected)
        {
            StopAllCoroutines();
            if (gameObject.active)
            {
                StartCoroutine(PopUp());
            }
            MenuController.Instance.currentSelectedLevelButtons[(int)mode] = _transform;
        }
        else
        {
            _transform.localScale = defaultScale;
        }
    }

    /// <summary>
    /// Passes the button to the listener when the level is unlocked, is the stored selection, or
    /// when the level before it is unlocked.
    /// </summary>
    public override void Select()
    {
        if (isUnlocked || PrefInfo.GetSelectedLevel(mode) == level)
        {
            isSelected = false;
            listenner.OnSelected(this);
        }
        else if (PrefInfo.IsThisLevelUnlocked(level - 1, mode))
        {
            isSelected = false;
            listenner.OnSelected(this);
        }
    }
}
