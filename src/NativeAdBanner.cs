/*
 * A single native ad slot: SetUp takes effect only once, cloning the prefab as a child and keeping
 * id and link. Show and Hide toggle the slot; Select hands it to NativeAdsManager, which opens its
 * link.
 */
using UnityEngine;

public class NativeAdBanner : MonoBehaviour
{
    [SerializeField]
    private GameObject obj;
    [SerializeField]
    public int id;
    [SerializeField]
    public string link;
    private bool isInit = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetUp(int id, GameObject obj, string link)
    {

        if (isInit)
        {
            return;
        }
        isInit = true;
        this.id = id;
        this.obj = Instantiate(obj, transform);
        this.link = link;
    } 


    public void Hide()
    {
        gameObject.SetActive(false); 
    }

    public void Show()
    {
        gameObject.SetActive(true); 
    }

    public void Select()
    {
        NativeAdsManager.Instance.OnSelected(this);
    }
}
