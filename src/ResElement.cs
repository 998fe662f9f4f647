/*
 * One resource icon whose sprite is named by its type, such as one of the four type constants.
 * Show either pops it in with an elastic scale and a brightness flash or sets full size at once;
 * Delete squashes it and destroys the object. ResManager creates, places and deletes these icons.
 */
using UnityEngine;
using System.Collections;

public class ResElement : MonoBehaviour
{
    public static string Type_Life = "Life";
    public static string Type_LifePoisoned = "LifePoisoned";
    public static string Type_Shield = "Shield";
    public static string Type_Coin = "Coin";

    [SerializeField]
    private tk2dSprite sprite;

    [HideInInspector]
    public ResManager res_manager;
    [HideInInspector]
    public string type = string.Empty;

	void Start ()
    {
	}

    public void Show(string _type)
    {
        Show(_type, true);
    }

    public void Show(string _type, bool effect)
    {
        type = _type;
        sprite.SetSprite(type);

        if(effect)
        {
            StartCoroutine(Showing());
            StartCoroutine(Shining());
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    private IEnumerator Showing()
    {
        transform.localScale = Vector3.zero;
        float timer = 0;
        float time = 1;
        while(true)
        {
            timer += Time.deltaTime;
            float t = timer / time;
            if (t > 1) t = 1;
            transform.localScale = Vector3.one * Easing.EaseOutElastic(t, 0, 1, 1, 1, 1);
            yield return 0;
            // The break comes after the yield, so the frame with t at 1 is drawn before the loop
            // ends.
            if (t >= 1) break;
        }
    }

    private IEnumerator Shining()
    {
        float timer = 0;
        float time = 0.5f;
        while(true)
        {
            timer += Time.deltaTime;
            float t = timer / time;
            if (t > 1) t = 1;
            // The tint rises from 0 to 0.35 at the half-way point and falls back to about 0 at t =
            // 1; e.g. t = 0.5 gives 0.35.
            float sint = Mathf.Sin(t * Mathf.PI) * 0.35f;
            sprite.color = new Color(sint, sint, sint);
            yield return 0;
            if (t >= 1) break;
        }
    }

    public void Delete()
    {
        StartCoroutine(Deleting(0.15f));
    }

    private IEnumerator Deleting(float time)
    {
        float timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1);
            float sy = Mathf.Lerp(1f, 0.2f, t);
            float sx = Mathf.Lerp(1f, 2f, t);
            // This lerp sets both axes, so the icon shrinks evenly from 1.5 to 0.5 over the given
            // time and is then destroyed.
            sy = sx = Mathf.Lerp(1.5f, 0.5f, t);
            transform.localScale = new Vector3(sx, sy);
            yield return 0;
        }
        Destroy(gameObject);
    }

    public void SetImage(string image)
    {
        sprite.SetSprite(image);
    }
}
