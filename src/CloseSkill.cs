using UnityEngine;

public class CloseSkill : MonoBehaviour
{
    Environment environment;
    Transform playerTr;
    public int ID;
    public float LifeTime;
    public Vector3 offset;

    Skill thisSkill;

    private void Awake()
    {
        // Read in Awake, so ID must be set on the prefab; setting it after Instantiate is too
        // late.
        thisSkill = (Skill)ID;
    }

    // Start is called before the first frame update
    void Start()
    {
        environment = FindObjectOfType<Environment>();
        playerTr = environment.Player.transform;

        Destroy(gameObject, LifeTime);
    }

    // Update is called once per frame
    void Update()
    {
        // Stays at offset from the player every frame until LifeTime destroys it.
        transform.position = playerTr.position + offset;
    }

}
