/*
 * Shows one shop product's price, credits, lucky points and optional VIP points, and wires its buy
 * button to purchase that product through the shop manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AShopItem : MonoBehaviour
{
    public AProduct product;

    public Button buyButton;
    public Text productPrice;
    public Text productValue;
    public Text luckyPoints;
    public Text vipPointText;

    void Start ()
    {
    }

    public void Init(AProduct product)
    {
        this.product = product;
        gameObject.name = product.key;

        productPrice.text = "$" + product.price.ToString("n2");
        productValue.text = product.credits.ToString("n0");
        luckyPoints.text ="+"+ product.luckyPoint.ToString("n0") + "  Lucky Points";
        // The VIP text is optional; when the reference is null it is left unset.
        if(vipPointText != null)
        {
            vipPointText.text = "+" + product.vipPoints.ToString("n0") + " VIP-Points";
        }
        // Listeners are added, not replaced, so every Init call adds one more purchase per click.
        buyButton.onClick.AddListener(() =>
        {
            ShopManager.BuyProducts(product);
        });
    }
}
