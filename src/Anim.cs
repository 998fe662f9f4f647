/*
 * Cycles a tk2d sprite through numbered frames. Start builds each frame name by appending a
 * four-digit index to frame_name ("0001" up to frame_count) and shows a random frame. Update then
 * advances one frame every 0.05 s, scaled by speed, and wraps back to the first frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Anim : MonoBehaviour {

    tk2dSprite sprite;
    [SerializeField]
    string frame_name = string.Empty;
    List<string> frames = new List<string>();
    [SerializeField]
    float speed = 1.0f;
    [SerializeField]
    int frame_count = 16;

    float time = 0.05f;
    float timer = 0.0f;
    int frame = 0;

    void Start() {
        sprite = gameObject.GetComponent<tk2dSprite>();
        for (int i = 1; i <= frame_count; i++) {
            frames.Add(frame_name + string.Format("{0:0000}", i));
        }
        // Random.Range with int arguments excludes the max, so the starting index is 1 to
        // frame_count-1.
        frame = Random.Range(1, frame_count);
        sprite.SetSprite(frames[frame]);
    }

    void Update() {
        if (GlobalGame.stop_monsters_anim) {
            return;
        }
        timer += Time.deltaTime * speed;
        if (timer >= time) {
            timer = 0.0f;
            frame++;
            if (frame >= frames.Count) {
                frame = 0;
            }
            sprite.SetSprite(frames[frame]);
        }
    }
}
