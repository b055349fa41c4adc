/*
 * Scrolls a ScrollRect with the first Rewired player's UI axis, either horizontally or vertically
 * as set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ScrollWithUserInput : MonoBehaviour
{
    [SerializeField]
    private bool horizontal;

    [SerializeField]
    private float speed = 1;

    private const string verticalAxis = "UIVertical";
    private const string horizontalAxis = "UIHorizontal";  
    private ScrollRect scrollRect;
    private Player player;

    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        player = ReInput.players.GetPlayer(0);
    }

    void Update()
    {
        if (horizontal)
        {
            var prevPosition = scrollRect.horizontalNormalizedPosition;
            var input = player.GetAxis(horizontalAxis);
            // Unscaled frame time keeps scrolling working when the time scale is zero, as in a
            // paused menu.
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(prevPosition + ((input * speed * Time.unscaledDeltaTime) / scrollRect.content.rect.width * 500));
        }
        else 
        {
            var prevPosition = scrollRect.verticalNormalizedPosition;
            var input = player.GetAxis(verticalAxis);
            // The step is input times speed times frame time, times 500 divided by the content
            // height, so taller content moves less of its normalized range. For example, full
            // stick, speed 1, 0.016 s and height 1000 give 0.016 × 500 / 1000 = 0.008 per frame,
            // clamped to 0..1.
            scrollRect.verticalNormalizedPosition = Mathf.Clamp01(prevPosition + ((input * speed * Time.unscaledDeltaTime) / scrollRect.content.rect.height * 500));
        }
    }
}
