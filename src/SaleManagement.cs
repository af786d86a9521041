/*
 * Shows or hides premium sale badges for a given discount percentage and fills the sale and
 * original prices from MasterControl items 3 and 4. Instance is set in Start. DelayStart logs the
 * two item prices and their ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaleManagement : MonoBehaviour
{
    public static SaleManagement Instance;
    [SerializeField]
    private GameObject[] salePremiumObjs;
    [SerializeField]
    private Text[] salePremiumTexts;
    [SerializeField]
    private Text premiumPriceText;
    [SerializeField]
    private Text premiumOriginalPriceText;
    [SerializeField]
    private GameObject premiumPriceObj;

    void Start()
    {
        Instance = this;
    }

    void DelayStart()
    {
        decimal originalPrice = MasterControl.Instance.GetItemPrice(4);
        decimal salePrice = MasterControl.Instance.GetItemPrice(3);
        Debug.Log(originalPrice + " " + salePrice);
        // Logs the original-to-sale price ratio, e.g. 10 and 5 give 2.
        Debug.Log(originalPrice + " " + salePrice + " " + (originalPrice / salePrice));
    }

    public void ApplySale(int discount)
    {
        try
        {
            // A zero discount hides every sale badge and the price object.
            if (discount == 0)
            {
                for (int i = 0; i < salePremiumObjs.Length; i++)
                {
                    salePremiumObjs[i].SetActive(false);
                }
                premiumPriceObj.SetActive(false);
            }
            else
            {
                // The discount is shown as a whole percentage, e.g. 50 becomes "50%", and written
                // to every sale text.
                string discountText = discount + "%";
                for (int i = 0; i < salePremiumTexts.Length; i++)
                {
                    salePremiumTexts[i].text = discountText;
                }
                for (int i = 0; i < salePremiumObjs.Length; i++)
                {
                    salePremiumObjs[i].SetActive(true);
                }
                premiumPriceObj.SetActive(false);
                // Item 3 supplies the sale price and item 4 the original price, matching
                // DelayStart's lookups.
                premiumPriceText.text = MasterControl.Instance.GetPrice(3);
                premiumOriginalPriceText.text = MasterControl.Instance.GetPrice(4);
            }
        }
        catch (System.Exception e)
        {
            // Any failure, such as a missing reference, is logged instead of thrown.
            Debug.Log(e.ToString());
        }
    }

}
