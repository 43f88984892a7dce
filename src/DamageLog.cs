/*
 * Floating damage number. Enemies send it SetLog, which writes the amount and applies
 * criticalColor for critical hits. FixedUpdate drifts it upward, shrinks it, and hides it when the
 * timer runs out.
 */
using UnityEngine;

public struct DamageInfo
{
    public bool critical;
    public int amount;

    public DamageInfo(bool Critical, int Amount)
    {
        this.critical = Critical;
        this.amount = Amount;
    }
}

public class DamageLog : MonoBehaviour
{
    int timer;
    private Color criticalColor;
    
    void Awake()
    {
        timer = 50;
        criticalColor = new Color(1.0f, 0.43f, 0.007f);
    }

    void FixedUpdate()
    {
            transform.Translate(Vector3.up * 6.0f * Time.deltaTime);
            transform.localScale -= new Vector3(0.005f, 0.005f, 0);

        // Because of the post-decrement, a timer starting at 50 hides the object on the 52nd fixed
        // step, about 1 s at the default 0.02 s step.
        if(timer-- < 0)
            gameObject.SetActive(false);
    }

    void SetLog(DamageInfo DmgInfo)
    {
            GetComponent<TextMesh>().text = DmgInfo.amount + string.Empty;

        if (DmgInfo.critical)
            GetComponent<TextMesh>().color = criticalColor;
    }

    void SetColor(Color c)
    {
        GetComponent<TextMesh>().color = c;
    }
}
