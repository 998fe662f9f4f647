using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty; the credits screen has no logic of its own.
/// </summary>
public class DialogCredits : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
