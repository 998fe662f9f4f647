/*
 * Keeps a row of ResElement icons, made from one prefab, whose number matches a count. SetCount
 * adds or removes icons at the end with their effects; SetCountWithoutEffect destroys them all and
 * rebuilds at once. Each icon's slot comes from its index in res_elements when it is created, so
 * the list order is the row order.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResManager : MonoBehaviour
{
    [SerializeField]
    private GameObject pref_res_manager;
    [SerializeField]
    private string type = string.Empty;
    [SerializeField]
    private int dy = 50;

    private List<ResElement> res_elements = new List<ResElement>();

	void Start ()
    {
	}

    public void SetCountWithoutEffect(int count)
    {
        // удаляем всё
        for (int i = res_elements.Count - 1; i >= 0; i--)
        {
            Destroy(res_elements[i].gameObject);
        }
        // Destroy takes effect at the end of the frame, but the list is emptied at once, so the
        // new icons start from index 0.
        res_elements.Clear();
        // добавляем нужное количество
        for(int i = 0; i < count; i++)
        {
            CreateRes(false);
        }
    }

    public void SetCount(int count)
    {
        // E.g. 5 icons and count 2 give delta -3 and three removals; a negative count removes
        // every icon.
        int delta = count - res_elements.Count;
        if (delta > 0)
        {
            for (int i = 0; i < delta; i++)
            {
                CreateRes();
            }
        }
        else
        {
            if (delta < 0)
            {
                for (int i = 0; i < -delta; i++)
                {
                    DeleteLastRes();
                }
            }
        }
    }

    private void CreateRes()
    {
        CreateRes(true);
    }

    private void CreateRes(bool effect)
    {
        GameObject res_go = Instantiate(pref_res_manager, Vector3.zero, Quaternion.identity) as GameObject;

        ResElement res_el = null;
        if (res_go)
            res_el = res_go.GetComponent<ResElement>();

        if (res_el)
        {
            Vector3 loc_pos = Vector3.zero;
            // Icon n sits at x = dy·n and z = -n; with dy 50 the third icon is at (100, 0, -2).
            loc_pos.x = dy * res_elements.Count;
            loc_pos.z = -res_elements.Count;
            res_el.name = "ResElement";
            res_el.transform.SetParent(transform);
            res_el.transform.localPosition = loc_pos;
            res_el.Show(type, effect);

            res_elements.Add(res_el);
        }
    }

    private void DeleteLastRes()
    {
        if (res_elements.Count <= 0)
            return;
        int index = res_elements.Count - 1;
        res_elements[index].Delete();
        // The entry leaves the list at once while the element animates for 0.15 s, so the next
        // icon created takes its slot right away.
        res_elements.RemoveAt(index);
    }
	
	void Update ()
    {
        // Keyboard shortcuts L and D add or remove an icon, in test mode only.
        if (!GlobalGame.is_test)
            return;
        if (Input.GetKeyDown(KeyCode.L))
        {
            CreateRes();
        }
        if(Input.GetKeyDown(KeyCode.D))
        {
            DeleteLastRes();
        }
	}

    public void SetImage(string image)
    {
        // Only existing icons change; icons created later use type again.
        for (int i = 0; i < res_elements.Count; i++)
            res_elements[i].SetImage(image);
    }
}
