using UnityEngine;

public class bombMove : MonoBehaviour
{
    
    public float speed;

    public float lerpTime;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Lerp only approaches zero and never reaches it, so the speed snaps to zero below 0.1.
        if(speed > 0.1){
            speed = Mathf.Lerp(speed,0,lerpTime*Time.deltaTime);
        }else{
            speed = 0;
        }
        transform.Translate(Vector2.right*speed*Time.deltaTime);
    }
}
