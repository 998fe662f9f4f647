/*
 * Floats the object 30 units up from its Start position over one second with an ease-out-quart
 * curve, then destroys it. SetSprite changes which sprite it shows.
 */
using UnityEngine;

// Дополнительная картинка для подсказки
// Плавно смещается вверх
public class HelpNeedHover : MonoBehaviour
{
    [SerializeField]
    tk2dSprite sprite;

    float time = 1;
    float timer = 0;
    Vector3 pos_base = Vector3.zero;

    void Start()
    {
        pos_base = transform.position;
    }

    void Update()
    {
        timer += Time.deltaTime;
        float p = timer / time;
        if (p > 1) {
            p = 1;
        }

        transform.position = pos_base + new Vector3(0, 30) * Easing.easeOutQuart(p, 0, 1, 1);

        if (p >= 1) {
            Destroy(gameObject);
        }
    }

    public void SetSprite(string sprite_name)
    {
        sprite.SetSprite(sprite_name);
    }
}
