using UnityEngine;

public class GoldParty : MonoBehaviour
{
    public GameObject GoldImage;
    
    // Start is called before the first frame update
    void Start()
    {
    }
    private void OnEnable()
    {
        SoundManager.instance.PlayGoldParty();

        // 30 coins; the int Range excludes the max, so x spans -265 to 264 and y -320 to 476.
        for (int i = 0; i < 30; i++)
        {
            GameObject temp = Instantiate(GoldImage, Vector2.zero, Quaternion.identity);
            // Parent is set first so localPosition is relative to this panel.
            temp.transform.SetParent(transform);
            temp.transform.localPosition = new Vector2(Random.Range(-265, 265), Random.Range(-320, 477));
        }
        // Hides after 4 s, matching GoldDrop's lifetime; each re-enable spawns 30 more.
        Invoke("Disable", 4f);
    }
    // Update is called once per frame
    void Update()
    {

    }
    void Disable()
    {
        gameObject.SetActive(false);
    }
}
