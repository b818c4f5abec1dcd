/*
 * Awards `amount` once when something on the target layers enters an area below the coin. It then
 * hides the sprite, shows the amount text and destroys the parent half a second later.
 * `startAnimation` makes the coin visible again, and if it is still uncollected after four seconds
 * it blinks out. The `hitted` flag is shared with the delayed blink, so collecting the coin stops
 * the blinking.
 */
using UnityEngine;
using DG.Tweening;

public class coinBehaviour : MonoBehaviour
{
    [Tooltip("Gameobjects with this layers will be hitted")]
    public LayerMask target;
    public int type;
    public int amount;
    private Collider2D collision;
    private bool hitted;
    private gamePlayManager gpm;
    public TextMesh amountText;

    private bool blink;
    private int blinkTimes = 16;
    private float blinkAnimationTime = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        gpm = GameObject.FindGameObjectWithTag("gpm").GetComponent<gamePlayManager>();
        var c = amountText.color;
        c.a = 0f;
        amountText.color = c;
    }

    // Update is called once per frame
    void Update()
    {
        // Checks a box 30 units wide that spans from the coin's position to 180 units below it.
        // For a coin at (100, 500), the box runs from (85, 500) to (115, 320).
        collision = Physics2D.OverlapArea(transform.position - new Vector3(15, 0), transform.position + new Vector3(15, -180), target);
        if (collision && !hitted)
        {
            hitted = true;
            gpm.applyCoins(amount);
            var c = gameObject.GetComponent<Renderer>().material.color;
            c.a = 0f;
            gameObject.GetComponent<Renderer>().material.color = c;
            c = amountText.color;
            c.a = 1f;
            amountText.color = c;
            DOVirtual.DelayedCall(0.5f, () =>
            {
                Destroy(transform.parent.gameObject);
            });
        }
    }

    public void startAnimation()
    {
        hitted = false;
        blink = false;
        blinkTimes = 16;
        var c = gameObject.GetComponent<Renderer>().material.color;
        c.a = 1f;
        gameObject.GetComponent<Renderer>().material.color = c;
        c = amountText.color;
        c.a = 0f;
        amountText.color = c;
        DOVirtual.DelayedCall(04f, () =>
        {
            if(!hitted){
                blinkAnimation();
            }
        });
    }

    private void blinkAnimation()
    {
        if (hitted) {
            blink = false;
            blinkTimes = 16;
            return;
        }
        var c = gameObject.GetComponent<Renderer>().material.color;
        c.a = blink ? 1 : 0;
        gameObject.GetComponent<Renderer>().material.color = c;
        blink = !blink;
        // Each call toggles the alpha, starting at 0, every 0.1 s. After 16 calls, about 1.6 s,
        // the coin is deactivated.
        if ((--blinkTimes) == 0)
        {
            gameObject.SetActive(false);
        }
        else {
            Invoke("blinkAnimation", blinkAnimationTime);
        }
    }
}
