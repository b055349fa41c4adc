/*
 * Scrolls a line of randomly chosen messages across a horizontal scroll view and hides itself when
 * it is done. ShowTickerMessages activates the object, builds the text and sets the position to
 * -4. Update then raises the position at speed divided by the message count until it reaches 4.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LiveTicker : MonoBehaviour
{
    [SerializeField]
    private LiveTickerMessages messages;
    private int msgs;
    [SerializeField]
    private ScrollRect scroll;
    [SerializeField]
    private float speed = 1.5f;
    [SerializeField]
    private Text tickerText;

    void Start()
    {
       
    }

    public void ShowTickerMessages(int numberOfMessages)
    {
        ShowTicker();
        this.msgs = numberOfMessages;

        // The run goes from -4 to 4, a span of 8.
        scroll.horizontalNormalizedPosition = -4;

        // Ordering by a random key shuffles the messages, so Take picks distinct random ones.
        var shuffled = messages.Messages.OrderBy(n => Random.value);
        var msgs = shuffled.Take(numberOfMessages);

        var text = string.Empty;
        foreach (var message in msgs)
        {
            text += message + "\t\t\t";
        }

        tickerText.text = text;
    }

    void ShowTicker()
    {
        gameObject.SetActive(true);
    }

    void Update()
    {
        // With speed 1.5 and 3 messages the position rises by 0.5 per second, so the full run
        // lasts 16 seconds. More messages scroll more slowly.
        scroll.horizontalNormalizedPosition += Time.deltaTime * speed / msgs;

        if(scroll.horizontalNormalizedPosition >= 4)
        {
            hideTicker();
        }
    }

    public void hideTicker()
    {
        // The text is cleared so that old messages do not show the next time the ticker appears.
        tickerText.text = string.Empty;
        this.gameObject.SetActive(false);
    }
}
