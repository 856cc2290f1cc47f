/*
 * Each frame, tweens this Image's fill toward percentHP over 0.2 s, so percentHP should stay
 * between 0 and 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BossHealthBar : MonoBehaviour
{
    public float percentHP;
    public Image healthBar;

    private void Awake()
    {
        healthBar = GetComponent<Image>();
    }

    private void Update()
    {
        healthBar.DOFillAmount(percentHP, 0.2f);
    }
}
