/// <summary>
/// The sale form: the shop's form listing the on-sale products.
/// </summary>
public class SpecailOffer : UIShop
{
    public static new void ShowForm()
    {
        ShowForm("SpecailOffer", UnityIAPManager.Instance.onsaleKeys);
    }
}
