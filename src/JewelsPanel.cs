/*
 * Lays out the given jewel sprites in a row centred on jewels_pos, 60 units apart at half scale.
 * After Shake is called, each image jitters within 1 unit of its stored home position every frame
 * from then on.
 */
using System.Collections.Generic;
using UnityEngine;

// Рисует в игре панельку найденных алмазов на текущем уровне
public class JewelsPanel : MonoBehaviour
{
    [SerializeField]
    Transform jewels_pos;

    List<GameObject> images = new List<GameObject>();
    List<Vector3> poses = new List<Vector3>();

    bool is_shaking = false;

    public JewelsPanel()
    {
    }

    public void Set(List<string> jewels)
    {
        for (int i = 0; i < jewels.Count; i++) {
            float dx = 60;
            // This centres the row on zero. Example: 3 jewels give x = -60, 0 and 60.
            Vector3 pos = Vector3.right * (i * dx + dx / 2 - jewels.Count * dx / 2);
            GameObject _go = Level.Instance.CreateImage(jewels[i], pos);
            if (_go) {
                _go.transform.parent = jewels_pos;
                _go.transform.localPosition = pos;
                _go.transform.localScale = Vector3.one * 0.5f;
                images.Add(_go);
                // poses is indexed in step with images. Both are added only when an image is
                // created, so Update can pair them by index.
                poses.Add(pos);
            }
        }
    }

    // Активировать эффект тряски
    public void Shake()
    {
        is_shaking = true;
    }

    void Update()
    {
        if (is_shaking) {
            for (int i = 0; i < images.Count; i++) {
                float k = 1;
                float x = Random.Range(-k, k);
                float y = Random.Range(-k, k);
                images[i].transform.localPosition = poses[i] + new Vector3(x, y);
            }
        }
    }
}
