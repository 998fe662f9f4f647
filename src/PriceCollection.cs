/*
 * Shows one price line as a sprite and a "count/need" label. When the count reaches the need and
 * can_show_check allows it, the check mark appears and the sprite goes half transparent. E.g. 5 of
 * 3 shows "5/3" with the check.
 */
using UnityEngine;

public class PriceCollection : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite img_price;
    [SerializeField]
    private tk2dSprite img_fon;
    [SerializeField]
    private tk2dSprite img_check;
    [SerializeField]
    private tk2dTextMesh txt_count;

    private int count = 0;
    [HideInInspector]
    public bool can_show_check = true;

    public void Set(string price, int count, int need_count)
    {
        img_price.SetSprite(price);
        txt_count.text = count.ToString() + "/" + need_count.ToString();

        if (count >= need_count && can_show_check)
        {
            img_check.gameObject.SetActive(true);
            Color c = img_price.color;
            c.a = 0.5f;
            img_price.color = c;
        }
        else
        {
            img_check.gameObject.SetActive(false);
            Color c = img_price.color;
            c.a = 1;
            img_price.color = c;
        }
    }
}
