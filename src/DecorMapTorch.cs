/*
 * Empty component: Start and Update do nothing, so attaching it adds no behaviour.
 */
using UnityEngine;

public class DecorMapTorch : MonoBehaviour {

    public DecorMapTorch() { }

    void Start() {

    }

    void Update() {
        
    }
}
