/*
 * Drives a popup that either confirms quitting or asks for a star rating, and the flag passed to
 * Active picks which panel shows. Star taps record an index. Submit sends a five-star choice to
 * the store and lower ones to a feedback form of toggles, logging every submitted rating. Opening
 * the store stamps a time, and on return OnApplicationFocus uses it to close the popup and, if the
 * player was away long enough, thank them and store that they rated. While shown it is registered
 * with BackButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Rate : MonoBehaviour, OnBack
{
    [SerializeField]
    private Text exitText;
    [SerializeField]
    private Text rateText;

    /// <summary>
    /// Set by Active; decides whether Quit leaves the application or only closes the popup.
    /// </summary>
    private bool isTypeOfExit;
    [SerializeField]
    private Image[] stars;
    [SerializeField]
    private GameObject ratePanel;
    [SerializeField]
    private GameObject exitPanel;
    [SerializeField]
    private GameObject feedbackPanel;
    [SerializeField]
    private Image submitButtn;
    [SerializeField]
    private Image submitReviewBtn;
    [SerializeField]
    private Sprite selectedSprite;
    [SerializeField]
    private Sprite notSelectedSprite;
    [SerializeField]
    private Toggle[] toggles;
    void Start()
    {

    }

    public void Deactive(){
        BackButton.Instance.Done();
        gameObject.SetActive(false);

    }

    /// <summary>
    /// The same object is reused, so every piece of rating state is reset before a panel is chosen;
    /// the default true opens the exit variant.
    /// </summary>
    public void Active(bool isTypeOfExit = true)
    {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);

        BackButton.Instance.SetUp(this);
        gameObject.SetActive(true);
        feedbackPanel.SetActive(false);
        try{
            // With -1 no star is lit and the label lookup inside SelectStar fails and is
            // swallowed, so the label is set further down; SelectStar also marks the submit button
            // selected, which the next line undoes.
            SelectStar(-1);
            submitButtn.sprite = notSelectedSprite;
        }catch(System.Exception e)
        {
            Debug.Log(e.ToString());
        }

        for(int i=0;i<toggles.Length;i++){
            toggles[i].isOn = false;
        }
        rateText.text = "VOTE ME!";
        submitReviewBtn.sprite = notSelectedSprite;

        selectedIndex =-1;
        // MinValue marks that no store visit has started from this opening, which
        // OnApplicationFocus checks.
        openRateTime = System.DateTime.MinValue;
        
        this.isTypeOfExit = isTypeOfExit;
        if(isTypeOfExit)
        {
            exitText.text = "EXIT NOW";
            exitPanel.SetActive(true);
            ratePanel.SetActive(false);

        }else{
            exitText.text = "No thanks";
            exitPanel.SetActive(false);
            ratePanel.SetActive(true);

        }
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);

    }
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
    public void OnBack()
    {
        Back();
    }
    /// <summary>
    /// Acts only while shown, so a repeat call after deactivation neither replays the close nor
    /// pops BackButton again.
    /// </summary>
    public void Close(){
        if(IsActive()){
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);

            Back();
            BackButton.Instance.Back(false);
        }
    }
    public void Quit()
    {
        if(isTypeOfExit)
        {
            Application.Quit();
        }else
        {
            Close();
        }
    }
    /// <summary>
    /// Any feedback toggle lights the review submit button; the option number is not read here.
    /// </summary>
    public void Review(int option)
    {
        submitReviewBtn.sprite = selectedSprite;

    }
    /// <summary>
    /// Logs the index of every toggle that is on, so several reasons can be sent at once; a logging
    /// failure is ignored and the thank-you message still shows.
    /// </summary>
    public void SubmitReview(){
        try{
            for(int i=0;i<toggles.Length;i++){
                if(toggles[i].isOn){
                    FireBaseManager.Instance.LogReview(i);
                }
            }
        }catch
        {
            
        }
        Controller.Instance.messagePanel.SetUp("SUBMIT COMPLETED",
                                                        "With your help,\nWe will make <color=#FFD500><size=18>Cut It</size></color> great again",
                                                        "thank you,\n<color=#FF5151><size=12>Bluepeak Interactive</size></color>");
        Controller.Instance.messagePanel.Active();
        // Polls each frame until the shared message panel hides, then closes this popup.
        StartCoroutine(WaitForMessage());


    }
    private IEnumerator WaitForMessage()
    {
        GameObject messagePanel = Controller.Instance.messagePanel.gameObject;
        while (messagePanel.activeSelf) yield return null;
        Close();

    }
    public void RateUs()
    {

        OpenRate();
    }
    private Color selectedCOlor = new Color(1f, 0.83137256f, 0f, 1f);
    private Color notSelectedCOlor = new Color(0.6431373f, 0.6431373f, 0.6431373f);
    private string[] rateTexts = new string[]{"BAD", "NOT THAT BAD", "NOT THAT GOOD", "OK", "EXCELLENT!!!"};
    /// <summary>
    /// Zero-based star index, -1 while nothing is picked; Submit ignores -1.
    /// </summary>
    private int selectedIndex = -1;
    /// <summary>
    /// Lights stars 0 to index and greys the rest, e.g. index 2 lights three stars and shows the
    /// third label; an index outside rateTexts leaves the label unchanged.
    /// </summary>
    public void SelectStar(int index)
    {
        submitButtn.sprite = selectedSprite;
        selectedIndex = index;
        try{
            rateText.text = rateTexts[index];
        }catch
        {

        }
        for(int i=0;i<=index;i++){
            stars[i].color = selectedCOlor;
        }
        for(int i=index+1;i<stars.Length;i++){
            stars[i].color = notSelectedCOlor;

        }
    }
    public void Submit(){
        if(selectedIndex!=-1){
            // Index 4 is the fifth star: only that sends the player to the store, anything lower
            // opens the feedback panel.
            if(selectedIndex >=4)
            {
                OpenRate();
            }else{
                feedbackPanel.SetActive(true);
                ratePanel.SetActive(false);
            }
        // Logged as a 1-based count, so index 2 logs 3.
        FireBaseManager.Instance.LogRateStar(selectedIndex+1);
        }
    }
    public void OpenRate()
    {
        MasterControl.Instance.ToStore();
        // Stamped after the store request so the focus handler can measure the time away.
        openRateTime = System.DateTime.Now;
    }
    private System.DateTime openRateTime;
    private void OnApplicationFocus(bool focus)
    {
        // Only a store visit opened from this popup counts; MinValue means none was made.
        if(IsActive() && openRateTime != System.DateTime.MinValue){
            if (focus)
            {
                // Coming back within two seconds only closes the popup, without storing a rating
                // or showing thanks.
                if(System.DateTime.Now.Subtract(openRateTime).TotalSeconds<2){
                    Close();
                    return;
                }
                Close();
                // Stores the rated flag in PlayerPrefs under the key Rate.
                PlayerPrefs.SetInt("Rate",1);
                Controller.Instance.messagePanel.SetUp("THANKS FOR RATING", "YOUR REVIEW MEANS A LOT", "...");
                Controller.Instance.messagePanel.Active();
            }
        }
    }
}
