/*
 * Cycles the SpriteRenderer through animationSprites. Update schedules one AnimateSprite call at a
 * time, and AnimateSprite shows the next frame and then re-arms Update.
 */
using UnityEngine;

public class Animated : MonoBehaviour
{
    public Sprite[] animationSprites;
    public float animationTime = 1f;
    public bool isAnimating = true;
    public bool isAnimated = true;


    private SpriteRenderer _spriteRenderer;
    private int _animationFrame;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();

    }

    private void Update()
    {
        if (isAnimated && isAnimating)
        {
            isAnimating = false;
            // isAnimating stays false until AnimateSprite runs, so only one call is ever pending;
            // animationTime 1 with timeScale 2 gives a delay of 0.5.
            Invoke(nameof(AnimateSprite), animationTime / Time.timeScale);
        }
    }

    private void AnimateSprite()
    {
        // The first call shows index 1; with four sprites the order is 1, 2, 3, 0.
        _animationFrame++;

        if (_animationFrame >= animationSprites.Length)
        {
            _animationFrame = 0;
        }

        _spriteRenderer.sprite = animationSprites[_animationFrame];
        isAnimating = true;
    }
}
