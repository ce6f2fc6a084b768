/*
 * Drives one shop entry's UI. Start shows a localized store price cached in PlayerPrefs under the
 * object's name plus price, and showLocalizedMetadata refreshes it; setPrice instead shows an
 * in-game price and percentage. enable and disable toggle every button, skipping optional ones
 * left unassigned. sold locks non-consumable items and shows YesImage.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class PurchaseItemPannel : MonoBehaviour
{
    public Text title, price, Description;
    public Button btnImage, btnTitle, btnPrice,btnDescription,btnPercent;
    public GameObject YesImage;
    public Button coinsImage;

    public bool Consumable = true;
    void Start()
    {
        // GetString returns an empty string for a missing key, so the inspector text stays until a
        // price has been cached; panels sharing a name share the cache.
        if (PlayerPrefs.GetString(gameObject.name + "price") != string.Empty) {
            price.text = PlayerPrefs.GetString(gameObject.name + "price");
        }
    }
    public void disable()
    {
        btnImage.interactable = false;
        btnTitle.interactable = false;
        btnPrice.interactable = false;
        if (coinsImage != null)
        {
            coinsImage.interactable = false;
        }
        if (btnDescription != null)
        {
            btnDescription.interactable = false;
        }
        if (btnPercent != null)
        {
            btnPercent.interactable = false;
        }
    }
    public void enable()
    {
        btnImage.interactable = true;
        btnTitle.interactable = true;
        btnPrice.interactable = true;
        if (coinsImage != null)
        {
            coinsImage.interactable = true;
        }
        if (btnDescription != null)
        {
            btnDescription.interactable = true;
        }
        if (btnPercent != null)
        {
            btnPercent.interactable = true;
        }
    }
    public void sold()
    {
        if (!Consumable)
        {
            btnImage.interactable = false;
            btnTitle.interactable = false;
            btnPrice.gameObject.SetActive(false);
            btnDescription.interactable = false;
            YesImage.SetActive(true);
        }
    }
    public void showLocalizedMetadata(ProductMetadata metadata)
    {
        price.text = metadata.localizedPriceString;
        PlayerPrefs.SetString(gameObject.name + "price", metadata.localizedPriceString);
    }
    public void setPrice(int price2set, int description2set)
    {
        // setPrice(500, 20) shows 500 and 20%.
        price.text = price2set.ToString();
        Description.text = description2set.ToString() + "%";
    }
}
/// <summary>
/// Serializable grid of GameObjects that the inspector can edit as rows; it starts with two rows.
/// </summary>
[Serializable]
public class ArrayLayout
{
    [Serializable]
    public struct rowData
    {
        public GameObject[] row;
    }

    public rowData[] rows = new rowData[2];
}
