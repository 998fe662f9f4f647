/*
 * A popup that grows from nothing to full size over about a second after Show, hides itself once a
 * second has passed, then shrinks back to nothing over another second. Set fills it with an image
 * loaded from Resources and a count label, and keeps it below world height 2.5.
 */
using UnityEngine;

public class NeedDialog : MonoBehaviour
{
    private float timer = 0;
    private bool show = false;
    private float scale = 0;

	void Start ()
    {
	
	}
	
	void Update ()
    {
        if (show)
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                // Hide resets scale to 1, so the shrink always starts from full size.
                Hide();
            }

            scale += Time.deltaTime;
            if (scale > 1)
                scale = 1;
            transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            scale -= Time.deltaTime;
            if (scale < 0)
                scale = 0;
            transform.localScale = new Vector3(scale, scale, scale);
        }
	}

    public void Show()
    {
        show = true;
        timer = 0;
        scale = 0;
    }

    public void Hide()
    {
        show = false;
        scale = 1;
    }

    /// <summary>
    /// Задаёт изображение, количество и позицию.
    /// </summary>
    public void Set(string img, int count)
    {
        if(img == string.Empty)
        {
            return;
        }

        // GameObject.Find searches the whole scene by name, not only this popup's children.
        GameObject go = GameObject.Find("Image");
        SpriteRenderer spr = go.GetComponent<SpriteRenderer>();
        Texture2D texture = Resources.Load<Texture2D>(img);
        spr.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        string str_count = string.Empty;    
        // Only counts above 1 are shown, e.g. 3 gives "x 3" and 1 leaves the label empty.
        if (count > 1)
            str_count = "x " + count.ToString();
        GameObject count_go = GameObject.Find("Count");
        if(count_go)
        {
            TextMesh txt = count_go.GetComponent<TextMesh>();
            txt.text = str_count;
        }
        // если выезжает за верхуню границу, то поднимем позицию
        if (transform.position.y > 2.5f)
            transform.position = new Vector3(transform.position.x, 2.5f, transform.position.z);
    }
}
