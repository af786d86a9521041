/*
 * Lock overlay for a hardest-mode chapter: SetUp stores the phase and shows which normal-mode
 * level unlocks it, and Check compares the player's unlocked normal levels with that requirement,
 * hiding or showing the panel. ToNormal sends the menu back to the normal mode's current position.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChapterLockPanel : MonoBehaviour, ICleanable
{
    [SerializeField]
    private Text text;
    private int phase;

    [SerializeField]
    private GameObject normalModeBtn;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetUp(int phase, GameMode mode)
    {
        this.phase = phase;
        text.text = "complete <size=20><color=#FFD400>LEVEL " + Controller.GetHardestLevelModeUnlockedLevel(phase) + "</color></size>\nin normal mode\nto unlock this chapter";
    }

    public void NormalModeButton(bool active)
    {
        normalModeBtn.active = active;
    }


    public void Active( )
    {
        this.gameObject.active = true;
    }

    public void Deactive()
    {
        this.gameObject.active = false;
    }


    public void ToNormal()
    {
        MenuController.Instance.HotStart();
        MenuController.Instance.ToCurrent();
    }


    /// <summary>
    /// Returns true when the chapter is still locked and the panel is shown; reaching the required
    /// level hides it and returns false.
    /// </summary>
    public bool Check(int totalNormalLevelUnlocked)
    {
        
        if (totalNormalLevelUnlocked >= Controller.GetHardestLevelModeUnlockedLevel(phase)) 
            { Deactive();  return false; }

        Active();
        return true;
    }

    public void Clean()
    {
        
    }
}
