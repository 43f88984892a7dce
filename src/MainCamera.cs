using UnityEngine;

public class MainCamera : MonoBehaviour {

    public Transform Target;
    Vector3 offset;
    public float shake;
    Vector3 originalPos;            //카메라가 원래 있던 위치

    public float shakeAmount = 0.05f;   //작을수록 덜 흔들림
    public float decreaseFactor = 1.0f;

    void Start()
    {
        //어미-자식설정으로 연결 되어 있지 않고,  카메라가 캐릭터 뒤에 있어서
        //캐릭터와 카메라의 간격을 offset![보통 public으로 👀]으로 설정해주고 시작
        offset = transform.position - Target.transform.position;    

    }

    private void OnEnable()
    {
        //흔들리고 나서 원래 위치로 돌아가기 위해 기록해 두는 용도
        originalPos = transform.localPosition;
    }

    void LateUpdate()
    {
        //shake가 0보다 크면 흔든다
        if (shake > 0)
        {
            //insideUnitSphere -> 흔들리는 랜덤 방향을 설정할 수 있다
            Vector3 dir = Random.insideUnitSphere; 
            // Jitter of at most shakeAmount around the follow point.
            transform.position = Target.transform.position + offset + dir * shakeAmount;
            // maximumDeltaTime is a fixed cap, not the frame time, so shake counts down per frame.
            // Example: with a 0.3333 cap and factor 1, shake 1 lasts three frames.
            shake -= Time.maximumDeltaTime * decreaseFactor;
        }
        else
        {
            shake = 0.0f;
            transform.position = Target.transform.position + offset;
        }
    }
}
