/*
 * Cycles Sprite through the Sprites names in order, one step every Speed seconds, wrapping back to
 * the first. With three names the shown index runs 0, 1, 2, 0.
 */
using UnityEngine;

public class RecordAnimation : MonoBehaviour {

    public UISprite Sprite;

    public string[] Sprites;

    public float Speed;

    private float _nextUpdate;

    private int index;

    private void Start()
    {
        _nextUpdate = Time.time + Speed;
        index = 0;

        Sprite.spriteName = Sprites[0];
    }

    private void Update()
    {
        if (_nextUpdate < Time.time)
        {
            _nextUpdate = Time.time + Speed;
            index++;
            if (index >= Sprites.Length) index = 0;

            Sprite.spriteName = Sprites[index];

        }
    }

    
}
