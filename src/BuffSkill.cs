using UnityEngine;

/// <summary>
/// Has no behavior of its own.
/// </summary>
public class BuffSkill : MonoBehaviour
{

    // Start is called before the first frame update
    void Start() { }
    
    // Update is called once per frame
    void Update() { }
}
