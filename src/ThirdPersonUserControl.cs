using UnityEngine;

/// <summary>
/// Moves the player along the joystick's direction and turns it toward that direction.
/// </summary>
public class ThirdPersonUserControl : MonoBehaviour
{
    public VirtualJoystick joystick;
    private Character character;
    float speed;
    bool reverse;

    void Awake()
    {
        character = GetComponent<Character>();
    }

    void Update()
    {
        Vector3 move = new Vector3(joystick.direction.x, 0, joystick.direction.y);
        // A Reverse item inverts the controls until ReverseRecover.
        if (reverse)
            move = -move;
        if (move.magnitude > 0)
        {
            transform.position += move * speed * Time.deltaTime;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(move), character.rotSpeed * Time.deltaTime);
        }
    }

    void Reverse()
    {
        reverse = true;
    }

    void ReverseRecover()
    {
        reverse = false;
    }

    void ResetSpeed()
    {
        speed = character.Speed;
    }
}
